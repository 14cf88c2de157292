/*
 * Player progress storage: the profile, pack names and pack star totals, per-level scores,
 * achievement progress and completions, and replacing or merging the whole database from raw
 * bytes. Initialise and Reset_ALL both take the parsed map data, and UpdateMapScore also needs the
 * map database besides the request.
 */
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The player's saved progress.
	/// </summary>
	public interface ISpectrumPlayerDatabase
	{
		void Initialise(MapIOData data);
		void Reset_ALL(MapIOData data);

		PlayerProfileData GetProfile();
		void UpdateProfile(PlayerProfileData data);

		List<MapPackName> GetAllMapPackIDName();
		List<MapPackData> GetAllPackData();

		PlayerGameProgressData UpdateMapScore(MapScoreUpdateRequest request, ISpectrumMapDatabase mapdb);
		List<PlayerGameProgressData> GetAllPlayerPackProgress(int packID);
		List<PlayerGameProgressData> GetAllPlayerProgress();

		bool ReplaceDatabase(byte[] data);
		bool ResolveDatabaseMerge(byte[] data);

		void SaveAchievements(List<AchievementCompletion> completed);
		List<AchievementProgress> GetAchievementProgress();
		void UpdateAchievementProgress(AchievementProgress progress);
	}
}
