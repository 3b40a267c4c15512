using System.IO;
using UnityEngine;
using UnityEngine.Headless;

/// <summary>
/// Makes what the game's first scene holds, as the Unity player loads it, and keeps it through
/// scene loads. The host and the tests start the game through here.
/// </summary>
public static class Boot
{
	public static readonly string[] WindowTags = { "NomalWindow", "PopUpWindow", "ThreeDWindow" };

	public static void Start(string dataDir, string resourcesRoot)
	{
		Player.ResourcesRoot = resourcesRoot;
		Player.Reset(Path.GetFullPath(dataDir));

		GameObject camera = Keep(new GameObject("Main Camera"));
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();

		GameObject uiRoot = Keep(new GameObject("UIRoot"));
		uiRoot.AddComponent<CanvasGroup>();
		Window(uiRoot, "ThreeDWindow");
		GameObject normal = Window(uiRoot, "NomalWindow");
		normal.AddComponent<CanvasGroup>();
		normal.AddComponent<EscapeCtrl>();
		// Each window root hands the back key to the views in it, the pop-ups' as well.
		Window(uiRoot, "PopUpWindow").AddComponent<EscapeCtrl>();

		foreach (string name in new[] { "EnvrionmentAudio", "PlayerAudio", "AIAudio" })
		{
			Keep(new GameObject(name)).AddComponent<AudioSource>();
		}
		Keep(new GameObject("Platform_oc")).AddComponent<PlatfromHelper>();
		// The rewarded video's mediation starts its SDK with the game, so a video is ready when asked for.
		Keep(new GameObject("MopubMediation")).AddComponent<MopubMediation>();
		Keep(new GameObject("GameController")).AddComponent<GameController>();

		Player.Step();
		Player.Focus(true);
	}

	static GameObject Window(GameObject uiRoot, string tag)
	{
		GameObject window = new GameObject(tag);
		window.tag = tag;
		window.transform.SetParent(uiRoot.transform);
		return window;
	}

	static GameObject Keep(GameObject go)
	{
		Object.DontDestroyOnLoad(go);
		return go;
	}
}
