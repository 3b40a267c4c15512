using UnityEngine;

/// <summary> Debug-build log lines; its callers only call it when AppConfig.Debug is set. </summary>
public static class DebugTools
{
	public static void Log(string msg)
	{
		Debug.Log(msg);
	}
}
