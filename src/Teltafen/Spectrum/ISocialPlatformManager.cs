using System;
using System.Collections.Generic;

namespace Teltafen.Spectrum
{
	/// <summary>
	/// A game service (Google Play, Game Center): sign-in, achievements, leaderboards and cloud
	/// saves.
	/// </summary>
	public interface ISocialPlatformManager : IDisposable
	{
		event Action<bool> LoginSuccessEvent;
		event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;

		void SilentLogin();
		void Login();
		void Logout();
		/// <summary>
		/// Starts the action if none is running; returns the action now running.
		/// </summary>
		SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action);
		void ReportAchievements(List<AchievementData> achievements);
		void ReportLeaderboard(List<LeaderboardData> data);
		void ProcessBacklog();
		void ShowAchievementUI();
		void ResetAchievements();
	}
}
