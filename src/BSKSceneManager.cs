/*
 * Switches between the Main and Menu scenes and shows the windows each scene opens with. A load
 * closes all windows, starts an async scene load as a coroutine, and subscribes OnSceneLoaded,
 * which activates the new scene, picks windows by scene name and current game mode, then
 * unsubscribes itself. RestartMenuScene rebuilds the menu windows without loading any scene.
 */
using System.Collections;
using BSKCore;
using RenveVel;
using DorneTra;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Scene = UnityEngine.SceneManagement.Scene;

public class BSKSceneManager
{
    public static void LoadMainScene()
    {
        WindowUtil.CloseAllWindow();

        // The static class has no MonoBehaviour of its own, so the coroutine runs on the
        // GameController singleton and stops if that object is destroyed.
        MonoSingleton<GameController>.Instance.StartCoroutine(LoadAsynchronously("Main"));
        SceneManager.sceneLoaded += OnSceneLoaded;

        // The play state is set right away, while the scene is still loading.
        GameController.Instance.ChangeStateToPlay();
    }


    public static void LoadMenuScene()
    {
        WindowUtil.CloseAllWindow();

        MonoSingleton<GameController>.Instance.StartCoroutine(LoadAsynchronously("Menu"));
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public static void RestartMenuScene()
    {

        WindowUtil.CloseAllWindow();
        // The menu runs in play time, as after a start, though a paused game left it stopped.
        Time.timeScale = 1;
        WindowUtil.ShowNormalWindow("StartView");
        var shoot = WindowUtil.ShowThreeDWindow("ShootView");
        shoot.name = "ShootView";
    }

    static IEnumerator LoadAsynchronously(string scenename)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(scenename);
        // Yields one frame at a time until Unity reports the load done; nothing runs after the
        // loop.
        while (!operation.isDone)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Starts at 2, so only the first load that reaches OnSceneLoaded logs open_game; that load
    /// raises it to 3 and every later load skips the log.
    /// </summary>
    static int firstload = 2;
    static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        SceneManager.SetActiveScene(scene);
        if (firstload == 2)
        {
            EventLogger.Instance.LogEvent("open_game", "action", string.Format(" SceneLoaded{0}_{1}", scene.name, UserDataManager.Instance.CurrentPattern));
            firstload++;
        }
        switch (scene.name)
        {
            case "Main":

                // Challenge opens the same PvP view; a mode with no case here opens no window.
                switch (UserDataManager.Instance.CurrentPattern)
                {
                    case BSKGameModel.Classic:
                        WindowUtil.ShowNormalWindow("ClassicView");
                        break;
                    case BSKGameModel.PvP:
                        WindowUtil.ShowNormalWindow("PvPView");
                        break;
                    case BSKGameModel.Guide:
                        WindowUtil.ShowNormalWindow("GuideView");
                        break;
                    case BSKGameModel.Challenge:
                        WindowUtil.ShowNormalWindow("PvPView");
                        break;
                    case BSKGameModel.Adventure:
                        WindowUtil.ShowNormalWindow("AdventureBgView");
                        break;
                    case BSKGameModel.Event:
                        WindowUtil.ShowNormalWindow("EventView");
                        break;
                }
                break;

            case "Menu":
                WindowUtil.ShowNormalWindow("StartView");
                // Given the plain name ShootView, the same as in RestartMenuScene.
                var shoot = WindowUtil.ShowThreeDWindow("ShootView");
                shoot.name = "ShootView";
                break;
        }

        // Removing the handler here pairs with the += in each Load method, so one load call makes
        // it run once.
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}
