/*
 * Pause dialog: Start finds the resume and home buttons by name and binds their clicks, and the
 * escape notification is handled only while the view is enabled. Resuming closes the window and
 * returns the game to the play state; the home button restarts the menu scene.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIROLIOCore;
using DorneTra;

public class PauseView : MonoBehaviour
{
    Dictionary<string, GameObject> allObjects;

    private GameObject _ResumeButton;
    private GameObject _RestartButton;

    private void Start()
    {
        InitView();
    }

    void OnEnable()
    {
        NotificationController.Instance.AddNotificationListener(NotificationConst.ESCAPE, Escape);
    }

    void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(NotificationConst.ESCAPE, Escape);
    }

    void InitView()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

        _ResumeButton = allObjects["ButtonResume"];
        // The ButtonHome child is bound to OnRestart below.
        _RestartButton = allObjects["ButtonHome"];

        UIEventListener.Get(_ResumeButton).onClick = OnResumeGame;
        UIEventListener.Get(_RestartButton).onClick = OnRestart;
    }

    void OnResumeGame(GameObject go)
    {
        SoundController.Instance.PlayButtonPress();
        DorneTra.WindowUtil.CloseWindow(gameObject);
        GameController.Instance.ChangeStateToPlay();

    }

    private void Escape(Notification notific)
    {
        // The window closes only when it is the last child of the sender's transform, so escape
        // dismisses just the topmost window.
        if (notific.sender.gameObject.transform.childCount>= 1)
        {
            if (notific.sender.gameObject.transform.GetChild(notific.sender.gameObject.transform.childCount - 1).name == gameObject.name)
            {
                DorneTra.WindowUtil.CloseWindow(gameObject);
                GameController.Instance.ChangeStateToPlay();
            }
        }  
    }

    void OnRestart(GameObject go)
    {
        SoundController.Instance.PlayButtonPress();
        PRIROLIOSceneManager.RestartMenuScene();
    }


}
