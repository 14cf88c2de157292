namespace Teltafen.Spectrum
{
	/// <summary>
	/// Builds the tiles of a map, attached to the board, indexed [row, column].
	/// </summary>
	public interface ISpectrumLevelGenerator
	{
		SpectrumTileBase[,] Generate(SpectrumUIControls controls, SpectrumMap map);
	}
}
