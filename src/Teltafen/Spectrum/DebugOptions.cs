/*
 * Six debug option kinds, numbered 0 to 5 in order.
 */
namespace Teltafen.Spectrum
{
	public enum DebugOptions
	{
		Trace,
		TargetSymbol,
		LightSymbol,
		ColorScheme,
		Result,
		Action
	}
}
