namespace Teltafen.Spectrum
{
	/// <summary>
	/// An achievement: earned once the count of its type reaches Amount.
	/// </summary>
	public class AchievementData
	{
		public AchievementData(string achievementID, AchievementType type, int amount)
		{
			AchievementID = achievementID;
			Type = type;
			Amount = amount;
		}

		public string AchievementID { get; private set; }
		public AchievementType Type { get; private set; }
		public int Amount { get; private set; }
	}
}
