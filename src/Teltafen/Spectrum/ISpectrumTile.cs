namespace Teltafen.Spectrum
{
	/// <summary>
	/// Marks a board tile.
	/// </summary>
	public interface ISpectrumTile
	{
	}
}
