/*
 * Maps debug enums to fixed values: target devices to landscape pixel sizes, and target and light
 * symbols to glyph strings for labels.
 */
using UnityEngine;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Debug extensions.
	/// </summary>
	public static class DebugExtensions
	{
		/// <summary>
		/// Gets the screen size.
		/// </summary>
		/// <returns>The screen size.</returns>
		/// <param name="device">Device.</param>
		public static Vector2 GetScreenSize(this TargetDevices device)
		{
			// Devices without a case return (1, 1), not a zero size.
			Vector2 size = Vector2.one;

			// Width is stored in x and height in y, landscape first, so iPhone5 gives 1136 by 640.
			switch (device) {
			case TargetDevices.iPhone4:
				size.x = 960f;
				size.y = 640f;
				break;
			case TargetDevices.iPhone5:
				size.x = 1136f;
				size.y = 640f;
				break;
			case TargetDevices.iPad2:
				size.x = 1024f;
				size.y = 768f;
				break;
			case TargetDevices.iPad3:
				size.x = 2048f;
				size.y = 1536f;
				break;
			}

			return size;
		}

		public static string GetSymbol(this TargetSymbols symbol)
		{
			// Symbols without a case return this empty string.
			string text = string.Empty;

			switch (symbol) {
			case TargetSymbols.Circle:
				text = "\uf189";
				break;
			case TargetSymbols.Asterisk:
				text = "*";
				break;
			case TargetSymbols.Tick:
				text = "✓";
				break;
			case TargetSymbols.Star:
				text = "\uf13a";
				break;
			case TargetSymbols.Flag:
				text = "\uf20b";
				break;
			case TargetSymbols.Fire:
				text = "\uf27f";
				break;
			case TargetSymbols.Flame:
				text = "\uf077";
				break;
			}
			return text;
		}

		public static string GetSymbol(this LightSymbols symbol)
		{
			// Only Bulb and Candle have glyphs; other values give the empty string.
			string text = string.Empty;

			switch (symbol) {
			case LightSymbols.Bulb:
				text = "\uf338";
				break;
			case LightSymbols.Candle:
				text = "\uf29a";
				break;
			}

			return text;
		}
	}
}
