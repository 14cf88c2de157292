using System;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// Which way a mirror faces; the map file uses Left and Right.
	/// </summary>
	[Flags]
	public enum SpectrumMirrorType
	{
		None = 0,
		Left = 1,
		Right = 2,
		Up = 4,
		Down = 8
	}
}
