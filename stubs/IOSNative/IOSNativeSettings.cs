// Stand-in for the iOS Native plugin's settings asset (IOSNativeSettings).
public class IOSNativeSettings
{
    private static readonly IOSNativeSettings _instance = new IOSNativeSettings();

    public static IOSNativeSettings Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Whether leaderboard scores made offline are kept for later (see GCLB_CacheManager). Off by default.
    /// </summary>
    public bool UseGCRequestCaching { get; set; }
}
