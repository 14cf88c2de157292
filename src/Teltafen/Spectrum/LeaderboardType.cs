/*
 * Leaderboard kinds, as LeaderboardDatabase assigns them to its two boards.
 */
namespace Teltafen.Spectrum
{
	public enum LeaderboardType
	{
		Stars,
		Levels
	}
}
