using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The player's profile row: play time as TimeSpan text, furthest pack and level, total score.
	/// </summary>
	public class PlayerProfileData
	{
		public PlayerProfileData()
		{
		}

		public PlayerProfileData(int id, string totalTimePlayed, int highestPack, int highestLevel, int score)
		{
			ID = id;
			TotalTimePlayed = totalTimePlayed;
			HighestPack = highestPack;
			HighestLevel = highestLevel;
			Score = score;
		}

		[PrimaryKey]
		public int ID { get; set; }
		public string TotalTimePlayed { get; set; }
		public int HighestPack { get; set; }
		public int HighestLevel { get; set; }
		public int Score { get; set; }
	}
}
