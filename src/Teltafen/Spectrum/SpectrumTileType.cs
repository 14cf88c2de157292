/*
 * Tile kinds; SpectrumTileData picks one from a cell code's first letter.
 */
namespace Teltafen.Spectrum
{
	public enum SpectrumTileType
	{
		Normal,
		Required,
		Blocked,
		Empty,
		Mirror
	}
}
