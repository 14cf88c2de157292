/*
 * Converts SpectrumColor values to display colours and one-letter map codes to SpectrumColor
 * values, as two independent extension methods with fixed tables.
 */
using UnityEngine;

public static class SpectrumExtensions
{
	public static Color GetColor(this SpectrumColor rainbowColor)
	{
		// Values without a case keep this white.
		Color colorToReturn = Color.white;

		switch (rainbowColor)
		{
			case SpectrumColor.None: colorToReturn = new Color(0.8f, 0.8f, 0.8f); break;
			case SpectrumColor.Red: colorToReturn = new Color(0.93f, 0.36f, 0.36f); break;
			case SpectrumColor.Green: colorToReturn = new Color(0.47f, 0.69f, 0.21f); break;
			case SpectrumColor.Blue: colorToReturn = new Color(0.13f, 0.46f, 0.66f); break;
			case SpectrumColor.Yellow: colorToReturn = new Color(0.97f, 0.82f, 0.36f); break;
			case SpectrumColor.Cyan: colorToReturn = new Color(0.3f, 0.83f, 0.8f); break;
			case SpectrumColor.Magenta: colorToReturn = new Color(0.74f, 0.38f, 0.66f); break;
		}

		return colorToReturn;
	}

	public static SpectrumColor Parse(this SpectrumColor rainbowColor, string value)
	{
		SpectrumColor colorToReturn = SpectrumColor.None;

		// Only X, R, G and B are codes; any other string, null included, falls to None, so Yellow,
		// Cyan and Magenta never come from here.
		switch (value) {
			case "X": colorToReturn = SpectrumColor.None; break;
			case "R": colorToReturn = SpectrumColor.Red; break;
			case "G": colorToReturn = SpectrumColor.Green; break;
			case "B": colorToReturn = SpectrumColor.Blue; break;
			default: colorToReturn = SpectrumColor.None; break;
		}

		return colorToReturn;
	}
}
