using UnityEngine;

/// <summary>
/// The game's log, written through Unity's Debug.
/// </summary>
public static class TeltafenLog
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
}
