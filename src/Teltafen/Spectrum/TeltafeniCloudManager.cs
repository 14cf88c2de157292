namespace Teltafen.Spectrum
{
    using System;
    using System.IO;

    /// <summary>
    /// Contains methods to link iCloud to the game.
    /// </summary>
    public class TeltafeniCloudManager : IDisposable
    {
        #region Variables

        private bool _hasInit;
        private ISpectrumPlayerDatabaseConstants _playerDBConstants;
        private SpectrumDatabase _database;
        private iCloudManager _iCloudManager;

        /// <summary>
        /// The cloud operation in progress; None means no operation is running and a new one may
        /// start.
        /// </summary>
        private SpectrumCloudSaveAction Action;

        #endregion

        #region Events

        /// <summary>
        /// Called when cloud data has been downloaded and database replaced.
        /// </summary>
        public event Action<SpectrumCloudSaveResult> CloudActionCompletedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TeltafeniCloudManager"/> class.
        /// </summary>
        /// <param name="playerDBconstants">The player database constants.</param>
        /// <param name="database">The database.</param>
        /// <param name="iCloudConstants">The iCloud constants.</param>
        public TeltafeniCloudManager(ISpectrumPlayerDatabaseConstants playerDBconstants, SpectrumDatabase database, GameCentreiCloudConstants iCloudConstants)
        {
            Action = SpectrumCloudSaveAction.None;

            _playerDBConstants = playerDBconstants;
            _database = database;
            // Uses the plugin singleton, and init runs here at construction, before any sign-in.
            _iCloudManager = ISN_Singleton<iCloudManager>.Instance;
            // Static events; Dispose removes them.
            iCloudManager.OnCloundInitAction += OnCloundInitAction;
            iCloudManager.OnCloudDataReceivedAction += OnCloudDataReceivedAction;
            _iCloudManager.init();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            iCloudManager.OnCloudDataReceivedAction -= OnCloudDataReceivedAction;
            iCloudManager.OnCloundInitAction -= OnCloundInitAction;
        }
        
        #endregion

        #region Public Functions

        /// <summary>
        /// Forces initializing iCloud.
        /// </summary>
        public void ForceInit()
        {
            // Asks for init again only while no successful init callback has been seen.
            if (!_hasInit)
            {
                _iCloudManager.init();
            }
        }

        #endregion

        #region Callbacks

        /// <summary>
        /// Called when iCloud has completed initialising.
        /// </summary>
        /// <param name="result">The result object.</param>
        private void OnCloundInitAction(ISN_Result result)
        {
            if (result.IsSucceeded)
            {
                // A failed init leaves _hasInit false, so every later cloud action shows the
                // sign-in popup.
                _hasInit = true;
            }
        }

        /// <summary>
        /// Called when the iCloud data has been received.
        /// </summary>
        /// <param name="data">The data received.</param>
        private void OnCloudDataReceivedAction(iCloudData data)
        {
            // Non-empty data with no byte payload still counts as Success without changing the
            // database.
            SpectrumCloudSaveResult result = SpectrumCloudSaveResult.Success;

            if (data == null || data.IsEmpty)
            {
                result = SpectrumCloudSaveResult.Failure;
            }
            else if (data.bytesValue != null && data.bytesValue.Length > 0)
            {
                // The stored Action picks what to do with the bytes; with None, the received data
                // is ignored.
                switch (Action)
                {
                    case SpectrumCloudSaveAction.DownloadFromCloud:
                        // Process a solo save game download
                        _database.ReplaceDatabase(data.bytesValue);
                        break;
                    case SpectrumCloudSaveAction.Merge:
                        _database.ResolveDatabaseMerge(data.bytesValue);
                        break;
                }
            }

            // Reset action
            Action = SpectrumCloudSaveAction.None;

            // Call the event
            if (CloudActionCompletedEvent != null)
            {
                CloudActionCompletedEvent(result);
            }
        }

        private void OnCloundDataChangedAction()
        {
            IOSNativePopUpManager.showMessage("iCloud", "Cloud Data Was Changed On Other Device.");
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resets the cloud manager.
        /// </summary>
        public void Reset()
        {
            Action = SpectrumCloudSaveAction.None;
        }

        /// <summary>
        /// Performs a saved game cloud action.
        /// </summary>
        /// <param name="action">Action to perform</param>
        public SpectrumCloudSaveAction SavedGameCloudAction(SpectrumCloudSaveAction action)
        {
            // Only one operation runs at a time; while one is pending the request is ignored and
            // the current action is returned, so callers can compare it with what they asked for.
            if (_hasInit)
            {
                if (Action == SpectrumCloudSaveAction.None)
                {
                    this.Action = action;

                    // Any other action value is stored but never started, and stays pending until
                    // Reset or a data callback.
                    switch (action)
                    {
                        case SpectrumCloudSaveAction.UploadToCloud:
                            UploadToCloud();
                            break;
                        case SpectrumCloudSaveAction.DownloadFromCloud:
                        case SpectrumCloudSaveAction.Merge:
                            LoadFromCloud();
                            break;
                    }
                }
                return Action;
            }
            else
            {
                IOSNativePopUpManager.showMessage("iCloud", "Sign in to iCloud before trying to save.");
                return SpectrumCloudSaveAction.None;
            }
        }

        /// <summary>
        /// Uploads the game to cloud.
        /// </summary>
        private void UploadToCloud()
        {
            // The whole player database file is uploaded as one value under a single key.
            byte[] data = File.ReadAllBytes(_playerDBConstants.GetPlayerDBPath());

            _iCloudManager.setData(GameCentreiCloudConstants.SaveGameName, data);

            // Success is reported right after setData returns; the code does not wait for a cloud
            // confirmation.
            Action = SpectrumCloudSaveAction.None;

            // Call the event
            if (CloudActionCompletedEvent != null)
            {
                CloudActionCompletedEvent(SpectrumCloudSaveResult.Success);
            }
        }

        /// <summary>
        /// Loads the game from cloud.
        /// </summary>
        private void LoadFromCloud()
        {
            // The reply arrives in OnCloudDataReceivedAction, which uses Action to choose between
            // replace and merge.
            _iCloudManager.requestDataForKey(GameCentreiCloudConstants.SaveGameName);
        }

        #endregion
    }
}
