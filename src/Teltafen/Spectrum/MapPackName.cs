using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// A pack's id and name.
	/// </summary>
	public class MapPackName
	{
		public MapPackName()
		{
		}

		public MapPackName(int id, string name)
		{
			ID = id;
			Name = name;
		}

		[PrimaryKey]
		public int ID { get; set; }
		public string Name { get; set; }
	}
}
