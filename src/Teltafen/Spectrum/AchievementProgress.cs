using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// The running count for one achievement type, e.g. bulbs placed.
	/// </summary>
	public class AchievementProgress
	{
		public AchievementProgress()
		{
		}

		public AchievementProgress(int achievementType, int progress)
		{
			AchievementType = achievementType;
			Progress = progress;
		}

		[PrimaryKey]
		public int AchievementType { get; set; }
		public int Progress { get; set; }
	}
}
