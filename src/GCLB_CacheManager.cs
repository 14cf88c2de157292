/// <summary>
/// Caches leaderboard scores in PlayerPrefs while request caching is enabled, and later reports
/// them to Game Center. SaveLeaderboardRequest appends an entry of the form id&amp;score, with
/// entries joined by |. SendLeaderboardCachedRequest splits that string back into entries, reports
/// each score and then deletes the key through Clear. SavedData reads and writes this single key
/// and returns an empty string when the key is absent.
/// </summary>
public class GCLB_CacheManager
{
    private const string DATA_SPLITTER = "|";
    private const string LEADERBOARD_SPLITTER = "&";

    private const string GCLB_DATA_CACHE_KEY = "GCLB_Cache";

    public static void SaveLeaderboardRequest(string leaderboardId, int score)
    {
        if (!IOSNativeSettings.Instance.UseGCRequestCaching)
        {
            return;
        }

        string cachedData = SavedData;
        string newScoreString = leaderboardId + LEADERBOARD_SPLITTER + score;

        if(SavedData != string.Empty)
        {
            // For example, "a&10" plus a score of 20 for b becomes "a&10|b&20". Parsing relies on
            // ids holding neither character.
            cachedData = cachedData + DATA_SPLITTER + newScoreString;
        } else
        {
            cachedData = newScoreString;
        }

        SavedData = cachedData;
    }

    public static void SendLeaderboardCachedRequest()
    {
        string cachedData = SavedData;

        if (cachedData != string.Empty)
        {
            string[] scores = cachedData.Split(DATA_SPLITTER[0]);

            foreach (string score in scores)
            {
                string[] bits = score.Split(LEADERBOARD_SPLITTER[0]);

                // Each cached score is sent as a leaderboard score to the leaderboard it was
                // cached for.
                GameCenterManager.ReportScore(System.Convert.ToInt64(bits[1]), bits[0]);
            }
        }

        // Runs even when nothing was cached, after ReportScore has been called for every entry.
        Clear();
    }

    public static void Clear()
    {
        UnityEngine.PlayerPrefs.DeleteKey(GCLB_DATA_CACHE_KEY);
    }

    public static string SavedData
    {
        get
        {
            if (UnityEngine.PlayerPrefs.HasKey(GCLB_DATA_CACHE_KEY))
            {
                return UnityEngine.PlayerPrefs.GetString(GCLB_DATA_CACHE_KEY);
            }
            else
            {
                return string.Empty;
            }
        }

        set
        {
            UnityEngine.PlayerPrefs.SetString(GCLB_DATA_CACHE_KEY, value);
        }
    }
}
