/*
 * Three achievement kinds; AchievementDatabase gives each one three thresholds.
 */
namespace Teltafen.Spectrum
{
	public enum AchievementType
	{
		LevelsCompleted,
		BulbsPlaced,
		StarsRecieved
	}
}
