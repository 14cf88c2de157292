// Stand-in for Google Play Games' saved game client and its types (GooglePlayGames.BasicApi.SavedGame):
// each saved game slot is a file under <persistentDataPath>/cloud/gpg/.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// The library's SelectUIStatus has more values, such as TimeoutError; this stub gives only
    /// these three.
    /// </summary>
    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError
    }

    /// <summary>
    /// The library has further statuses, such as AuthenticationError; this stub returns only these
    /// two.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success,
        BadInputError
    }

    public enum ConflictResolutionStrategy
    {
        UseOriginal,
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    public class SavedGameMetadataUpdate
    {
        private SavedGameMetadataUpdate(string description, TimeSpan playedTime)
        {
            Description = description;
            PlayedTime = playedTime;
        }

        internal string Description { get; private set; }

        internal TimeSpan PlayedTime { get; private set; }

        public class Builder
        {
            private string _description;
            private TimeSpan _playedTime;

            public Builder WithUpdatedDescription(string description)
            {
                _description = description;
                return this;
            }

            public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
            {
                _playedTime = playedTime;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate(_description, _playedTime);
            }
        }
    }

    public class SavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public Metadata(string filename)
            {
                Filename = filename;
            }

            public string Filename { get; private set; }

            public override string ToString()
            {
                return Filename.Length == 0 ? "(new slot)" : Filename;
            }
        }

        private static string SlotFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "cloud", "gpg"); }
        }

        /// <summary>
        /// The slot picker: the newest slot, else a new unnamed slot when creating is allowed, else a failure.
        /// </summary>
        public void ShowSelectSavedGameUI(string prompt, uint maxDisplayed, bool showCreate, bool showDelete,
                                          Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            // Saved games belong to the signed-in player.
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                Console.WriteLine("PlayGames: \"" + prompt + "\" failed: not signed in");
                callback(SelectUIStatus.AuthenticationError, null);
                return;
            }

            // Where the library shows the player a picker, the stub takes the most recently
            // written slot file itself and ignores maxDisplayed and showDelete.
            FileInfo newest = Directory.Exists(SlotFolder)
                ? new DirectoryInfo(SlotFolder).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault()
                : null;

            if (newest != null)
            {
                Console.WriteLine("PlayGames: \"" + prompt + "\" picked " + newest.Name);
                callback(SelectUIStatus.SavedGameSelected, new Metadata(newest.Name));
            }
            else if (showCreate)
            {
                Console.WriteLine("PlayGames: \"" + prompt + "\" picked a new slot");
                callback(SelectUIStatus.SavedGameSelected, new Metadata(string.Empty));
            }
            else
            {
                Console.WriteLine("PlayGames: \"" + prompt + "\" has no saved game to pick");
                callback(SelectUIStatus.UserClosedUI, null);
            }
        }

        /// <summary>
        /// Opens the slot, making an empty one if it does not exist. There is one version of each slot,
        /// so there is never a conflict to resolve.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy strategy,
                                                        Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // Only an empty name is refused here, and source and strategy are ignored. The library
            // also refuses names longer than 100 characters or with characters other than letters,
            // digits and -._~.
            if (string.IsNullOrEmpty(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            string path = Path.Combine(SlotFolder, filename);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(SlotFolder);
                File.WriteAllBytes(path, new byte[0]);
            }
            callback(SavedGameRequestStatus.Success, new Metadata(filename));
        }

        /// <summary>
        /// Any existing slot file is read, whether or not it was opened; the library answers
        /// BadInputError for metadata that is not open.
        /// </summary>
        public void ReadBinaryData(ISavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            string path = Path.Combine(SlotFolder, game.Filename);
            if (!File.Exists(path))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }

            byte[] data = File.ReadAllBytes(path);
            Console.WriteLine("PlayGames: read saved game " + game.Filename + " (" + data.Length + " bytes)");
            callback(SavedGameRequestStatus.Success, data);
        }

        /// <summary>
        /// The update's description and played time are only printed and the same metadata comes
        /// back, whereas the library stores them with the slot.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata game, SavedGameMetadataUpdate update, byte[] data,
                                 Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            File.WriteAllBytes(Path.Combine(SlotFolder, game.Filename), data);
            Console.WriteLine("PlayGames: saved game " + game.Filename + " (" + data.Length + " bytes): " + update.Description
                              + ", played " + update.PlayedTime);
            callback(SavedGameRequestStatus.Success, game);
        }
    }
}
