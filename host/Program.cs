using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Headless;

/// <summary>
/// Starts the game headless, with the game's server stand-in, and reads commands, one a line, from standard input:
/// wait SECONDS, tap [X Y], click PATH, type PATH TEXT, key NAME, pause, resume, show, quit.
/// At the end of input it quits as Unity does.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string dataDir = "data";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data")
			{
				dataDir = args[i + 1];
			}
		}
		Boot.Start(dataDir, "Assets/Resources");
		GameServer server = StartServer();

		string line;
		while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			if (!Run(words))
			{
				break;
			}
		}
		Player.Quit();
		if (server != null)
		{
			server.Dispose();
		}
		return 0;
	}

	/// <summary> The game's server stand-in, where the game's setting (Configs/app_config) points it. </summary>
	static GameServer StartServer()
	{
		string address = Jalsarix.Network.NetworkConst.Official_ServerAddress;
		try
		{
			return GameServer.Start(address);
		}
		catch (System.Net.HttpListenerException e)
		{
			Console.WriteLine("game server: cannot listen at " + address + ": " + e.Message);
			return null;
		}
	}

	static bool Run(string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Player.Run(Number(words[1]));
				break;
			case "tap":
				if (words.Length == 3)
				{
					Player.Tap(Number(words[1]), Number(words[2]));
				}
				else
				{
					Player.Tap(Screen.width / 2f, Screen.height / 2f);
				}
				break;
			case "click":
				Report(Player.Click(words[1]), words[1]);
				break;
			case "type":
				Report(Player.Type(words[1], words.Length > 2 ? words[2] : string.Empty), words[1]);
				break;
			case "key":
				Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				break;
			case "pause":
				Player.Focus(false);
				Player.Pause(true);
				break;
			case "resume":
				Player.Pause(false);
				Player.Focus(true);
				break;
			case "show":
				Console.Write(Player.Show(Boot.WindowTags));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
		}
		return true;
	}

	static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static void Report(bool found, string path)
	{
		if (!found)
		{
			Console.WriteLine("no active object at " + path);
		}
	}
}
