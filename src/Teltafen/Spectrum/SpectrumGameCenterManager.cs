namespace Teltafen.Spectrum
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Simpler social platform: sends achievements and scores directly with no queue, caches scores
    /// while offline, and supports no login or cloud save.
    /// </summary>
    public class SpectrumGameCenterManager : IDisposable, ISocialPlatformManager
    {
        #region Constructor

        public SpectrumGameCenterManager()
        {
            // Starts authentication as soon as the object is built; the cached scores are flushed
            // when sign-in succeeds.
            GameCenterManager.Init();

            SetupGameCenterEvents();
        }

        #endregion

        #region Events

        /// <summary>
        /// Declared for the interface; this class never raises it.
        /// </summary>
        public event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;

        /// <summary>
        /// Never raised, so anything waiting on login through this class gets no callback.
        /// </summary>
        public event Action<bool> LoginSuccessEvent;

        #endregion

        #region Dispose

        public void Dispose()
        {
            RemoveGameCenterEvents();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Login happens in the constructor, so these methods do nothing.
        /// </summary>
        public void SilentLogin()
        {

        }

        public void Login()
        {

        }

        public void Logout()
        {

        }

        /// <summary>
        /// Cloud saves are not supported here; None tells the caller nothing started.
        /// </summary>
        public SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action)
        {
            return SpectrumCloudSaveAction.None;
        }

        public void ReportAchievements(List<AchievementData> achievementData)
        {
            // A null list throws here; the queued manager checks for null first.
            foreach (AchievementData data in achievementData)
            {
                // Sent right away with no reachability check, so achievements earned offline are
                // not cached.
                GameCenterManager.SubmitAchievement(100, data.AchievementID);
            }
        }

        public void ReportLeaderboard(List<LeaderboardData> leaderboardData)
        {
            foreach (LeaderboardData data in leaderboardData)
            {
                // Reachability is checked for each item, so one list can be split between cache
                // and direct sends.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    // Save the data
                    GCLB_CacheManager.SaveLeaderboardRequest(data.ID, data.Amount);
                }
                else
                {
                    GameCenterManager.ReportScore(data.Amount, data.ID);
                }
            }
        }

        public void ProcessBacklog()
        {
        }

        public void ShowAchievementUI()
        {
            GameCenterManager.ShowAchievements();
        }

        public void ResetAchievements()
        {
            // Unlike the queued manager, this really clears achievements on the platform.
            GameCenterManager.ResetAchievements();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Setups the game center events to listen out for.
        /// </summary>
        private void SetupGameCenterEvents()
        {
            // Every handler must be removed in RemoveGameCenterEvents, because these are static
            // events.
            GameCenterManager.OnAuthFinished += OnAuthFinishedHandler;

            GameCenterManager.OnScoreSubmitted += OnScoreSubmittedHandler;

            GameCenterManager.OnPlayerScoreLoaded += OnPlayerScoreLoadedHandler;
            GameCenterManager.OnScoresListLoaded += OnScoresListLoadedHandler;

            GameCenterManager.OnAchievementsReset += OnAchievementsResetHandler;
            GameCenterManager.OnAchievementsLoaded += OnAchievementsLoadedHandler;
            GameCenterManager.OnAchievementsProgress += OnAchievementsProgressHandler;

            GameCenterManager.OnLeaderboardSetsInfoLoaded += OnLeaderboardSetsInfoLoadedHandler;

            GameCenterManager.OnGameCenterViewDismissed += OnGameCenterViewDismissedHandler;

            GameCenterManager.OnFriendsListLoaded += OnFriendsListLoadedHandler;
            GameCenterManager.OnUserInfoLoaded += OnUserInfoLoadedHandler;
            GameCenterManager.OnPlayerSignatureRetrieveResult += OnPlayerSignatureRetrieveResultHandler;
        }

        /// <summary>
        /// Removes the game center events to stop listening out for.
        /// </summary>
        private void RemoveGameCenterEvents()
        {
            GameCenterManager.OnAuthFinished -= OnAuthFinishedHandler;

            GameCenterManager.OnScoreSubmitted -= OnScoreSubmittedHandler;

            GameCenterManager.OnPlayerScoreLoaded -= OnPlayerScoreLoadedHandler;
            GameCenterManager.OnScoresListLoaded -= OnScoresListLoadedHandler;

            GameCenterManager.OnAchievementsReset -= OnAchievementsResetHandler;
            GameCenterManager.OnAchievementsLoaded -= OnAchievementsLoadedHandler;
            GameCenterManager.OnAchievementsProgress -= OnAchievementsProgressHandler;

            GameCenterManager.OnLeaderboardSetsInfoLoaded -= OnLeaderboardSetsInfoLoadedHandler;

            GameCenterManager.OnGameCenterViewDismissed -= OnGameCenterViewDismissedHandler;

            GameCenterManager.OnFriendsListLoaded -= OnFriendsListLoadedHandler;
            GameCenterManager.OnUserInfoLoaded -= OnUserInfoLoadedHandler;
            GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResultHandler;
        }

        #region Event Callbacks

        /// <summary>
        /// Called when the authentication has completed
        /// </summary>
        /// <param name="result">The result object</param>
        private void OnAuthFinishedHandler(ISN_Result result)
        {
            if (result.IsSucceeded)
            {
                // Cached offline scores are sent only after a successful sign-in.
                GCLB_CacheManager.SendLeaderboardCachedRequest();
            }
        }

        /// <summary>
        /// Called when a score has been submitted to the specific leaderboard
        /// </summary>
        /// <param name="result">The result object</param>
        private void OnScoreSubmittedHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the player score has been loaded from the specific leaderboard for a specific player.
        /// </summary>
        /// <param name="result">The result object contains the score</param>
        private void OnPlayerScoreLoadedHandler(GK_PlayerScoreLoadedResult result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the scores have been loaded from the specific leaderboard.
        /// </summary>
        /// <param name="result">The result object contains the score</param>
        private void OnScoresListLoadedHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the achievements have been reset
        /// </summary>
        /// <param name="result">The result object</param>
        private void OnAchievementsResetHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the achievements have been loaded.
        /// </summary>
        /// <param name="result">The result object, contains the info about the achievement</param>
        private void OnAchievementsLoadedHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the achievement progress has been changed.
        /// </summary>
        /// <param name="result">The result object, contains the info about the achievement</param>
        private void OnAchievementsProgressHandler(GK_AchievementProgressResult result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the leaderboard set info data has been loaded from iTunes Connect.
        /// </summary>
        /// <param name="result">The result object, contains the info about the Sets</param>
        private void OnLeaderboardSetsInfoLoadedHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the game center view has been dismissed.
        /// </summary>
        private void OnGameCenterViewDismissedHandler()
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the player's friends list is loaded.
        /// </summary>
        /// <param name="result">The result object.</param>
        private void OnFriendsListLoadedHandler(ISN_Result result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the user info has been loaded.
        /// </summary>
        /// <param name="result">The loaded info result.</param>
        private void OnUserInfoLoadedHandler(GK_UserInfoLoadResult result)
        {
            // Leave Blank
        }

        /// <summary>
        /// Called when the player signature has been retrieved.
        /// </summary>
        /// <param name="result">The result object.</param>
        private void OnPlayerSignatureRetrieveResultHandler(GK_PlayerSignatureResult result)
        {
            // Leave Blank
        }

        #endregion

        #endregion
    }
}
