/*
 * An enum of three values, numbered 0 to 2.
 */
namespace Teltafen.Spectrum
{
	public enum DebugActions
	{
		A,
		B,
		C
	}
}
