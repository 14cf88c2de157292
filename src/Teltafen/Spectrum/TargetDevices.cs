/*
 * Target device models: two iPhone and two iPad entries.
 */
namespace Teltafen.Spectrum
{
	public enum TargetDevices
	{
		iPhone4,
		iPhone5,
		iPad2,
		iPad3
	}
}
