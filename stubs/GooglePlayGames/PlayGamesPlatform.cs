// Stand-in for Google Play Games' PlayGamesPlatform: sign-in succeeds; achievement and score
// reports are recorded in memory and printed, and fail while the device is offline.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        private static PlayGamesPlatform _instance;

        private readonly PlayGamesClientConfiguration _config;
        private readonly SavedGameClient _savedGame = new SavedGameClient();
        private bool _authenticated;

        /// <summary>
        /// Progress last reported for each achievement id, and last score for each leaderboard id.
        /// </summary>
        private readonly SortedDictionary<string, double> _achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);
        private readonly SortedDictionary<string, long> _scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

        private PlayGamesPlatform(PlayGamesClientConfiguration config)
        {
            _config = config;
        }

        /// <summary>
        /// Nothing in this stub reads the flag, whereas the library uses it to switch its debug
        /// logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>
        /// The platform; before InitializeInstance it is one with the default configuration.
        /// </summary>
        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                }
                return _instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration config)
        {
            _instance = new PlayGamesPlatform(config);
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        /// <summary>
        /// The saved game client; only there when the configuration enabled saved games.
        /// </summary>
        public SavedGameClient SavedGame
        {
            get
            {
                if (!_config.SavedGamesEnabled)
                {
                    throw new InvalidOperationException("Saved games were not enabled in the PlayGamesClientConfiguration.");
                }
                return _savedGame;
            }
        }

        public bool IsAuthenticated()
        {
            return _authenticated;
        }

        /// <summary>
        /// Sign-in here always succeeds, silent or not, with the callback run before returning; the
        /// library's sign-in can fail or be cancelled.
        /// </summary>
        public void Authenticate(Action<bool> callback, bool silent)
        {
            _authenticated = true;
            Console.WriteLine("PlayGames: signed in" + (silent ? " (silent)" : ""));
            callback(true);
        }

        public void SignOut()
        {
            _authenticated = false;
            Console.WriteLine("PlayGames: signed out");
        }

        private static bool Offline
        {
            get { return Application.internetReachability == NetworkReachability.NotReachable; }
        }

        /// <summary>
        /// The value is stored as given, whereas the library reveals, unlocks or steps the
        /// achievement depending on the value.
        /// </summary>
        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            string line = "PlayGames: ReportProgress " + progress.ToString(CultureInfo.InvariantCulture) + " to " + achievementId;
            if (Offline)
            {
                Console.WriteLine(line + " failed (offline)");
                callback(false);
                return;
            }
            _achievements[achievementId] = progress;
            Console.WriteLine(line);
            callback(true);
        }

        /// <summary>
        /// A lower score still replaces the board's entry here; Google's leaderboards keep each
        /// player's best.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            string line = "PlayGames: ReportScore " + score + " to " + board;
            if (Offline)
            {
                Console.WriteLine(line + " failed (offline)");
                callback(false);
                return;
            }
            _scores[board] = score;
            Console.WriteLine(line);
            callback(true);
        }

        /// <summary>
        /// The achievements screen: prints every recorded achievement and each leaderboard's last score.
        /// </summary>
        public void ShowAchievementsUI()
        {
            // Prints the recorded values where the library opens its achievements screen.
            string achievements = _achievements.Count == 0 ? "none"
                : string.Join(", ", _achievements.Select(a => a.Key + " " + a.Value.ToString(CultureInfo.InvariantCulture)));
            string scores = _scores.Count == 0 ? "none"
                : string.Join(", ", _scores.Select(s => s.Key + " " + s.Value));
            Console.WriteLine("PlayGames: ShowAchievementsUI achievements: " + achievements + " | leaderboards: " + scores);
        }
    }
}
