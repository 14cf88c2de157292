namespace Teltafen.Spectrum
{
	/// <summary>
	/// A leaderboard, or a score to report to it.
	/// </summary>
	public class LeaderboardData
	{
		public LeaderboardData(string id, int amount)
		{
			ID = id;
			Amount = amount;
		}

		public string ID { get; private set; }
		public int Amount { get; private set; }
		public LeaderboardType Type { get; set; }
	}
}
