using System;

/// <summary>
/// Light colours as bits, so colours that meet on a tile are ORed together: red and green make
/// yellow, all three make white.
/// </summary>
[Flags]
public enum SpectrumColor
{
	None = 0,
	Red = 1,
	Green = 2,
	Blue = 4,
	Yellow = Red | Green,
	Magenta = Red | Blue,
	Cyan = Green | Blue,
	White = Red | Green | Blue
}
