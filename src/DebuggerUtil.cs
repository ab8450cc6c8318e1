/*
 * The game's log calls, passed on to Unity's console.
 */
using UnityEngine;

public static class DebuggerUtil
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}

	public static void LogInfo(string msg)
	{
		Debug.Log(msg);
	}

	public static void LogError(string msg)
	{
		Debug.LogError(msg);
	}
}
