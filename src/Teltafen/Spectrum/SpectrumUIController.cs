using System;
using UnityEngine;

namespace Teltafen.Spectrum
{
    public class SpectrumUIController : EZData.Context
    {
        public event Action<SpectrumGameState, Vector2> OnTileClicked;

        private readonly EZData.Property<int> _privateCurrentPanelProperty = new EZData.Property<int>();

        public readonly EZData.VariableContext<SpectrumPack> CurrentPackEzVariableContext =
            new EZData.VariableContext<SpectrumPack>( default(SpectrumPack) );

        public readonly EZData.VariableContext<SpectrumLevel> CurrentLevelEzVariableContext =
            new EZData.VariableContext<SpectrumLevel>( default(SpectrumLevel) );

        private SpectrumDatabase _database;
        private IAudioController _audioController;
        private SpectrumSocialViewModel _social;
        private UIPanels _previousPanel;
        private SpectrumGameResult _result;

        public SpectrumUIController(IUIHelper helper, SpectrumUIMenu menu, SpectrumUIPacks packs, SpectrumUILevels levels, 
            SpectrumUIControls controls, SpectrumUIResults results, SpectrumUISettings settings, SpectrumUICredits credits, 
            SpectrumUIFiles files, SpectrumDatabase database, IAudioController audioController, SpectrumSocialViewModel socialViewModel)
        {
            UIMenu = menu;
            UIMenu.AttachController(this);

            UIPacks = packs;
            UIPacks.OnSelectPack += OnSelectPack;

            UILevels = levels;
            UILevels.OnSelectLevel += OnSelectLevel;

            UIControls = controls;
            UIControls.OnTileClicked += OnTileClickedHandler;

            UIResults = results;

            UISettings = settings;
            UISettings.OnResetProgress += OnResetProgress;

            UICredits = credits;

            UIFiles = files;
            UIFiles.OnProgressUpdated += OnProgressUpdated;

            _database = database;
            _audioController = audioController;
            _social = socialViewModel;

            helper.Root().SetContext(this);
        }

        public EZData.Property<int> CurrentPanelProperty { get { return _privateCurrentPanelProperty; } }
        public int CurrentPanel { get { return CurrentPanelProperty.GetValue(); } set { CurrentPanelProperty.SetValue(value); } }
        public SpectrumPack CurrentPack { get { return CurrentPackEzVariableContext.Value; } set { CurrentPackEzVariableContext.Value = value; } }
        public SpectrumLevel CurrentLevel { get { return CurrentLevelEzVariableContext.Value; } set { CurrentLevelEzVariableContext.Value = value; } }

        public SpectrumUIMenu UIMenu { get; private set; }
        public SpectrumUIPacks UIPacks { get; private set; }
        public SpectrumUILevels UILevels { get; private set; }
        public SpectrumUIControls UIControls { get; private set; }
        public SpectrumUIResults UIResults { get; private set; }
        public SpectrumUISettings UISettings { get; private set; }
        public SpectrumUICredits UICredits { get; private set; }
        public SpectrumUIFiles UIFiles { get; private set; }

        private void OnTileClickedHandler(SpectrumGameState data, Vector2 position)
        {
            OnTileClicked(data, position);
        }

        private void GoToPanel(UIPanels panel)
        {
            _previousPanel = (UIPanels) CurrentPanel;
            CurrentPanel = (int) panel;
        }

        public void GoBack()
        {
            var currentPanel = (UIPanels) CurrentPanel;

            _audioController.PlaySound(UIMenu.AudioClipExit);

            switch (currentPanel)
            {
                case UIPanels.Menu:
                    #if (UNITY_EDITOR || UNITY_IOS)
                    {
                    }
                    #else
                    {
                       var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                       var unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    
                       unityActivity.Call<bool>("moveTaskToBack", true);
                    }
                    #endif
                    break;
                case UIPanels.Packs:
                    GoToMenu();
                    break;
                case UIPanels.Levels:
                    GoToPacks();
                    break;
                case UIPanels.Game:
                    if(UIControls.ShowingHelp)
                    {
                        UIControls.HideHelp();
                    }
                    else
                    {
                        GoToLevels();
                    }
                    break;
                case UIPanels.Results:
                    ExitResults();
                    break;
                case UIPanels.Settings:
                    ExitSettings();
                    break;
                case UIPanels.Credits:
                    GoToMenu();
                    break;
                case UIPanels.Files:
                    ExitFiles();
                    break;
            }
        }

        public void GoToMenu()
        {
            GoToPanel(UIPanels.Menu);
            UIPacks.ResetPage();
        }

        public void GoToPacks()
        {
            if(CurrentPanel == (int)UIPanels.Levels) {
                UILevels.ClearLevels();
            }
            GoToPanel(UIPanels.Packs);
        }

        public void GoToLevels()
        {
            if( CurrentPanel == (int)UIPanels.Game && CurrentLevel != null ) {
                UILevels.GoToPage(CurrentLevel);
            }
            GoToPanel(UIPanels.Levels);
        }

        public void GoToGame()
        {
            GoToPanel(UIPanels.Game);
        }

        public void GoToTrophy()
        {
            _social.RequestShowAchievementUI();
        }

        public void GoToFiles()
        {
            GoToPanel(UIPanels.Files);
        }

        public void ExitFiles()
        {
            if (UIFiles.IsProcessing) {
                return;
            }
            GoToPanel(UIPanels.Menu);
        }

        public void GoToSettings()
        {
            var allowFileOptions = CurrentPanel == (int)UIPanels.Menu;
            UISettings.AllowReset = allowFileOptions;
            GoToPanel(UIPanels.Settings);
        }

        public void ExitSettings()
        {
            UISettings.CancelReset();
            if( _previousPanel == UIPanels.Game ) {
                UIControls.BringInTiles();
            }
            GoToPanel(_previousPanel);
        }

        public void GoToCredits()
        {
            GoToPanel(UIPanels.Credits);
        }

        public void ResetLevel()
        {
            UIControls.ResetLevel();
            GoToGame();
        }

        public void NextLevel()
        {
            UILevels.NextLevel();
            GoToGame();
        }

        private void OnSelectPack(SpectrumPack pack)
        {
            CurrentPack = pack;
            UILevels.SetupLevels(CurrentPack);

            GoToLevels();
        }

        private void OnSelectLevel(SpectrumLevel level)
        {
            CurrentLevel = level;

            if( CurrentLevel == null ) {
                GoToLevels();
                return;
            }

            UIControls.SetupLevel(CurrentPack, CurrentLevel);

            GoToGame();
        }

        public void OnCompleteLevel(SpectrumGameResult result, PlayerGameProgressData progress)
        {
            _result = result;
            var allCompleted = UILevels.UpdateLevelProgress(progress);
            UIPacks.UpdatePackProgress(allCompleted, progress);
            UIResults.ShowSolution(_result);
            UIControls.ShowSolution(_result);
        }

        public void GoToResults()
        {
            UIControls.ResetSolution();
            UIResults.ShowResult(_result, CurrentLevel);
            GoToPanel(UIPanels.Results);
        }

        public void ExitResults()
        {
            UIControls.ReviewSolution();
            GoToPanel(UIPanels.Game);
        }

        private void OnResetProgress()
        {
            _database.Reset_ALL();
            UIPacks.ResetAllProgress();
        }

        private void OnProgressUpdated()
        {
            UIPacks.ResetAllProgress();
        }
    }
}
