/*
 * Runs one round of the classic single-player mode. Awake collects the child widgets by name,
 * builds ClassicUIHelper over them, resets goal and retry data, sets up the shoot view and
 * subscribes to goal, time-up, continue and unlock notifications; OnDestroy unsubscribes. Each
 * goal refreshes the HUD, checks skin unlocks, advances the ball counters and restarts the timer
 * with a length that shrinks as more balls are scored. Update drains the timer only while playing
 * and after the first goal. A continue after a timeout winds the counter back for a longer refill.
 */
using BSKCore;
using RenveVel;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class ClassicView : MonoBehaviour
{
    public GoalSetting playerGoalSetting;
    public IntVariable retryTimes;
    public IntVariable retryVideoPlayTimes;


    
    private const float ANIM_FLASH_TIME = 1.6f;

    private ClassicUIHelper classicUIHelper;
    private ClassicDataHelper classicDataHelper;

    private float startTime;
    private bool isSecondTime = false;
    private bool isCountingTime = false;


    private DG.Tweening.Tweener normalcolorTween;
    private DG.Tweening.Tweener specialcolorTween;

    /// <summary>
    /// Maps a ball count, as a string, to the timer length computed for it. Each count below 61 is
    /// recorded the first time the getter sees it, and ResetCountableBallCount searches these
    /// entries.
    /// </summary>
    private Dictionary<string, float> countDic = new Dictionary<string, float>();
    private int ballCount;//计分用
    private short countableBallCount;//可数球数;
    private int currentTime;
    /// <summary>
    /// Duration of the current timer in seconds, the bar length divided by timerSpeed.
    /// </summary>
    private float countTime;

    private Dictionary<string, GameObject> allObjects;
    private GameObject _ShootView;

    private Image bgImage;
    private Text timeCountDown;

    /// <summary>
    /// Bar units drained per second: a length of 300 lasts 10 s.
    /// </summary>
    private int timerSpeed = 30;
    private bool showBreakSplash = false;
    private float timeSliderValue = 270f;
    /// <summary>
    /// Timer length in bar units as a function of countableBallCount, recording each new value in
    /// countDic. Count 1 gives 290 (about 9.7 s) and 15 gives 150. Count 16 switches to the log
    /// curve at 330 - 68 ln 16, about 141.5. From 67 on it stays at about 45.1.
    /// </summary>
    public float TimeSliderValue
    {
        get
        {
            float sliderValue = 0f;

            if (countableBallCount < 16)//只有到第17个球才有变化
            {
                sliderValue = 300 - (10) * countableBallCount;
            }
            else if (countableBallCount <67)//最多67
            {
                sliderValue = 330f - 68f * Mathf.Log(countableBallCount);
            }
            else
            {
                sliderValue = 330f - 68f * Mathf.Log(66f);
            }

            if(countableBallCount < 61 && !countDic.ContainsKey(countableBallCount.ToString()))
            {
                countDic.Add(countableBallCount.ToString(), sliderValue);
            }

            return sliderValue;
        }
    }
    /// <summary>
    /// Finds the first recorded count whose length is below twice the current length, then sets the
    /// count one lower, to at least 1. At count 20 the length is about 126.3, giving a threshold of
    /// 252.6. Count 5 (250) is the first below it, so the count becomes 4 and the length 260. If no
    /// entry qualifies, the count drops to 1.
    /// </summary>
    private void ResetCountableBallCount()
    {
        int resetIndex = 0;
        float currentSliderValue = TimeSliderValue;
        for(int i = 1;i<countableBallCount;i++)
        {
            if(countDic[i.ToString()] < 2 * currentSliderValue)
            {
                resetIndex = i;
                break;
            }
        }

        countableBallCount = (short)System.Math.Max(1, resetIndex - 1);
    }
    void Awake()
    {
        // The widget map must exist before InitData, because the helper's constructor reads it.
        allObjects = DorneTra.GameUIUtils.CollectAllGameObjects(this.gameObject);
        InitData();
        InitView(); 
        RegisterListener();

        NotificationController.Instance.AddNotificationListener((uint)MessageType.SaveMeDialogForDestory, OnSaveMeDialogDestroy);
    }
    void Start()
    {
        ResetTime();
    }

    public void InitData()
    {

        classicUIHelper = new ClassicUIHelper(allObjects);
        classicUIHelper.playerGoalSetting = playerGoalSetting;
        classicDataHelper = new ClassicDataHelper();

        // Counters start at 1, the same value OnDestroy resets them to.
        countableBallCount = 1;
        ballCount = 1;
        playerGoalSetting.ReSetData();
        retryTimes.Value = 0;
        retryVideoPlayTimes.Value = 0;

    }
    void Update()
    {


        // The countdown runs only after the first goal sets isCountingTime, and only while
        // playing.
        if (GameController.Instance.IsPlaying && isCountingTime)
        {
            UpdateTime();
        }
    }
    private void OnSaveMeDialogDestroy(Notification notification)
    {
        GameObject.Destroy(this.gameObject);
    }

    private void OnDestroy()
    {
        ballCount = 1;
        countableBallCount = 1;
        RemoveEventListener();
        StopCoroutine(NotifyUnlock());
        NotificationController.Instance.RemoveEventListener((uint)MessageType.SaveMeDialogForDestory, OnSaveMeDialogDestroy);
    }
    private void InitView()
    {

        timeCountDown = allObjects["TimeCountDown"].GetComponent<Text>();
        GameObject buttonPauseObj = allObjects["ButtonPause"];

        UIEventListener.Get(buttonPauseObj).onClick = OnClickPause;
        bgImage = allObjects["StaticBg"].GetComponent<Image>();
        bgImage.color = GameController.Instance.EnvironmentConfig.BgNormalColor;
        InitShootView();
  
    }
    private void InitShootView()
    {
        // Reuses an existing ShootView found by name, or creates one and names it so later lookups
        // find it. A new shoot controller is added and wired to this view's plus texts before its
        // InitView runs.
        _ShootView = GameObject.Find("ShootView");
        if (_ShootView == null)
        {
            _ShootView = DorneTra.WindowUtil.ShowThreeDWindow("ShootView");
            _ShootView.name = "ShootView";
        }

        Controller.SingleShootController shootController = _ShootView.AddComponent<Controller.SingleShootController>();
        shootController.ScorePlusTxt = allObjects["TextPlusScore"].GetComponent<Text>();
        shootController.BallPlusTxt = allObjects["TextPlusBall"].GetComponent<Text>();
        shootController.PlusTxt = allObjects["TextPlus"];

        shootController.InitView();
    }
    private void OnClickPause(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        DorneTra.WindowUtil.ShowPopUpWindow("PauseView");
        // Each object gets at most one SelfDestroy before the game pauses.
        if (!this.gameObject.HasComponent<SelfDestroy>())
        {
            this.gameObject.AddComponent<SelfDestroy>();
        }
        if (!_ShootView.HasComponent<SelfDestroy>())
        {
            _ShootView.AddComponent<SelfDestroy>();
        }
        TogglePause();
    }
    public void TogglePause()
    {
        if (GameController.Instance.IsPlaying)
        {
            GameController.Instance.ChangeStateToPause();  

        }
    }
    private void RegisterListener()
    {
        NotificationController.Instance.AddNotificationListener((uint)MessageType.ClassicSingleP_Goal, OnGoal);
        NotificationController.Instance.AddNotificationListener((uint)MessageType.GameTimeUp, TimeOut);
        NotificationController.Instance.AddNotificationListener((uint)MessageType.ContinueToPlay,ContinueToPlay);
        NotificationController.Instance.AddNotificationListener((uint)MessageType.UnlockNewABall,OnUnlock);

    }
    private void RemoveEventListener()
    {
        NotificationController.Instance.RemoveEventListener((uint)MessageType.ClassicSingleP_Goal, OnGoal);
        NotificationController.Instance.RemoveEventListener((uint)MessageType.GameTimeUp, TimeOut);
        NotificationController.Instance.RemoveEventListener((uint)MessageType.ContinueToPlay, ContinueToPlay);
        NotificationController.Instance.RemoveEventListener((uint)MessageType.UnlockNewABall,OnUnlock);

    }

    /// <summary>
    /// Stops the countdown, pauses, winds the ball count back and animates the refill; OnTimeFilled
    /// resumes play. isCountingTime stays false, so the clock does not run again until the next
    /// goal.
    /// </summary>
    private void ContinueToPlay(Notification notification)
    {
        isCountingTime = false;
        GameController.Instance.ChangeStateToPause();
        ResetCountableBallCount();
        RefillTime();
        RefreshSoAds();
        NotificationController.Instance.SendNotification((uint)MessageType.PlayerWatchedAOfferVideo);
    }
    private void OnTimeFilled(object sender, System.EventArgs args)
    {
        Singleton<SoundController>.Instance.StopEnvironmentAudio();
        GameController.Instance.ChangeStateToPlay();
        Logger.I("OnTimeFilled " + GameController.Instance.IsPlaying, "Logger");
    }
    /// <summary>
    /// 进球
    /// </summary>
    private void OnGoal(Notification notific)
    {
        if(!isCountingTime)
        {
            isCountingTime = true;
        }

        // RefreshScore runs before RefreshScoreProcess updates the break flag. The score text
        // therefore switches to purple markup from the goal after the one that reaches the best.
        classicUIHelper.RefreshScore();

        UserDataManager.Instance.AddGoalsNum();

        classicDataHelper.CheckBestScore();
        classicUIHelper.RefreshScoreProcess();
        

        // Runs after the flag update, so the break flash can fire on the goal that reaches the
        // best.
        BackgroundColorSplash(playerGoalSetting);
        ballCount++;
        // Counters advance before ResetTime, so each goal's new timer already uses the higher
        // count and is shorter.
        countableBallCount++;

        //每次进球后检查达成的图鉴成就
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.Score,true);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.ComboInOneGame, true);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum, true);
        ResetTime();
    }
    private void OnUnlock(Notification notific)
    {
        // The first notification parameter is expected to be the unlocked skin model.
        BallSkinModel skinModel = notific.param[0] as BallSkinModel;
        unlockQueue.Enqueue(skinModel);
        if (!unLockShown)
        {
            StartCoroutine(NotifyUnlock());
        }
    }
    private bool unLockShown = false;
    private Queue<BallSkinModel> unlockQueue = new Queue<BallSkinModel>(1);
    /// <summary>
    /// Shows queued unlocks one at a time, 1.5 s apart to match the banner's full animation, so one
    /// banner ends before the next restarts the sequence. unLockShown stays true during the loop,
    /// so OnUnlock starts no second coroutine.
    /// </summary>
    private IEnumerator NotifyUnlock()
    {
        while (unlockQueue.Count > 0)
        {
            unLockShown = true;
            BallSkinModel unLockSkin = unlockQueue.Dequeue();
            classicUIHelper.DOUnlockBarTransition(unLockSkin.BallSprite);
            yield return new WaitForSeconds(1.5f);
        }
        unLockShown = false;
    }



    private void BackgroundColorSplash(GoalSetting goalSetting)
    {
        // The break flash fires once per view. After that, beyond-normal goals get the special
        // flash for bonus or ultimate effects and the normal flash otherwise; other goals get no
        // flash.
        if (ClassicUIHelper.isBestSelfScoreBreak && !showBreakSplash)
        {
            classicUIHelper.DoScoreBreakBgColorTransition();
            showBreakSplash = true;
        }
        else if (playerGoalSetting.isGoalBeyondNormal())
        {
            if (goalSetting.goalState.ballEffect == Controller.BallEffectState.Bonus||goalSetting.goalState.ballEffect  == Controller.BallEffectState.Utilmate)
            {
                classicUIHelper.DOSpecialBGColorTransition();
            }
            else
            {
                classicUIHelper.DONormalBGColorTransition();
            }

        }
    }
    private void TimeOut(Notification notific)
    {
        Singleton<SoundController>.Instance.StopEnvironmentAudio();
        // Opens the score popup and destroys this view and the shoot view before
        // GameOverAnimComplete is sent.
        ShowScoreView(false);
        NotificationController.Instance.SendNotification((uint)MessageType.GameOverAnimComplete);
    }
    private void ShowScoreView(bool hasRetryChance = true)
    {
        DorneTra.WindowUtil.ShowPopUpWindow("ClassicScoreView");
        Destroy(this.gameObject);
        Destroy(_ShootView);
    }
    private void ResetTime()
    {
        classicUIHelper.ResetTime(TimeSliderValue);
        // For example, 290 / 30 gives about 9.67 s.
        countTime = TimeSliderValue / (timerSpeed);
        // A start time of 0 tells UpdateTime to stamp the real start on its next run.
        startTime = 0;
        classicUIHelper.SetImgFillToNormal();//重新填充的时候改回来
    }
    private void RefillTime()
    {
        Singleton<SoundController>.Instance.PlayRefill();
        classicUIHelper.RefillTime(TimeSliderValue, OnTimeFilled);
        countTime = TimeSliderValue / (timerSpeed);
        startTime = 0;
        classicUIHelper.SetImgFillToNormal();//重新填充的时候改回来
    }
    private void UpdateTime()
    {
        // Shows the whole seconds computed on the previous frame.
        timeCountDown.text = Mathf.Abs(currentTime).ToString() + "s";
        // Drains timerSpeed bar units per second, so the bar empties in about countTime seconds,
        // on the same clock as passTime.
        classicUIHelper.ReduceTime(Time.deltaTime * (timerSpeed));


        if (startTime == 0)
        {
            startTime = Time.time;
        }
        float passTime = Time.time - startTime;

        // Past half the duration, the bar turns red and pulses every frame; isScale keeps the
        // pulses from overlapping.
        if (passTime > countTime * 0.5f)
        {
            //Shake
            classicUIHelper.DOTimeSliderShake();
            classicUIHelper.SetImgFillToRed();
        }
        if (passTime <= countTime)
        {
            // Remaining seconds, truncated toward zero.
            currentTime = (int)(countTime - Time.time + startTime);
        }

        // The round ends once less than one frame's time remains.
        if ((countTime - passTime) <= Time.deltaTime)
        {
            GameController.Instance.ChangeStateToComplete();
            NotificationController.Instance.SendNotification((uint)MessageType.ClassicSingleP_TimeOutEnd);
        }
    }
    private void RefreshSoAds()
    {
        // Looks up the NativeSoAds child and asks its controller to render ads.
        NativeSoAdsController controller = gameObject.transform.Find("NativeSoAds").GetComponent<NativeSoAdsController>();
        if (controller != null)
        {
            controller.RenderAdsWithPlacement();
        }
    }
}
