// Stand-in for the iOS Native plugin's GameCenterManager: sign-in succeeds; achievement and score
// reports are recorded in memory and printed, and fail while the device is offline.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
    // The game subscribes to every event below; this stand-in raises only the ones its calls answer.
#pragma warning disable 0067
    public static event Action<ISN_Result> OnAuthFinished;
    public static event Action<ISN_Result> OnScoreSubmitted;
    public static event Action<GK_PlayerScoreLoadedResult> OnPlayerScoreLoaded;
    public static event Action<ISN_Result> OnScoresListLoaded;
    public static event Action<ISN_Result> OnAchievementsReset;
    public static event Action<ISN_Result> OnAchievementsLoaded;
    public static event Action<GK_AchievementProgressResult> OnAchievementsProgress;
    public static event Action<ISN_Result> OnLeaderboardSetsInfoLoaded;
    public static event Action OnGameCenterViewDismissed;
    public static event Action<ISN_Result> OnFriendsListLoaded;
    public static event Action<GK_UserInfoLoadResult> OnUserInfoLoaded;
    public static event Action<GK_PlayerSignatureResult> OnPlayerSignatureRetrieveResult;
#pragma warning restore 0067

    /// <summary>
    /// Percent last reported for each achievement id, and last score for each leaderboard id.
    /// </summary>
    private static readonly SortedDictionary<string, float> _achievements = new SortedDictionary<string, float>(StringComparer.Ordinal);
    private static readonly SortedDictionary<string, long> _scores = new SortedDictionary<string, long>(StringComparer.Ordinal);

    private static bool Offline
    {
        get { return Application.internetReachability == NetworkReachability.NotReachable; }
    }

    /// <summary>
    /// Sign-in succeeds at once, and OnAuthFinished is raised before Init returns; the plugin's
    /// Game Center sign-in can fail or show its own UI.
    /// </summary>
    public static void Init()
    {
        Console.WriteLine("GameCenter: signed in");
        if (OnAuthFinished != null)
        {
            OnAuthFinished(new ISN_Result(true));
        }
    }

    public static void SubmitAchievement(float percent, string achievementId)
    {
        Submit("SubmitAchievement", percent, achievementId);
    }

    public static void SubmitAchievementNoCache(float percent, string achievementId)
    {
        Submit("SubmitAchievementNoCache", percent, achievementId);
    }

    /// <summary>
    /// Both submit calls take this same path. OnAchievementsProgress is raised before the call
    /// returns, with success false when offline.
    /// </summary>
    private static void Submit(string call, float percent, string achievementId)
    {
        bool success = !Offline;
        string line = "GameCenter: " + call + " " + percent.ToString(CultureInfo.InvariantCulture) + "% to " + achievementId;
        if (success)
        {
            _achievements[achievementId] = percent;
            Console.WriteLine(line);
        }
        else
        {
            Console.WriteLine(line + " failed (offline)");
        }

        if (OnAchievementsProgress != null)
        {
            OnAchievementsProgress(new GK_AchievementProgressResult(success));
        }
    }

    /// <summary>
    /// Offline scores are dropped here whatever UseGCRequestCaching says; with caching on, the
    /// plugin keeps them to send later.
    /// </summary>
    public static void ReportScore(long score, string leaderboardId)
    {
        bool success = !Offline;
        string line = "GameCenter: ReportScore " + score + " to " + leaderboardId;
        if (success)
        {
            _scores[leaderboardId] = score;
            Console.WriteLine(line);
        }
        else
        {
            Console.WriteLine(line + " failed (offline)");
        }

        if (OnScoreSubmitted != null)
        {
            OnScoreSubmitted(new ISN_Result(success));
        }
    }

    /// <summary>
    /// The Game Center screen: prints every recorded achievement and each leaderboard's last score.
    /// </summary>
    public static void ShowAchievements()
    {
        // Prints instead of opening Game Center's achievements view, so OnGameCenterViewDismissed
        // is never raised.
        string achievements = _achievements.Count == 0 ? "none"
            : string.Join(", ", _achievements.Select(a => a.Key + " " + a.Value.ToString(CultureInfo.InvariantCulture) + "%"));
        string scores = _scores.Count == 0 ? "none"
            : string.Join(", ", _scores.Select(s => s.Key + " " + s.Value));
        Console.WriteLine("GameCenter: ShowAchievements achievements: " + achievements + " | leaderboards: " + scores);
    }

    public static void ResetAchievements()
    {
        _achievements.Clear();
        Console.WriteLine("GameCenter: ResetAchievements");
        if (OnAchievementsReset != null)
        {
            OnAchievementsReset(new ISN_Result(true));
        }
    }
}
