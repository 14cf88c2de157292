/*
 * Two light symbol kinds, numbered 0 and 1.
 */
namespace Teltafen.Spectrum
{
	public enum LightSymbols
	{
		Bulb,
		Candle
	}
}
