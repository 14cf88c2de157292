namespace Teltafen.Spectrum
{
	/// <summary>
	/// The level being played: its pack, level, tiles and the selected bulb colour.
	/// </summary>
	public class SpectrumGameState
	{
		public SpectrumGameState(SpectrumPack pack, SpectrumLevel level, SpectrumTileBase[,] tiles, SpectrumColor colour)
		{
			Pack = pack;
			Level = level;
			Tiles = tiles;
			Colour = colour;
		}

		public SpectrumPack Pack { get; private set; }
		public SpectrumLevel Level { get; private set; }

		/// <summary>
		/// Indexed [row, column].
		/// </summary>
		public SpectrumTileBase[,] Tiles { get; private set; }

		public SpectrumColor Colour { get; set; }

		public SpectrumMap Map
		{
			get { return Level.Map; }
		}

		/// <summary>
		/// True when pack, level, map and tiles are there and the tiles match the map's size.
		/// </summary>
		public bool IsValid()
		{
			if (Pack == null || Level == null || Map == null || Tiles == null)
			{
				return false;
			}

			return Tiles.GetLength(0) == Map.Height && Tiles.GetLength(1) == Map.Width;
		}

		/// <summary>
		/// Destroys every tile, which lets go of its hook.
		/// </summary>
		public void Destroy()
		{
			foreach (SpectrumTileBase tile in Tiles)
			{
				tile.Destroy();
			}
		}
	}
}
