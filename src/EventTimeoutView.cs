/*
 * Runs a five-second countdown panel that offers to continue the current game by watching a video
 * ad. Awake maps child objects by name and logs the display event, Start wires the buttons and the
 * score text, and FixedUpdate drains the slider image. Giving up, by the button or by the slider
 * emptying while no ad plays, logs the score, sends the score-view notification once and closes
 * the panel. Ad results return through AdCallBack, which on success sends REVIVE and closes the
 * panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIROLIOCore;
using DorneTra;
using UnityEngine.UI;

public class EventTimeoutView : MonoBehaviour
{
    
    private const float TOTAL_TIME = 5f;//倒计时时间 单位秒
    private float leftTime;
    private Dictionary<string, GameObject> allObjects;
    private Image _ImgSlider;
    private float updateTime;
    /// <summary>
    /// Guards the score-view notification, because ClickContinue can be reached both from the
    /// button and from the timer.
    /// </summary>
    private bool isScoreViewShow = false;//防止重复显示成绩面板
    /// <summary>
    /// While true, an empty slider does not trigger giving up; failed, cancelled and other ad
    /// results clear it.
    /// </summary>
    bool isWatchingLifeVideo = false;

    #region Prepare

    private void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(this.gameObject);
        InitData();
        //上报
        EventLogger.Instance.LogEvent("save_me", Objs: new object[]
            {
                "event",
                "display"
            });
    }

    private void Start()
    {
        InitView();
    }

    private void InitData()
    {
        // Baseline for the first slider update, which subtracts the time elapsed since this
        // moment.
        updateTime = Time.time;
        isScoreViewShow = false;

        leftTime = TOTAL_TIME;
    }

    private void InitView()
    {
        // These lookups need children with exactly these names; a missing one throws from the
        // dictionary.
        GameObject btnContinue = allObjects["BtnContinue"];
        UIEventListener.Get(btnContinue).onClick = ClickContinue;

        GameObject btnWatchAds = allObjects["BtnWatchAds"];
        UIEventListener.Get(btnWatchAds).onClick = ClickWatchAds;

        // Tapping the slider area also starts the ad.
        UIEventListener.Get(allObjects["TimeSlider"]).onClick = ClickWatchAds;
        _ImgSlider = allObjects["ImgSilder"].GetComponent<Image>();

        Text txtScore = allObjects["TxtScore"].GetComponent<Text>();
        txtScore.text = ScoreController.Instance.CurrentScore.ToString();
    }

    #endregion

    //点击取消
    private void ClickContinue(GameObject go)
    {
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);

        //打点 统计在EventTimeoutView前结束游戏时的分数
        EventLogger.Instance.LogEvent("score_when_giveup",
            Objs: new object[]{
            "event", 
        (PRIROLIOCore.MonoSingleton<GameController>.Instance.playerGoalSetting.currentScore / 10).ToString()});
        if (!isScoreViewShow)
        {
            isScoreViewShow = !isScoreViewShow;
            Singleton<NotificationController>.Instance.SendNotification(NotificationConst.ENTER_SCORE_VIEW_NOTIFIC);//显示分数面板
        }//防止重复打开

        WindowUtil.CloseWindow(this.gameObject);
    }

    //点击看广告
    private void ClickWatchAds(GameObject go)
    {
        EventLogger.Instance.LogEvent("save_me", Objs: new object[]
            {
                "event",
                "ClickWatch"
            });
        //是否有广告
        bool isHasVideo = MopubMediation.Instance.IsCanShow();

        // With no video ready, only the failure is reported; the panel stays open and the timer
        // keeps running.
        if (isHasVideo == true)
        {
            MopubMediation.Instance.ShowRewardVideo("EventTimeoutView", AdCallBack);
            isWatchingLifeVideo = true;
        }
        else
        {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
        } 
    }

    private void AdCallBack(AdResult adResult, string name)
    {
        try
        {
            // The timer keeps running during the ad, and Image clamps fillAmount at 0. So after a
            // 30-second ad fails, the slider is already empty and the next FixedUpdate gives up.
            switch (adResult)
            {
                case AdResult.AD_VIDEO_SUCCESS:
                    {
                        EventLogger.Instance.LogEvent("watch_video",
                            "action",
                            "time_out-"+name);
                        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.REVIVE);
                        ResumeState(true);
                        WindowUtil.CloseWindow(this.gameObject);
                    }
                    break;
                case AdResult.AD_VIDEO_FAILED:
                    {
                        isWatchingLifeVideo = false;
                        ResumeState(false);
                    }
                    break;
                case AdResult.AD_VIDEO_CANCEL:
                    {
                        isWatchingLifeVideo = false;
                        ResumeState(false);
                    }
                    break;
                case AdResult.AD_Interstitial_SUCCESS:
                    {
                        EventLogger.Instance.LogEvent("interstitial_ad_show",
            "action",
            "time_out-" + name);
                        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.REVIVE);
                        ResumeState(true);
                        WindowUtil.CloseWindow(this.gameObject);
                    }
                    break;
                default:
                    {
                        ResumeState(false);
                        isWatchingLifeVideo = false;
                    }
                    break;
            }
        }
        catch (Exception)
        {
        }
    }

    //当取消广告，广告播放失败的时候，将游戏重置显示
    private void ResumeState(bool isAdSuccess)
    {
        // The game goes to play first; after a failed or cancelled ad it then moves on to waiting
        // for an ad.
        GameController.Instance.ChangeStateToPlay();
        if (isAdSuccess == false)
        {
            GameController.Instance.ChangeStateToWaitForAd();
        }
    }

    private void FixedUpdate()
    {
        UpdateTimeSlider();
    }

    private void UpdateTimeSlider()
    {
        if (_ImgSlider.fillAmount == 0f && (!isWatchingLifeVideo))
        {
            ClickContinue(null);
            return;
        }

        // Time.time is scaled time, so the countdown halts at timeScale 0; 2.5 seconds in, the
        // fill is 2.5 / 5 = 0.5.
        leftTime -= (Time.time - updateTime);
        updateTime = Time.time;
        _ImgSlider.fillAmount = leftTime / TOTAL_TIME;
    }
}
