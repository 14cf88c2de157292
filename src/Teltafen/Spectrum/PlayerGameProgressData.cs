using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The best score of one level. One row per pack and level: the unique index over both makes
	/// InsertOrReplace replace the row.
	/// </summary>
	public class PlayerGameProgressData
	{
		private const string PackLevelIndex = "PlayerGameProgressData_PackLevel";

		public PlayerGameProgressData()
		{
		}

		public PlayerGameProgressData(int packID, int level, int score)
		{
			PackID = packID;
			Level = level;
			Score = score;
		}

		[Indexed(Name = PackLevelIndex, Order = 1, Unique = true)]
		public int PackID { get; set; }

		[Indexed(Name = PackLevelIndex, Order = 2, Unique = true)]
		public int Level { get; set; }

		public int Score { get; set; }

		/// <summary>
		/// True when the other row is for the same pack and level.
		/// </summary>
		public bool MatchRecord(PlayerGameProgressData other)
		{
			return PackID == other.PackID && Level == other.Level;
		}
	}
}
