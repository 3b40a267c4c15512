/*
 * Base for end-of-round score screens that run a queue of steps one at a time. Awake collects the
 * child objects and switches the game to its game-over state; Start resets time scale, lets the
 * subclass build its view and log, then queues subclass steps around the shared ones: ad, network
 * check, new-skin check, free ball, and a second new-skin check. Each step must call
 * PerformNextAction itself, directly or from an ad callback or a dialog's onDismiss, or the queue
 * stops at that step.
 */
using System.Collections.Generic;
using RenveVel;
using UnityEngine;
using UnityEngine.Events;
using DorneTra;

public abstract class BaseScoreView : MonoBehaviour
{
    protected Dictionary<string, GameObject> AllObjects;

    private List<UnityAction> actions;

    private int newSkinCount;

    private void Awake()
    {
        AllObjects = GameUIUtils.CollectAllGameObjects(gameObject);
        GameController.Instance.ChangeStateToGameOver();
    }

    private void Start()
    {
        // Resets time to normal speed before any queued window appears.
        Time.timeScale = 1.0f;
        actions = new List<UnityAction>();
        InitView();
        LogEvent();

        BeforeCommonAction();
        AddAction(ShowAd);
        AddAction(CheckNetworkConnection);
        AddAction(CheckNewSkin);
        AddAction(CheckFreeBall);
        AddAction(CheckNewSkin);
        AfterCommonAction();

        // Only the first step runs here; every later step starts when the previous one finishes.
        PerformNextAction();
    }

    protected virtual void LogEvent()
    {
        // log error cause from network
        EventLogger.Instance.LogEvent("internet_when_result", "result", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
    }

    protected abstract void BeforeCommonAction();
    protected abstract void AfterCommonAction();
    protected abstract void InitView();

    protected void PerformNextAction()
    {
        // An empty queue ends the chain, so calling this with nothing left does nothing.
        if (actions.Count > 0)
        {
            var action = actions[0];
            // Removed before running, so a step that adds to the front during its call, as
            // CheckNewSkin does, places its items ahead of the rest of the queue.
            actions.RemoveAt(0);

            action();
        }
    }

    // important: add back to front, and insert at last
    protected void AddAction(UnityAction action, bool atFront = false)
    {
        // Null actions are dropped without error.
        if (action != null)
        {
            if (atFront)
            {
                actions.Insert(0, action);
            }
            else
            {
                actions.Add(action);
            }

        }

    }

    #region Actions

    private void ShowAd()
    {
        SoundController.Instance.Stop();
        CoinManager.Instance.PlayRewardItem(VideoAdConst.AD_Location_SCORE, new OnRewardItemPlayed(AdResultCallBack));
    }

    /// <summary>
    /// Logs by result kind, with AdCallbackLocation before the name, e.g. "solo_end-" plus the name
    /// on this base; any other result logs nothing, and every result moves the queue on.
    /// </summary>
    private void AdResultCallBack(AdResult adResult, string name)
    {
        if (adResult == AdResult.AD_VIDEO_SUCCESS)
        {
            EventLogger.Instance.LogEvent("watch_video", "action", AdCallbackLocation + name);
        }
        else if (adResult == AdResult.AD_Interstitial_SUCCESS)
        {
            EventLogger.Instance.LogEvent("interstitial_ad_show", "action", AdCallbackLocation + name);
        }
        else if (adResult == AdResult.AD_NATIVE_SUCCESS)
        {
            EventLogger.Instance.LogEvent("native_ad_show", "action", AdCallbackLocation + name);
        }
        PerformNextAction();
    }

    protected virtual string AdCallbackLocation
    {
        get { return "solo_end-"; }
    }

    private void CheckNetworkConnection()
    {
        Logger.I("CheckNetworkConnection", "Logger");
        bool showInternetRequest = CommonDataManager.Instance.ReconnectEnable;

        bool showReconnect = Application.internetReachability == NetworkReachability.NotReachable;

        // The reconnect popup appears only when enabled in common data and the device reports no
        // reachability; otherwise the chain moves on at once.
        if (showInternetRequest && showReconnect)
        {
            GameObject window = WindowUtil.ShowPopUpWindow("ReconnectView", -1, true);
            BaseDialog dialog = window.GetComponent<BaseDialog>();
            if (dialog)
            {
                // The queue resumes when the popup is dismissed; without a BaseDialog it does not
                // resume from here.
                dialog.onDismiss += PerformNextAction;
            }
            EventLogger.Instance.LogEvent("show_internet_request", "action", "show");
        }
        else
        {
            PerformNextAction();
        }
    }

    private void CheckFreeBall()
    {
        GameObject freeBallView = FreeBallManager.Instance.TryShowFreeBallView();
        if (freeBallView && freeBallView.GetComponent<BaseDialog>())
        {
            freeBallView.GetComponent<BaseDialog>().onDismiss += PerformNextAction;
        }
        else
        {
            PerformNextAction();
        }
    }

    private void CheckNewSkin()
    {
        // Example: with two new skins, two ShowBallSkinEquip steps go to the front and run before
        // CheckFreeBall; the second CheckNewSkin picks up skins added to the list after the first
        // check.
        newSkinCount = BallSkinManager.Instance.NewUnlockedSkins.Count;
        for (int i = 0; i < newSkinCount; i++)
        {
            AddAction(ShowBallSkinEquip, true);
        }

        PerformNextAction();
    }

    private void ShowBallSkinEquip()
    {
        GameObject window;
        if (CommonDataManager.Instance.IsGoodUser)
        {
            window = WindowUtil.ShowPopUpWindow("SkinUnlockView", -1, false);
        }
        else {
            window = WindowUtil.ShowPopUpWindow("SkinUnlockView_2", -1, false);
        }
        SkinUnlockView skinView = window.GetComponent<SkinUnlockView>();
        if (skinView)
        {
            // Shows the first skin in the list and removes it, so successive ShowBallSkinEquip
            // steps walk the list in order.
            skinView.Show(BallSkinManager.Instance.NewUnlockedSkins[0], false);
            BallSkinManager.Instance.NewUnlockedSkins.RemoveAt(0);
        }

        BaseDialog dialog = window.GetComponent<BaseDialog>();
        if (dialog)
        {
            dialog.onDismiss += PerformNextAction;
        }
    }

    #endregion

}
