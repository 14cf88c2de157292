using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// A pack's stars: the most it can give, what the player has so far, and whether it is locked.
	/// </summary>
	public class MapPackData
	{
		public MapPackData()
		{
		}

		public MapPackData(int id, int maxTotalRatings, int totalProgressAmount, bool isLocked)
		{
			ID = id;
			TotalStars = maxTotalRatings;
			TotalProgress = totalProgressAmount;
			IsLocked = isLocked;
		}

		[PrimaryKey]
		public int ID { get; set; }
		public int TotalStars { get; set; }
		public int TotalProgress { get; set; }
		public bool IsLocked { get; set; }
	}
}
