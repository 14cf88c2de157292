/*
 * A SQLite row for one earned achievement, keyed by its id; Type holds an AchievementType value
 * stored as an int.
 */
using SQLite;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// An achievement the player has earned.
	/// </summary>
	public class AchievementCompletion
	{
		public AchievementCompletion()
		{
		}

		public AchievementCompletion(string achievementID, int type, int amount)
		{
			AchievementID = achievementID;
			Type = type;
			Amount = amount;
		}

		[PrimaryKey]
		public string AchievementID { get; set; }
		public int Type { get; set; }
		public int Amount { get; set; }
	}
}
