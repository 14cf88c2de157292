namespace Teltafen.Spectrum
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Game Center social platform that sends achievements and scores one at a time, each only
    /// after the previous one is confirmed, and passes cloud save calls through to the iCloud
    /// manager.
    /// </summary>
    public class TeltafenGameCentreManager : IDisposable, ISocialPlatformManager
    {
        #region Variables
        private bool hasAuthenticated;
        private TeltafeniCloudManager _BNiCloudManager;
        private Queue<AchievementData> _achievementsToProcess = new Queue<AchievementData>();
        private Queue<LeaderboardData> _leaderboardsToProcess = new Queue<LeaderboardData>();

        /// <summary>
        /// Static, so every instance shares one lock, which guards both queues.
        /// </summary>
        private static object locker = new object();

        #endregion

        #region Events

        public event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;
        public event Action<bool> LoginSuccessEvent;

        #endregion

        #region Constructor

        public TeltafenGameCentreManager(TeltafeniCloudManager BNiCloudManager)
        {
            _BNiCloudManager = BNiCloudManager;

            // These are static plugin events, so Dispose must remove each one, or a disposed
            // instance keeps receiving callbacks.
            GameCenterManager.OnAuthFinished += ProcessAuthentication;
            GameCenterManager.OnAchievementsProgress += OnAchievementReported;
            GameCenterManager.OnScoreSubmitted += OnLeaderboardReported;
            _BNiCloudManager.CloudActionCompletedEvent += OnCloudActionComplete;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            _BNiCloudManager.CloudActionCompletedEvent -= OnCloudActionComplete;

            GameCenterManager.OnScoreSubmitted -= OnLeaderboardReported;
            GameCenterManager.OnAchievementsProgress -= OnAchievementReported;
            GameCenterManager.OnAuthFinished -= ProcessAuthentication;

            // This instance owns the iCloud manager it was given and disposes it too.
            _BNiCloudManager.Dispose();
        }

        #endregion

        #region Social Platform

        #region Login/Logout

        /// <summary>
        /// Logs the in game.
        /// </summary>
        public void SilentLogin()
        {
            // Always re-runs plugin init, even when already signed in; success or failure arrives
            // through ProcessAuthentication.
            GameCenterManager.Init();
        }

        /// <summary>
        /// Logs the in game with UI.
        /// </summary>
        public void Login()
        {
            // Once signed in, the success event is raised right away instead of starting
            // authentication again.
            if (!hasAuthenticated)
            {
                GameCenterManager.Init();
            }
            else
            {
                // Call the login success event
                if (LoginSuccessEvent != null)
                {
                    LoginSuccessEvent(true);
                }
            }
        }

        /// <summary>
        /// Logs the out game.
        /// </summary>
        public void Logout()
        {
            // Clears only the pending cloud action; hasAuthenticated stays true, so queued reports
            // keep being sent.
            if (hasAuthenticated)
            {
                _BNiCloudManager.Reset();
            }
        }

        /// <summary>
        /// Processes the authentication.
        /// </summary>
        /// <param name="success">The sign in result object.</param>
        private void ProcessAuthentication(ISN_Result success)
        {
            // The login event is raised for failures too, carrying false.
            if (success.IsSucceeded)
            {
                hasAuthenticated = true;
                // iCloud is initialised only after Game Center sign-in succeeds.
                _BNiCloudManager.ForceInit();
            }

            if (LoginSuccessEvent != null)
            {
                LoginSuccessEvent(success.IsSucceeded);
            }
        }

        #endregion

        #region Cloud Sync

        /// <summary>
        /// Handles saved game cloud events.
        /// </summary>
        /// <param name="action">The action to perform.</param>
        /// <returns>Returns the action being performed.</returns>
        public SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action)
        {
            return _BNiCloudManager.SavedGameCloudAction(action);
        }

        private void OnCloudActionComplete(SpectrumCloudSaveResult result)
        {
            if (CloudActionCompletedEvent != null)
            {
                CloudActionCompletedEvent(result);
            }
        }

        #endregion

        #region Achievements

        /// <summary>
        /// Reports the achievement completion to the social networks.
        /// </summary>
        /// <param name="achievements">The list of achievements to send up.</param>
        public void ReportAchievements(List<AchievementData> achievements)
        {
            lock (locker)
            {
                if (achievements != null && achievements.Count > 0)
                {
                    // All items are queued before processing starts, so only the head is submitted
                    // and the rest follow one per success callback.
                    foreach (AchievementData achievement in achievements)
                    {
                        _achievementsToProcess.Enqueue(achievement);
                    }

                    ProcessAchievements();
                }
            }
        }

        /// <summary>
        /// Processes the achievements to achievement report.
        /// </summary>
        private void ProcessAchievements()
        {
            lock (locker)
            {
                // Peek leaves the item at the head; it is removed only when a success callback
                // arrives. Without sign-in, items stay queued until ProcessBacklog.
                if (hasAuthenticated && _achievementsToProcess.Count > 0)
                {
                    // Achievements are always reported as 100 percent complete.
                    GameCenterManager.SubmitAchievement(100, _achievementsToProcess.Peek().AchievementID);
                }
            }
        }

        /// <summary>
        /// Called when game centre reports an achievement completion.
        /// </summary>
        /// <param name="result">The completion object.</param>
        private void OnAchievementReported(GK_AchievementProgressResult result)
        {
            lock (locker)
            {
                // On failure the head stays queued and nothing is resent until the next report or
                // ProcessBacklog call.
                if (result.IsSucceeded && _achievementsToProcess.Count > 0)
                {
                    _achievementsToProcess.Dequeue();

                    ProcessAchievements();
                }
            }
        }

        #endregion

        #region Leaderboards

        /// <summary>
        /// Reports the leaderboard change to social network.
        /// </summary>
        /// <param name="data">The data to process.</param>
        public void ReportLeaderboard(List<LeaderboardData> data)
        {
            lock (locker)
            {
                if (data != null && data.Count > 0)
                {
                    foreach (LeaderboardData leaderData in data)
                    {
                        _leaderboardsToProcess.Enqueue(leaderData);
                    }

                    ProcessLeaderboards();
                }
            }
        }

        private void ProcessLeaderboards()
        {
            lock (locker)
            {
                // Same one-at-a-time rule as achievements: the head stays queued until
                // OnLeaderboardReported sees success.
                if (hasAuthenticated && _leaderboardsToProcess.Count > 0)
                {
                    GameCenterManager.ReportScore(_leaderboardsToProcess.Peek().Amount, _leaderboardsToProcess.Peek().ID);
                }
            }
        }

        /// <summary>
        /// Called when the leaderboard score has been received by core plugin.
        /// </summary>
        /// <param name="result">The result containing the score.</param>
        private void OnLeaderboardReported(ISN_Result result)
        {
            lock (locker)
            {
                if (result.IsSucceeded && _leaderboardsToProcess.Count > 0)
                {
                    _leaderboardsToProcess.Dequeue();

                    ProcessLeaderboards();
                }
            }
        }

        #endregion

        #region Backlog

        /// <summary>
        /// Processes the backlog of data.
        /// </summary>
        public void ProcessBacklog()
        {
            // Call this after sign-in to send items queued while signed out or after a failed
            // send.
            ProcessAchievements();
            ProcessLeaderboards();
        }

        #endregion

        #region UI Methods

        /// <summary>
        /// Shows the achievements in a UI.
        /// </summary>
        public void ShowAchievementUI()
        {
            GameCenterManager.ShowAchievements();
        }

        /// <summary>
        /// Resets the achievements on the platform.
        /// </summary>
        public void ResetAchievements()
        {
            // Do nothing
        }

        #endregion

        #endregion
    }
}
