/// <summary>
/// One level's grid as read from the map file: the cell codes by [row, column] and the bulb
/// counts that earn three and two stars.
/// </summary>
public class SpectrumMap
{
	public SpectrumMap(int id, int height, int width, int threeStar, int twoStar)
	{
		Id = id;
		Height = height;
		Width = width;
		ThreeStar = threeStar;
		TwoStar = twoStar;
		Data = new string[height, width];
	}

	public int Id { get; private set; }
	public int Height { get; private set; }
	public int Width { get; private set; }
	public int ThreeStar { get; private set; }
	public int TwoStar { get; private set; }

	/// <summary>
	/// Cell codes indexed [row, column].
	/// </summary>
	public string[,] Data { get; private set; }

	/// <summary>
	/// Stores the first Width cells of the given row.
	/// </summary>
	public void AddRow(int row, string[] cells)
	{
		for (int column = 0; column < Width; column++)
		{
			Data[row, column] = cells[column];
		}
	}
}
