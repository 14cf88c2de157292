/*
 * Seven symbol names, numbered 0 to 6 in declaration order.
 */
namespace Teltafen.Spectrum
{
	public enum TargetSymbols
	{
		Circle,
		Asterisk,
		Tick,
		Star,
		Flag,
		Fire,
		Flame
	}
}
