/*
 * Base for popup dialogs. Start binds the optional exit and confirm buttons. Exit plays the
 * content's Disappear animation, waits closeAnimationLength seconds of real time, raises
 * onDismiss, then closes the window. Confirm only plays a sound and logs, so subclasses add the
 * action and call CloseDialog themselves.
 */
using DorneTra;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class BaseDialog : MonoBehaviour
{
    [Header("BaseDialog")]
    [SerializeField]
    Button exitButton;
    [SerializeField]
    protected Button confirmButton;
    [SerializeField]
    Animator contentAnimator;
    Coroutine closeCoroutine;

    public event UnityEngine.Events.UnityAction onDismiss;

    [SerializeField]
    float closeAnimationLength = 0.3f;

    protected virtual void Start()
    {
        if (exitButton)
        {
            // Runtime listeners are cleared before adding the handler, so exactly one runtime
            // handler is bound.
            exitButton.onClick.RemoveAllListeners();
            exitButton.onClick.AddListener(OnClickExit);
        }

        if (confirmButton)
        {
            confirmButton.onClick.RemoveAllListeners();
            confirmButton.onClick.AddListener(OnClickConfirm);
        }

    }

    protected virtual void OnDestroy()
    {
        if (closeCoroutine != null)
        {
            // Stops a pending close so it cannot finish after the dialog is destroyed.
            StopCoroutine(closeCoroutine);
        }
    }

    protected virtual void OnClickExit()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        CloseDialog();
        Logger.I("Confirm Dialog " + gameObject.name, "Logger");
    }

    protected virtual void OnClickConfirm()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Logger.I("Confirm Dialog " + gameObject.name, "Logger");
    }

    protected void CloseDialog()
    {
        if (contentAnimator)
        {
            contentAnimator.SetBool("Disappear", true);
        }

        // A repeated close restarts the wait, so only the latest coroutine runs and onDismiss
        // fires once per completed close.
        if (closeCoroutine != null)
        {
            StopCoroutine(closeCoroutine);
        }
        closeCoroutine = StartCoroutine(Close());
    }

    IEnumerator Close()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // Real-time waiting lets the dialog close while timeScale is 0.
        yield return new WaitForSecondsRealtime(closeAnimationLength);
        if(onDismiss != null)
        {
            onDismiss();
        }
        WindowUtil.CloseWindow(gameObject);
    }
}
