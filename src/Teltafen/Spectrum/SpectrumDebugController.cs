/*
 * Turns number keys 1 to 5 into debug events: each key press seen in Tick builds a
 * SpectrumDebugEventArgs and raises it through GameEvents. The symbol and colour scheme keys keep
 * counters in fields, so repeated presses cycle through values.
 */
using UnityEngine;
using Zenject;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Spectrum debug controller.
	/// </summary>
	public class SpectrumDebugController : IInitializable, ITickable
	{
		/// <summary>
		/// These start at 0 and are incremented before use, so the first press sends enum value 1,
		/// and value 0 only comes after a wrap.
		/// </summary>
		int target;
		int light;
		bool isDark;

		/// <summary>
		/// Initialize the instance.
		/// </summary>
		public void Initialize()
		{
		}

		/// <summary>
		/// Tick this instance.
		/// </summary>
		public void Tick()
		{
			if (Input.GetKeyDown(KeyCode.Alpha1)) {
				Trace();
			}

			if (Input.GetKeyDown(KeyCode.Alpha2)) {
				UpdateTargetSymbol();
			}

			if (Input.GetKeyDown(KeyCode.Alpha3)) {
				UpdateLightSymbol();
			}

			if (Input.GetKeyDown(KeyCode.Alpha4)) {
				UpdateColorScheme();
			}

			if (Input.GetKeyDown(KeyCode.Alpha5)) {
				ShowResult();
			}
		}

		void Trace()
		{
			GameEvents.Invoke<SpectrumDebugEventArgs>(this, new SpectrumDebugEventArgs(DebugOptions.Trace));
		}

		void UpdateTargetSymbol()
		{
			target++;
			// Wraps once the counter passes Flame's value, restarting at 0.
			if (target > (int)TargetSymbols.Flame) {
				target = 0;
			}
			string symbol = ((TargetSymbols)target).GetSymbol();
			GameEvents.Invoke<SpectrumDebugEventArgs>(this, new SpectrumDebugEventArgs(DebugOptions.TargetSymbol, symbol));
		}

		void UpdateLightSymbol()
		{
			light++;
			if (light > (int)LightSymbols.Candle) {
				light = 0;
			}
			string symbol = ((LightSymbols)light).GetSymbol();
			GameEvents.Invoke<SpectrumDebugEventArgs>(this, new SpectrumDebugEventArgs(DebugOptions.LightSymbol, symbol));
		}

		void UpdateColorScheme()
		{
			// Each press flips the scheme, starting from light because the field defaults to
			// false.
			isDark = !isDark;
			GameEvents.Invoke<SpectrumDebugEventArgs>(this, new SpectrumDebugEventArgs(DebugOptions.ColorScheme, isDark));
		}

		void ShowResult()
		{
			SpectrumGameResult result = new SpectrumGameResult(5, SpectrumTileResult.Pass);
			result.Rating = 3;
			GameEvents.Invoke<SpectrumDebugEventArgs>(this, new SpectrumDebugEventArgs(DebugOptions.Result, result));
		}
	}
}
