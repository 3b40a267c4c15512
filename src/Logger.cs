using System;
using UnityEngine;

/// <summary>
/// The game's log: I for information, E for errors; LogLevel filters what reaches the console
/// (GameSetting sets Verbose when AppConfig.PrintLog, else Assert, which lets errors through only).
/// </summary>
public static class Logger
{
	public enum Loglevels
	{
		Verbose,
		Info,
		Error,
		Assert
	}

	public static Loglevels LogLevel { get; set; }

	public static void I(string msg, string tag = null)
	{
		if (LogLevel <= Loglevels.Info)
		{
			Debug.Log(tag == null ? msg : tag + ": " + msg);
		}
	}

	public static void E(string msg)
	{
		if (LogLevel <= Loglevels.Assert)
		{
			Debug.LogError(msg);
		}
	}

	public static void E(string msg, Exception e, string tag = null)
	{
		E((tag == null ? msg : tag + ": " + msg) + " " + e);
	}
}
