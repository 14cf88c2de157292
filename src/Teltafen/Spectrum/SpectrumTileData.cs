namespace Teltafen.Spectrum
{
	/// <summary>
	/// One cell of a map, read from its code: N normal, E empty, B blocked, R plus colour letters
	/// (required colour, the letters ORed: RR red, RRG yellow), M plus L or R (mirror).
	/// </summary>
	public class SpectrumTileData
	{
		private readonly string _cell;

		public SpectrumTileData(int row, int column, string cell)
		{
			Row = row;
			Column = column;
			_cell = cell;

			switch (cell.Substring(0, 1))
			{
				case "N":
					TileType = SpectrumTileType.Normal;
					break;
				case "E":
					TileType = SpectrumTileType.Empty;
					break;
				case "B":
					TileType = SpectrumTileType.Blocked;
					break;
				case "R":
					TileType = SpectrumTileType.Required;
					for (int i = 1; i < cell.Length; i++)
					{
						RequiredColor |= SpectrumColor.None.Parse(cell.Substring(i, 1));
					}
					break;
				case "M":
					TileType = SpectrumTileType.Mirror;
					switch (cell.Substring(1))
					{
						case "L":
							MirrorType = SpectrumMirrorType.Left;
							break;
						case "R":
							MirrorType = SpectrumMirrorType.Right;
							break;
					}
					break;
			}
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
		public SpectrumTileType TileType { get; private set; }
		public SpectrumColor RequiredColor { get; private set; }
		public SpectrumMirrorType MirrorType { get; private set; }

		/// <summary>
		/// The tile object's name, e.g. "Tile 2,3 RRG".
		/// </summary>
		public override string ToString()
		{
			return "Tile " + Row + "," + Column + " " + _cell;
		}
	}
}
