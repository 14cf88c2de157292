using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The game's leaderboards: total stars and levels completed. The ids are placeholders, as the
	/// store ids are not known.
	/// </summary>
	public class LeaderboardDatabase
	{
		public List<LeaderboardData> GetLeaderboardData()
		{
			List<LeaderboardData> data = new List<LeaderboardData>();

			LeaderboardData stars = new LeaderboardData("leaderboard.stars", 0);
			stars.Type = LeaderboardType.Stars;
			data.Add(stars);

			LeaderboardData levels = new LeaderboardData("leaderboard.levels", 0);
			levels.Type = LeaderboardType.Levels;
			data.Add(levels);

			return data;
		}
	}
}
