/*
 * Runs the solo-mode "save me" countdown. UI elements are found by name in a dictionary collected
 * in Awake, the current score is shown, and a fill bar drains over five seconds of real time. When
 * the bar empties or continue is pressed, the give-up score is logged, the result view is
 * requested once and the window closes. The watch-ad button and the slider start a rewarded video
 * only, and AdCallBack grants a life and closes the window on success or otherwise lets the
 * countdown finish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorneTra;
using PRIROLIOCore;
using System.Collections.Generic;
using DG.Tweening;

public class ClassicTimeOutView : MonoBehaviour
{
    const float TOTAL_TIME = 5;

    float leftTime;

    /// <summary>
    /// Child objects keyed by name; Awake must fill this before InitView reads from it in Start.
    /// </summary>
    System.Collections.Generic.Dictionary<string, GameObject> allObjects;

    Image _ImgSlider;

    float updateTime;

    bool isScoreViewShow;

    bool isWatchingLifeVideo = false;

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        InitData();

        Singleton<EventLogger>.Instance.LogEvent(EventLogConst.SAVE_ME, GameEventType.SOLO, EventLogConst.DISPLAY);
    }

    void Start()
    {
        Logger.I("ClassicTimeOutView show", "Logger");

        InitView();
    }

    void InitData()
    {
        updateTime = Time.unscaledTime;
        isScoreViewShow = false;
        leftTime = TOTAL_TIME;
    }

    private void InitView()
    {
        // The dictionary indexer throws KeyNotFoundException if a named child is missing, so the
        // prefab must contain every name looked up here.
        GameObject BtnContinue = allObjects[UIConstant.BtnContinue];
        UIEventListener.Get(BtnContinue).onClick = ClickContinue;

        GameObject BtnWatchAds = allObjects[UIConstant.BtnWatchAds];
        UIEventListener.Get(BtnWatchAds).onClick = ClickWatchAds;

        // Tapping the time slider also starts the ad flow.
        UIEventListener.Get(allObjects[UIConstant.TimeSlider]).onClick = ClickWatchAds;

        _ImgSlider = allObjects["ImgSilder"].GetComponent<Image>();
        Text txtScore = allObjects["TxtScore"].GetComponent<Text>();
        txtScore.text = Singleton<ScoreController>.Instance.CurrentScore.ToString();
    }

    void ClickContinue(GameObject go)
    {
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);
        // Logs the score divided by ten at the moment of giving up.
        Singleton<EventLogger>.Instance.LogEvent(EventLogConst.SCORE_WHEN_GIVEUP, GameEventType.SOLO
            , (MonoSingleton<GameController>.Instance.playerGoalSetting.currentScore / 10).ToString());

        // Ensures ShowResultView is sent at most once, even if continue is reached twice.
        if (!isScoreViewShow)
        {
            isScoreViewShow = !isScoreViewShow;
            PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.ShowResultView);
        }
        WindowUtil.CloseWindow(this.gameObject);
    }

    void ClickWatchAds(GameObject go)
    {
        Singleton<EventLogger>.Instance.LogEvent(EventLogConst.SAVE_ME, GameEventType.SOLO, "ClickWatch");

        // There is no interstitial fallback here; if the rewarded video cannot be shown, only the
        // not-ready failure is reported and the countdown keeps running.
        bool adLoad = MonoSingleton<MopubMediation>.Instance.IsCanShow();

        if (adLoad)
        {
            MonoSingleton<MopubMediation>.Instance.
                ShowRewardVideo(VideoAdConst.AdNameSoloTimeoutView,AdCallBack);
            // Holds off the automatic continue while the video is showing.
            isWatchingLifeVideo = true;
        }
        else
        {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
        }
       
    }

    void AdCallBack(AdResult adResult, string name)
    {
        try
        {
            switch (adResult)
            {
                // On success the life is granted and play resumed before the window is closed.
                case AdResult.AD_VIDEO_SUCCESS:
                    Singleton<EventLogger>.Instance.LogEvent(EventLogConst.WATCH_VIDEO, EventLogConst.ACTION
                            , string.Format("{0}-{1}", EventLogConst.TIME_OUT, name));
                    PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.AddLifeSuccess);
                    ResumeState(true);
                    WindowUtil.CloseWindow(this.gameObject);
                    break;

                case AdResult.AD_VIDEO_FAILED:
                    isWatchingLifeVideo = false;
                    ResumeState(false);
                    break;

                case AdResult.AD_VIDEO_CANCEL:
                    isWatchingLifeVideo = false;
                    ResumeState(false);
                    break;

                case AdResult.AD_Interstitial_SUCCESS:
                    Singleton<EventLogger>.Instance.LogEvent(EventLogConst.INTERSTITIAL_AD_SHOW, EventLogConst.ACTION
                        , string.Format("{0}-{1}", EventLogConst.TIME_OUT, name));
                    PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.AddLifeSuccess);
                    ResumeState(true);
                    WindowUtil.CloseWindow(this.gameObject);
                    break;

                // Results not listed above are handled like a failure.
                default:
                    ResumeState(false);
                    isWatchingLifeVideo = false;
                    break;
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the handlers are logged and not passed back to the ad caller.
            Logger.E("classic timeout:", ex, "Logger");
        }

    }


    /// <summary>
    /// Play is always set first; after a failed ad the game then moves to waiting for an ad.
    /// </summary>
    void ResumeState(bool isAdSuccess)
    {
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
        if (!isAdSuccess)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToWaitForAd();
        }
    }

    void FixedUpdate()
    {
        UpdateTimeSlider();
    }

    void OnDestroy()
    {
        // The ball opens this dialog once until it closes.
        Ball.isSaveMeDialogShow = false;
    }

    void UpdateTimeSlider()
    {
        // fillAmount is clamped at 0, so a negative leftTime shows as 0 and triggers continue on
        // the next fixed step.
        if (_ImgSlider.fillAmount == 0 && !isWatchingLifeVideo)
        {
            ClickContinue(null);
            return;
        }
        // Real time is read, as the game is slowed down while this dialog is open; the bar advances
        // in fixed steps, and five seconds gives a fill of 0.5 after 2.5 s.
        leftTime = leftTime - (Time.unscaledTime - updateTime);
        updateTime = Time.unscaledTime;
        _ImgSlider.fillAmount = leftTime / TOTAL_TIME;
    }
}
