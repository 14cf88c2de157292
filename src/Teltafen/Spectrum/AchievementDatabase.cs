using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The game's achievements: a few thresholds for each achievement type, up to all 19 levels and
	/// their 57 stars. The ids are placeholders, as the store ids are not known.
	/// </summary>
	public class AchievementDatabase
	{
		public List<AchievementData> GetAchievementData()
		{
			List<AchievementData> data = new List<AchievementData>();

			data.Add(new AchievementData("achievement.levels.1", AchievementType.LevelsCompleted, 1));
			data.Add(new AchievementData("achievement.levels.10", AchievementType.LevelsCompleted, 10));
			data.Add(new AchievementData("achievement.levels.19", AchievementType.LevelsCompleted, 19));

			data.Add(new AchievementData("achievement.bulbs.10", AchievementType.BulbsPlaced, 10));
			data.Add(new AchievementData("achievement.bulbs.100", AchievementType.BulbsPlaced, 100));
			data.Add(new AchievementData("achievement.bulbs.500", AchievementType.BulbsPlaced, 500));

			data.Add(new AchievementData("achievement.stars.3", AchievementType.StarsRecieved, 3));
			data.Add(new AchievementData("achievement.stars.30", AchievementType.StarsRecieved, 30));
			data.Add(new AchievementData("achievement.stars.57", AchievementType.StarsRecieved, 57));

			return data;
		}
	}
}
