/*
 * Runs a "save me" countdown after a challenge timeout. A fill bar drains over five seconds, and
 * when it empties or continue is pressed, the result view is requested and the window closes. The
 * watch-ad and countdown buttons try a rewarded video first, then an interstitial, and both report
 * back through AdCallBack. A successful ad closes the window, sends AddLifeSuccess and resumes
 * play, while a failed or cancelled ad clears the watching flag so the empty bar can
 * auto-continue.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using PRIROLIOCore;
using DorneTra;


public class AdvTimeoutView : MonoBehaviour
{
    [SerializeField]
    Image _ImgSlider;
    [SerializeField]
    GameObject _ContinueBtn;
    [SerializeField]
    GameObject _WatchAdBtn;
    [SerializeField]
    GameObject _CountDownBtn;

    /// <summary>
    /// Countdown length in seconds, and also the divisor that turns leftTime into a 0..1 fill.
    /// </summary>
    const float TOTAL_TIME = 5;
    float leftTime;

    /// <summary>
    /// Time.time at the last slider update; each step subtracts the time elapsed since then from
    /// leftTime.
    /// </summary>
    float updateTime;

    /// <summary>
    /// Set on the first continue so this instance sends ShowResultView at most once.
    /// </summary>
    bool isScoreViewShow;
    /// <summary>
    /// While true, the empty bar does not auto-continue, though the countdown itself keeps running.
    /// </summary>
    bool isWatchingLifeVideo = false;

    void Awake()
    {
        InitData();
        Singleton<EventLogger>.Instance.LogEvent(EventLogConst.SAVE_ME, "challenge", EventLogConst.DISPLAY);
    }

    void Start()
    {
        InitView();
    }

    void InitData()
    {
        updateTime = Time.time;
        isScoreViewShow = false;
        leftTime = TOTAL_TIME;
    }

    private void InitView()
    {
        // The countdown button and the watch-ad button lead to the same ad flow.
        UIEventListener.Get(_ContinueBtn).onClick = ClickContinue;
        UIEventListener.Get(_WatchAdBtn).onClick = ClickWatchAds;
        UIEventListener.Get(_CountDownBtn).onClick = ClickWatchAds;
    }

    void ClickContinue(GameObject go)
    {
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);

        if (!isScoreViewShow)
        {
            isScoreViewShow = !isScoreViewShow;
            PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.ShowResultView);
        }
        WindowUtil.CloseWindow(gameObject);
    }

    void ClickWatchAds(GameObject go)
    {
        Singleton<EventLogger>.Instance.LogEvent(EventLogConst.SAVE_ME, "challenge", "ClickWatch");

        // The game is paused only for the rewarded video; the interstitial branch records that the
        // rewarded ad was not ready and shows an interstitial instead.
        if (MonoSingleton<MopubMediation>.Instance.IsCanShow())
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPause();
            MonoSingleton<MopubMediation>.Instance.ShowRewardVideo(VideoAdConst.AdNameSoloTimeoutView, AdCallBack);
            isWatchingLifeVideo = true;
        }
        else if (Singleton<InterstitialAdsManager>.Instance.IsCanShow())
        {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
            InterstitialAdsManager.Instance.ShowAd(VideoAdConst.AdNameSoloTimeoutView, AdCallBack);
            isWatchingLifeVideo = true;
        }
        else
        {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
        }
    }

    /// <summary>
    /// Any exception thrown while handling the result is logged here and not passed back to the ad
    /// caller.
    /// </summary>
    void AdCallBack(AdResult adResult, string name)
    {
        try
        {
            switch (adResult)
            {
                case AdResult.AD_VIDEO_SUCCESS:
                    Singleton<EventLogger>.Instance.LogEvent(EventLogConst.WATCH_VIDEO, EventLogConst.ACTION, EventLogConst.TIME_OUT + EventLogConst.DASH + name);
                    WindowUtil.CloseWindow(gameObject);
                    PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.AddLifeSuccess);
                    ResumeState(true);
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
                    Singleton<EventLogger>.Instance.LogEvent(EventLogConst.INTERSTITIAL_AD_SHOW, EventLogConst.ACTION, EventLogConst.TIME_OUT + EventLogConst.DASH + name);
                    WindowUtil.CloseWindow(gameObject);
                    PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification((int)MsgType.AddLifeSuccess);
                    ResumeState(true);
                    break;
                // Results not listed above are treated like a failure.
                default:
                    isWatchingLifeVideo = false;
                    ResumeState(false);
                    break;
            }
        }
        catch (Exception ex)
        {
            Logger.E("AdvTImeoutAd Error", ex, "Logger");
        }
    }

    /// <summary>
    /// Play is always entered first; on failure the game then moves on to waiting for an ad.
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

    void UpdateTimeSlider()
    {
        // Image.fillAmount is clamped to 0..1, so once leftTime goes negative the next step sees
        // exactly 0 and continues; null is passed because no button was clicked.
        if (_ImgSlider.fillAmount == 0 && !isWatchingLifeVideo)
        {
            ClickContinue(null);
            return;
        }
        leftTime = leftTime - (Time.time - updateTime);
        updateTime = Time.time;

        // For example, 2 s after opening leftTime is 3, so the fill is 3/5 = 0.6.
        _ImgSlider.fillAmount = leftTime / TOTAL_TIME;
    }

}
