/*
 * Coordinates play: tile clicks from the UI go to the game logic, and solved levels update scores,
 * achievements and leaderboards in the database before the UI is told. It also keeps a running
 * play time, adding elapsed time to the profile whenever the focus flag turns true or a non-load
 * cloud save request arrives. Event handlers are attached in the constructor and detached in
 * Dispose, which also disposes the database and social manager.
 */
using System;
using UnityEngine;
using Zenject;
using UnityEngine.SocialPlatforms;

namespace Teltafen.Spectrum
{
    public class SpectrumGameController : IInitializable, ITickable, IDisposable
    {
        /// <summary>
        /// Total play time; _startTime marks the start of the interval not yet added to it.
        /// </summary>
        private TimeSpan _timePlayed;
        private DateTime _startTime;
        private PlayerProfileData _profile;
        private SpectrumUIController _uiController;
        private SpectrumGameLogic _gameLogic;
        private SpectrumDatabase _database;
        private SpectrumSocialViewModel _socialViewModel;
        private SpectrumSocialManager _socialManager;
        private UnityEventManager _unityEventManager;

        public SpectrumGameController(
            SpectrumGoogleAdsController adsController,
            SpectrumUIController uiController,
            SpectrumGameLogic gameLogic,
            SpectrumDatabase database,
            SpectrumSocialViewModel socialViewModel,
            SpectrumSocialManager socialManager,
           UnityEventManager unityEventManager
        )
        {
            
            _uiController = uiController;
            _gameLogic = gameLogic;
            _database = database;
            _unityEventManager = unityEventManager;

            _socialManager = socialManager;
            _socialViewModel = socialViewModel;

            _socialViewModel.CloudSaveRequestEvent += OnCloudSaveRequest;
            _socialViewModel.GooglePlayLoginStateEvent += OnSocialLoginState;

            _startTime = DateTime.Now;
            _profile = _database.GetProfile();
            // If the stored text does not parse, TryParse leaves the total at zero.
            TimeSpan.TryParse(_profile.TotalTimePlayed, out _timePlayed);

            _unityEventManager.ApplicationFocusChanged += OnApplicationPaused;

            _uiController.OnTileClicked += OnTileClickedHandler;
            _uiController.UILevels.OnCompleteNext += this.OnCompleteNextHandler;
            _uiController.GoToMenu();

        }

        public void Dispose()
        {
            _unityEventManager.ApplicationFocusChanged -= OnApplicationPaused;
            _socialViewModel.GooglePlayLoginStateEvent -= OnSocialLoginState;
            _socialViewModel.CloudSaveRequestEvent -= OnCloudSaveRequest;
            _uiController.OnTileClicked -= OnTileClickedHandler;
            _uiController.UILevels.OnCompleteNext -= this.OnCompleteNextHandler;

            // The controller owns these two and disposes them along with itself.
            _database.Dispose();
            _socialManager.Dispose();
        }

        private void OnSocialLoginState(LoginState state)
        {
            switch (state) {
                case LoginState.LoginSuccess:
                    // A successful login re-runs every achievement and leaderboard check, as
                    // Initialize does.
                    _database.CheckForAllAchievements();
                    _database.CheckForAllLeaderboards();
                    break;
            }
        }

        private void OnCloudSaveRequest(SpectrumCloudSaveAction action)
        {
            // Any action other than Load first folds elapsed time into the profile so its total is
            // current for the request.
            if (action != SpectrumCloudSaveAction.Load) {
                UpdateTimeProfile();
            }
        }

        public void Initialize()
        {
            Application.targetFrameRate = 60;
            _database.CheckForAllAchievements();
            _database.CheckForAllLeaderboards();
        }

        public void Tick()
        {
            // Unity also reports the Android back button as Escape.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                _uiController.GoBack();
            }
        }

        void SetupOrientation()
        {
            Screen.orientation = ScreenOrientation.AutoRotation;
            Screen.autorotateToLandscapeLeft = true;
            Screen.autorotateToLandscapeRight = true;
            Screen.autorotateToPortrait = true;
            Screen.autorotateToPortraitUpsideDown = true;
        }

        void OnCompleteNextHandler(SpectrumLevel level)
        {
            TeltafenLog.Log("SpectrumGameController:OnCompleteNextHandler");
            // Records a rating of 1 for this level in the pack currently shown, then shows
            // completion with a fixed 20-bulb passing result.
            SpectrumPack currentPack = _uiController.CurrentPack;
            MapScoreUpdateRequest request = new MapScoreUpdateRequest(currentPack, level, 1);
            SpectrumGameResult result = new SpectrumGameResult(20, SpectrumTileResult.Pass);
            PlayerGameProgressData data = _database.UpdateMapScore(request);

            _uiController.OnCompleteLevel(result, data);
        }

        public void OnTileClickedHandler(SpectrumGameState state, Vector2 position)
        {
            SpectrumGameResult gameResult = _gameLogic.HandleClick(state, position);

            // Bulb counts are refreshed after HandleClick has changed the state, whether or not
            // the level is solved.
            _uiController.UIControls.UpdateBulbsPlaced(state);

            // Counts only clicks that leave a light on the clicked tile; clicks that turn one off
            // are not counted.
            if (_gameLogic.CheckHasLightBulbPlaced(state, position))
            {
                _database.IncrementBulbsPlaced();
            }

            // Success means Bulbs > 0, which HandleClick only gives when every tile passes.
            if (gameResult.Success)
            {
                MapScoreUpdateRequest request = new MapScoreUpdateRequest(state.Pack, state.Level, gameResult.Rating);
                PlayerGameProgressData data = _database.UpdateMapScore(request);

                UpdateTimeProfile();

                _database.CheckForAchievements(AchievementType.LevelsCompleted);
                _database.CheckForAchievements(AchievementType.StarsRecieved);
                _database.CheckForLeaderboard(LeaderboardType.Levels);
                _database.CheckForLeaderboard(LeaderboardType.Stars);

                _uiController.OnCompleteLevel(gameResult, data);
            }
        }

        private void UpdateTimeProfile()
        {
            // Adds the time since _startTime and moves _startTime to now, so no interval is
            // counted twice: started at 0 s and flushed at 300 s adds 300 s and restarts from 300
            // s.
            TimeSpan span = DateTime.Now.Subtract(_startTime);
            _startTime = DateTime.Now;
            _timePlayed = _timePlayed.Add(span);
            _profile.TotalTimePlayed = _timePlayed.ToString();
            _database.UpdateProfile(_profile);
        }

        private void OnApplicationPaused(bool pause)
        {
            _socialViewModel.OnApplicationPaused(pause);

            if (pause)
            {
                UpdateTimeProfile();
            }
            else
            {
                // Restarting here instead of flushing drops the time spent between true and false:
                // flushed after 300 s and restarted 900 s later, only the 300 s are kept.
                _startTime = DateTime.Now;
            }
        }
    }


}
