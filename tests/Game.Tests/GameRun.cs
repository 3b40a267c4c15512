using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using RenveVel;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does, on a fresh data folder. The engine and the game keep their
/// state in statics, so each test runs in a fresh load of the game's assemblies, as a new process
/// of the game would: a test begins with `if (GameRun.Isolate(this)) return;`.
/// </summary>
public static class GameRun
{
	public static readonly string ResourcesRoot = FindResources();

	/// <summary>
	/// From the test runner: runs the calling test again in a fresh load of the assemblies and
	/// returns true. Inside that load: returns false, so the test goes on.
	/// </summary>
	public static bool Isolate(object test, [CallerMemberName] string method = null)
	{
		if (AssemblyLoadContext.GetLoadContext(typeof(GameRun).Assembly) != AssemblyLoadContext.Default)
		{
			return false;
		}
		Launch(test, method);
		return true;
	}

	/// <summary> Runs a method of the test in a fresh load of the assemblies: a new start of the game's process. </summary>
	public static void Launch(object test, string method, params object[] args)
	{
		FreshGame context = new FreshGame();
		try
		{
			Type type = context.LoadFromAssemblyPath(typeof(GameRun).Assembly.Location).GetType(test.GetType().FullName);
			type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			context.Unload();
		}
	}

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "bsk-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary> The game's server stand-in on a free port of 127.0.0.1, where the game's setting points. </summary>
	public static GameServer StartServer()
	{
		GameServer server = GameServer.Start("http://127.0.0.1:" + GameServer.FreePort());
		INIParser.Overrides["app_config/server_address"] = server.Address;
		return server;
	}

	/// <summary> Boots the game; a test that started no server points it at a free port with nothing behind it. </summary>
	public static string Start(string dataDir = null)
	{
		dataDir = dataDir ?? NewDataDir();
		if (!INIParser.Overrides.ContainsKey("app_config/server_address"))
		{
			INIParser.Overrides["app_config/server_address"] = "http://127.0.0.1:" + GameServer.FreePort();
		}
		Boot.Start(dataDir, ResourcesRoot);
		return dataDir;
	}

	/// <summary> A start of a player who has seen the guide: it opens on the menu. </summary>
	public static void StartOnMenu(string dataDir = null, bool offline = false)
	{
		Start(dataDir);
		Player.Offline = offline;
		Player.Run(0.1f);
		CommonDataManager.Instance.HadShowGuide = true;
		Player.Run(2);
	}

	/// <summary> The player away from the app for that long: focus lost and paused, no frame played meanwhile. </summary>
	public static void Away(float seconds)
	{
		Player.Focus(false);
		Player.Pause(true);
		Player.Run(seconds);
		Player.Pause(false);
		Player.Focus(true);
	}

	/// <summary> A classic game, started as the menu's button starts it. </summary>
	public static void PlayClassic()
	{
		UserDataManager.Instance.CurrentPattern = BSKGameModel.Classic;
		BSKSceneManager.LoadMainScene();
		Player.Run(2);
	}

	/// <summary> The first adventure level, started from the menu's level list and its dialog, and its first tap (a basket in the left ring). </summary>
	public static void PlayFirstLevel()
	{
		Player.Click("StartView(Clone)/ChallengeBtn");
		Player.Run(1);
		Player.Click("AdventureItemView(Clone)");
		Player.Run(1);
		Player.Click("AdventureDialog(Clone)/ContentView/BtnStart");
		Player.Run(2);
		Player.Tap(360, 640);
	}

	/// <summary>
	/// Back on the menu after two skins were unlocked: their unlock dialogs, each closed in turn,
	/// by the descriptions they showed.
	/// </summary>
	public static List<string> BackOnTheMenuWithTwoSkinsUnlocked()
	{
		BallSkinManager.Instance.AddUnlockedSkinName("love", true);
		BallSkinManager.Instance.AddUnlockedSkinName("meteor", true);
		BSKSceneManager.LoadMenuScene();
		Player.Run(1);
		List<string> shown = new List<string>();
		for (GameObject desc; shown.Count < 3 && (desc = Player.Find("SkinUnlockView(Clone)/ContentView/Desc")) != null; Player.Run(1))
		{
			shown.Add(desc.GetComponent<Text>().text);
			Player.Click("SkinUnlockView(Clone)/ContentView/BtnClose");
		}
		return shown;
	}

	static string FindResources()
	{
		for (string dir = AppContext.BaseDirectory; dir != null; dir = Path.GetDirectoryName(dir))
		{
			string resources = Path.Combine(dir, "Assets", "Resources");
			if (Directory.Exists(resources))
			{
				return resources;
			}
		}
		throw new DirectoryNotFoundException("Assets/Resources");
	}

	/// <summary> Loads the game, the engine stand-in and the tests anew; xunit stays shared. </summary>
	class FreshGame : AssemblyLoadContext
	{
		public FreshGame() : base(true)
		{
		}

		protected override Assembly Load(AssemblyName name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return name.Name.StartsWith("xunit") || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
		}
	}
}
