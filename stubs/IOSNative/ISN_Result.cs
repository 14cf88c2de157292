// Stand-in for the iOS Native plugin's result objects (ISN_Result and the GK_* Game Center results).

/// <summary>
/// The outcome of a plugin call, handed to the plugin's events.
/// </summary>
public class ISN_Result
{
    public ISN_Result(bool success)
    {
        IsSucceeded = success;
    }

    public bool IsSucceeded { get; private set; }
}

public class GK_AchievementProgressResult : ISN_Result
{
    public GK_AchievementProgressResult(bool success) : base(success)
    {
    }
}

public class GK_PlayerScoreLoadedResult : ISN_Result
{
    public GK_PlayerScoreLoadedResult(bool success) : base(success)
    {
    }
}

public class GK_UserInfoLoadResult : ISN_Result
{
    public GK_UserInfoLoadResult(bool success) : base(success)
    {
    }
}

public class GK_PlayerSignatureResult : ISN_Result
{
    public GK_PlayerSignatureResult(bool success) : base(success)
    {
    }
}
