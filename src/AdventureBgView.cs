/*
 * Runs the HUD and timers of an adventure level. Start reads AdventureManager's current level,
 * builds a running AdventureGameRecord, attaches an AdventureShootController to ShootView and
 * freezes scaled time. Each AddScore goal raises the ball counters, restarts the shorter per-shot
 * timer and rescores the record, ending the level on a win or a quick loss. Update advances either
 * the per-shot timer or, for LongTime, Star and Basketful levels, one level-wide countdown, and it
 * redraws the score every frame. A continue lowers the counter and halves the level limit before a
 * refill, and OnFailed opens the score popup.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Controller;
using DorneTra;
using RenveVel;
using BSKCore;

public class AdventureBgView : MonoBehaviour
{
    private const float ANIM_FLASH_TIME = 1.6f;

    /// <summary>
    /// 玩家目标设置
    /// </summary>
    public GoalSetting playerGoalSetting;

    //控件

    [SerializeField]
    private AdventureUIHelper uiHelper;

    //游戏物件

    private GameObject _ShootView;

    //数据

    private RenveVel.AdventureLevel adventureLevel;

    private RenveVel.AdventureGameRecord _TempRecord;

    /// <summary>
    /// Star counter; InitData sets it to 0, and on Star levels its Value is the score.
    /// </summary>
    [SerializeField]
    private IntVariable collectStarNum;

    private int ballCount;

    /// <summary>
    /// Skins unlocked during play wait here so NotifyUnlock shows them one at a time; the capacity
    /// of 1 is only a starting size and the queue grows as needed.
    /// </summary>
    private Queue<BallSkinModel> unlockQueue = new Queue<BallSkinModel>(1);
    /// <summary>
    /// True while NotifyUnlock runs, so OnUnlock only enqueues and never starts a second coroutine.
    /// </summary>
    private bool unLockShown;

    /// <summary>
    /// Goals that count toward the shot timer's length: it starts at 1, rises by one per goal, and
    /// ResetCountableBallCount lowers it on a continue.
    /// </summary>
    private short countableBallCount;
    private float timeSliderValue = 270;
    private bool isSecondTime = false;//是否是第二次生存

    /// <summary>
    /// Length of the shot timer bar, shrinking as goals add up. Below 13 it is linear: count 1
    /// gives 270 and count 12 gives 140.2. From 13 it is 301 minus 65 times the natural log, so 13
    /// gives about 134.3. From 51 on it stays at the count-50 value of about 46.7. Each read also
    /// caches the value in countDic for counts under 61.
    /// </summary>
    public float TimeSliderValue
    {
        get
        {
            float result = 0;

            if (countableBallCount < 13)
            {
                result = 281.8f - 11.8f * countableBallCount;
            }
            else if (countableBallCount < 51)
            {
                result = (301) - 65 * Mathf.Log(countableBallCount);
            }
            else
            {
                result = (301) - 65 * Mathf.Log(50);
            }

            if (countableBallCount < 61 && !countDic.ContainsKey(countableBallCount.ToString()))
                countDic.Add(countableBallCount.ToString(), result);
            return result;
        }
    }
    #region Counting Related
    public bool isCountingTime = false;
    public bool isLongTimer = false;

    /// <summary>
    /// Timer lengths keyed by the count as a string, filled by the TimeSliderValue getter and read
    /// by ResetCountableBallCount.
    /// </summary>
    private Dictionary<string, float> countDic = new Dictionary<string, float>();
    /// <summary>
    /// Slider units drained per second, so a timer lasts the slider value divided by this: 270
    /// gives 9 s.
    /// </summary>
    private int timerSpeed = 30;
    /// <summary>
    /// Time.time at which the shot timer began; 0 means not started yet, and UpdateTime records it
    /// on its next frame.
    /// </summary>
    private float startTime = 0;
    private float longStartTime = 0;
    private float currentTime = 0;
    private float countTime = 6.5f;
    /// <summary>
    /// Real time at which focus was lost while the clock ran; 0 means nothing is pending.
    /// </summary>
    private float intervalTime = 0;
    /// <summary>
    /// Whole seconds charged for time away; UpdateTime subtracts them until ResetTime clears them.
    /// </summary>
    private float deltaTime = 0;
    /// <summary>
    /// Level-wide limit in seconds, taken from TimeLimit and set to half of TimeLimit on a
    /// continue.
    /// </summary>
    private float timelimit;
    private bool endLock;
    /// <summary>
    /// Set once the score popup opens; it stops the low-time warning.
    /// </summary>
    private bool hasShowScore;
    #endregion

    #region Monobehavior Methods

    private void Awake()
    {
        // Runs before Start, so the counters and the goal and star data are reset before the first
        // TimeSliderValue read.
        InitData();
        RegisterListener();
        // The Background_Destroy notification destroys this view; OnDestroy removes the listener
        // again.
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.Background_Destroy, OnSaveMeDialogDestroy);
    }

    private void Start()
    {
        // CurrentLevel is set by AdventureDialog before the scene loads; ResetTime and
        // InitShootView below both need adventureLevel.
        adventureLevel = AdventureManager.Instance.CurrentLevel;
        timelimit = (float)adventureLevel.AdventureSetting.TimeLimit;

        // Running record for this attempt; OnGoal refreshes its points after each goal, and its
        // isWin and QuickLose flags decide whether the level ends.
        _TempRecord = new AdventureGameRecord
        {
            LevelIndex = adventureLevel.AdventureSetting.ID,
            TargetePoint = adventureLevel.AdventureSetting.TargetValue,
            PlayTime = DateTime.Now,
            Type = adventureLevel.AdventureSetting.Type
        };

        ResetTime();
        InitShootView();
        uiHelper.InitTargetValue("/" + adventureLevel.AdventureSetting.TargetValue);
        if (adventureLevel.AdventureSetting.Type == AdventureType.TapPlay)
        {
            // TapPlay replaces the target text with a value truncated to whole meters.
            uiHelper.InitTargetValue("/" + (int)adventureLevel.AdventureSetting.TargetValue + "m");
        }
        uiHelper.SetGuideText(adventureLevel.LevelDesc);
        // Scaled time stays still while timeScale is 0, so Time.time, Time.deltaTime and
        // WaitForSeconds do not advance.
        Time.timeScale = 0;
    }

    bool firstEnter = true;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && firstEnter)
        {
            firstEnter = false;
            uiHelper.Tap2Start();
        }
        // Timers run only while playing and counting: the first goal enables counting, or
        // ResetTime does on long-timer levels.
        if (MonoSingleton<GameController>.Instance.IsPlaying && isCountingTime)
        {
			if (!isLongTimer) 
			{
				UpdateTime ();
			} 
			else 
			{
                UpdateLongTime();
			}
        }
        UpdateScore();
    }

    private void OnDestroy()
    {
        RemoveEventListener();
        StopAllCoroutines();
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.Background_Destroy, OnSaveMeDialogDestroy);
    }

    private void OnSaveMeDialogDestroy(Notification notification)
    {
        Destroy(gameObject);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// On a continue, moves the counter to just below the first count whose cached timer was
    /// shorter than twice the current one, which gives a longer timer. At count 20 the current
    /// value is about 106.3, doubled to 212.6. Count 6, at 211.0, is the first below that, so the
    /// counter becomes 5 and the next timer is 222.8. If nothing matches, as at count 1, the result
    /// is clamped to 1.
    /// </summary>
    private void ResetCountableBallCount()
    {
        //倒退到自己的时间已经小于最初的两点
        int newestCountableBall = 0;
        float currentSliderValue = TimeSliderValue;
        for (int i = 1; i < countableBallCount; i++)
        {
            if (countDic[i.ToString()] < currentSliderValue * 2)
            {
                newestCountableBall = i;
                break;
            }
        }
        countableBallCount = (short)Math.Max(1, newestCountableBall - 1);
    }

    private void RegisterListener()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.AddScore, OnGoal);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.OnFailed, TimeOut);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.OnContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.UnlockSkin, OnUnlock);
    }

    private void RemoveEventListener()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.AddScore, OnGoal);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.OnFailed, TimeOut);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.OnContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.UnlockSkin, OnUnlock);
    }

    /// <summary>
    /// Starts a fresh shot timer: the bar resets to TimeSliderValue, countTime becomes its length
    /// in seconds, and startTime and the time-away charge are cleared. LongTime, Star and Basketful
    /// levels also switch to the level-wide countdown and start counting at once.
    /// </summary>
    private void ResetTime()
    {
        uiHelper.ResetTime(TimeSliderValue);
        uiHelper.SetImgFillToNormal();
        uiHelper.ScaleNormalEnd();
        countTime = TimeSliderValue / timerSpeed;
        startTime = 0;
        deltaTime = 0;
        if (adventureLevel.AdventureSetting.Type == AdventureType.LongTime || adventureLevel.AdventureSetting.Type == AdventureType.Star || adventureLevel.AdventureSetting.Type == AdventureType.Basketful)
        {
            uiHelper.ActiveTimeText();
            isLongTimer = true;
            isCountingTime = true;
        }
		SoundController.Instance.StopEnvironmentAudio ();
    }

    /// <summary>
    /// Like ResetTime but keeps deltaTime. It animates the bar up to timelimit on long-timer
    /// levels, or to TimeSliderValue otherwise, and passes OnTimeFilled as the callback.
    /// </summary>
    private void RefillTime()
    {
		SoundController.Instance.StopEnvironmentAudio ();
        uiHelper.SetImgFillToNormal();
        uiHelper.ScaleNormalEnd();
        countTime = TimeSliderValue / timerSpeed;
        startTime = 0;
        if (adventureLevel.AdventureSetting.Type == AdventureType.LongTime || adventureLevel.AdventureSetting.Type == AdventureType.Star || adventureLevel.AdventureSetting.Type == AdventureType.Basketful)
        {
            uiHelper.RefillTime(timelimit, OnTimeFilled);
        }
        else
        {
            uiHelper.RefillTime(TimeSliderValue, OnTimeFilled);
        }
        SoundController.Instance.PlayRefill();

    }
    private void ContinueToPlay(Notification notification)
    {
        // Counting stays off until OnGoal or ResetTime turns it on again.
        isCountingTime = false;
        MonoSingleton<GameController>.Instance.ChangeStateToPause();
        // Must run before RefillTime, which reads TimeSliderValue for the lowered count.
        ResetCountableBallCount();
        // For example, a TimeLimit of 60 gives 30.
        timelimit = (float)(adventureLevel.AdventureSetting.TimeLimit / 2.0);
        RefillTime();
    }

    private void OnTimeFilled(object sender, EventArgs args)
    {
		SoundController.Instance.StopEnvironmentAudio ();
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
        Logger.I("OnTimeFilled " + MonoSingleton<GameController>.Instance.IsPlaying
            , "Logger"
        );
        endLock = false;
        // Makes UpdateLongTime start the halved limit afresh.
        longStartTime = 0;
    }

    public void InitData()
    {
        // Count 1 makes the first timer 270 units, which is 9 s.
        countableBallCount = 1;
        ballCount = 1;
        collectStarNum.Value = 0;
        playerGoalSetting.ReSetData();
    }

    /// <summary>
    /// Reuses an active object named ShootView, or creates one and names it, then adds a new
    /// AdventureShootController each call. GameObject.Find returns null unless an active object has
    /// that exact name, so the three text lookups need those objects present. Star and Basketful
    /// levels hide the goal UI.
    /// </summary>
    private void InitShootView()
    {
        _ShootView = GameObject.Find("ShootView");
        if (_ShootView == null)
        {
            _ShootView = WindowUtil.ShowThreeDWindow("ShootView");
            _ShootView.name = "ShootView";
        }

        BaseShootController shootController = _ShootView.AddComponent<AdventureShootController>();
        if (shootController)
        {
            shootController.InitView();
            shootController.ScorePlusTxt = GameObject.Find("TextPlusScore").GetComponent<Text>();
            shootController.BallPlusTxt = GameObject.Find("TextPlusBall").GetComponent<Text>();
            shootController.PlusTxt = GameObject.Find("TextPlus");

            if (adventureLevel.AdventureSetting.Type == AdventureType.Star || adventureLevel.AdventureSetting.Type == AdventureType.Basketful)
            {
                shootController.ShouldShowGoalUI = false;
            }
            else
            {
                shootController.ShouldShowGoalUI = true;
            }
        }
    }

    private void OnUnlock(Notification notific)
    {
        // Expects a BallSkinModel as the first notification parameter.
        BallSkinModel model = notific.param[0] as BallSkinModel;
        unlockQueue.Enqueue(model);
        if (!unLockShown)
        {
            StartCoroutine(NotifyUnlock());
        }
    }

    /// <summary>
    /// Shows each queued skin for 1.5 s of scaled time and picks up skins queued meanwhile;
    /// unLockShown clears only when the queue is empty.
    /// </summary>
    private IEnumerator NotifyUnlock()
    {
        while (unlockQueue.Count > 0)
        {
            unLockShown = true;
            BallSkinModel unLockSkin = unlockQueue.Dequeue();
            uiHelper.DOUnlockBarTransition(unLockSkin.BallSprite);
            yield return new WaitForSeconds(1.5f);

        }
        unLockShown = false;
    }
    /// <summary>
    /// The first goal starts the clock on shot-timer levels. The counters rise before ResetTime so
    /// the new timer is the shorter one, and then the record is rescored. A win or a quick loss
    /// completes the game and sends OnFailed, which TimeOut handles here by opening the score
    /// popup.
    /// </summary>
    private void OnGoal(Notification notific)
    {
        if (!isCountingTime)
        {
            isCountingTime = true;
        }
        UserDataManager.Instance.AddGoalsNum();
        if (playerGoalSetting.isGoalBeyondNormal())
        {
            OnOverCleanShot(playerGoalSetting);
        }
        ballCount++;
        countableBallCount++;

        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.Score, true);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.ComboInOneGame, true);
        BallSkinManager.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum, true);

        ResetTime();
        UpdateGameRecord(_TempRecord);

        if (_TempRecord.isWin)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToComplete();

            Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.OnFailed);
        }
        if (_TempRecord.QuickLose)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToComplete();
            isSecondTime = true;
            Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.OnFailed);
        }
    }

    private void OnOverCleanShot(GoalSetting goalSetting)
    {
        // Bonus and Utilmate shots get the special background, all others the normal one.
        if (goalSetting.goalState.ballEffect == BallEffectState.Bonus || goalSetting.goalState.ballEffect == BallEffectState.Utilmate)
        {
            uiHelper.DOSpecialBGColorTransition();
        }
        else
        {
            uiHelper.DONormalBGColorTransition();
        }
    }

    /// <summary>
    /// Reached through OnFailed, or from OnApplicationFocus with a null notification, which is
    /// never read.
    /// </summary>
    private void TimeOut(Notification notific)
    {
		SoundController.Instance.StopEnvironmentAudio ();
        ShowScoreView(true);
        uiHelper.ScaleNormalEnd();
    }

    private void ShowScoreView(bool hasRetryChance = true)
    {
        // Ends the low-time warning before AdventureScoreView opens and builds its own record from
        // the current level.
        hasShowScore = true;
        WindowUtil.ShowPopUpWindow("AdventureScoreView", -1, false);
        Singleton<NotificationController>.Instance.SendNotification(31u);
    }

    /// <summary>
    /// Sets the record's points to the metric for the level type; unknown types throw only under
    /// AppConfig.Debug and otherwise leave AdventurePoint unchanged.
    /// </summary>
    private void UpdateGameRecord(AdventureGameRecord adventureGameRecord)
    {
        switch (adventureLevel.AdventureSetting.Type)
        {
            case AdventureType.CountLimit:
            case AdventureType.DarkNight:
            case AdventureType.LongTime:
                adventureGameRecord.AdventurePoint = playerGoalSetting.currentScore;
                break;
            case AdventureType.TapPlay:
                adventureGameRecord.AdventurePoint = playerGoalSetting.goalState.maxHeight;
                break;
            case AdventureType.Combo:
                adventureGameRecord.AdventurePoint = playerGoalSetting.MaxCleanCount;
                break;
            case AdventureType.FromDowntown:
                adventureGameRecord.AdventurePoint = playerGoalSetting.HighDropCount;
                break;
            case AdventureType.Star:
                adventureGameRecord.AdventurePoint = collectStarNum.Value;
                break;
            case AdventureType.Basketful:
                adventureGameRecord.AdventurePoint = playerGoalSetting.TotalGoalCount;
                break;
            default:
                if (AppConfig.Debug)
                    throw new UnityException("未定义的AdventureType");
                break;
        }
    }

    /// <summary>
    /// Each frame it clears the description, then shows the type's value as blue rich text; Combo
    /// also refreshes the live combo, and Star repositions its UI.
    /// </summary>
    private void UpdateScore()
    {
        string scoreText = string.Empty;
        string scoreValue = playerGoalSetting.currentScore.ToString();
        uiHelper.ShowDescription(string.Empty);
        switch (adventureLevel.AdventureSetting.Type)
        {
            case AdventureType.CountLimit:
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.DarkNight:
                uiHelper.ShowDescription("END WITH");
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.LongTime:
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.TapPlay:
                scoreValue = (int)playerGoalSetting.goalState.maxHeight + "M";
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.Combo:
                uiHelper.ShowDescription("COMBO");
                scoreValue = playerGoalSetting.MaxCleanCount.ToString();
                uiHelper.RefreshCombo(playerGoalSetting.CleanCount);
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.FromDowntown:
                scoreValue = playerGoalSetting.HighDropCount.ToString();
                uiHelper.ShowDescription("FROM DOWNTOWN");
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            case AdventureType.Star:
                scoreValue = collectStarNum.Value.ToString();
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                uiHelper.StarChallengeChangePos();
                break;
            case AdventureType.Basketful:
                scoreValue = playerGoalSetting.TotalGoalCount.ToString();
                scoreText = "<color=#00C1EAFF>" + scoreValue + "</color>";
                break;
            default:
                if (AppConfig.Debug)
                    throw new UnityException("未定义的AdventureType");
                break;
        }
        uiHelper.RefreshScore(scoreText);
    }

    /// <summary>
    /// The bar drains 30 units per second, while currentTime counts down from countTime minus
    /// deltaTime. With countTime 9 and 2 s charged, 3 s in gives 4. When currentTime goes negative
    /// or less than a frame remains, the game completes and OnAttemptsRunOut is sent. Below 20% of
    /// the timer (1.8 s of 9) the bar shakes, turns red and plays the countdown each frame.
    /// </summary>
    private void UpdateTime()
    {
        uiHelper.ReduceTime(Time.deltaTime * timerSpeed);
        if (startTime == 0)
        {
            startTime = Time.time;
        }
        float nowTime = Time.time - startTime;
        if (nowTime <= countTime)
        {
            currentTime = countTime - deltaTime - Time.time + startTime;
        }
        if (!endLock)
        {
            if (currentTime < 0 || (countTime - nowTime) <= Time.deltaTime)
            {
                MonoSingleton<GameController>.Instance.ChangeStateToComplete();
                Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.OnAttemptsRunOut);
            }
        }
        if (!hasShowScore && currentTime < TimeSliderValue / timerSpeed * 0.2f && !hasShowScore)
        {
            uiHelper.DOTimeSliderShake();
            uiHelper.SetImgFillToRed();
			SoundController.Instance.PlayTimeOutCountDown ();
        }
    }

    /// <summary>
    /// Remaining time is timelimit minus the seconds since longStartTime. Once the limit has passed
    /// the remainder stays 0, which is below any positive frame time, so the game completes and
    /// OnAttemptsRunOut is sent.
    /// </summary>
    private void UpdateLongTime()
    {
        if (longStartTime == 0)
        {
            longStartTime = Time.time;
        }
        double nowTime = Time.time - longStartTime;
        double nowRemainTime = 0;
        if (nowTime <= timelimit)
        {
            nowRemainTime = timelimit - nowTime;
            uiHelper.ShowLongTimeText(nowRemainTime);
        }
        if (!endLock)
        {
            if (nowRemainTime < 0 || (nowRemainTime) < Time.deltaTime)
            {
                MonoSingleton<GameController>.Instance.ChangeStateToComplete();
                Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.OnAttemptsRunOut);
            }
        }
    }

    /// <summary>
    /// Time spent with the app unfocused while the clock runs is charged to it in whole seconds
    /// (the shot timer, or the level-wide countdown of long-timer levels), so leaving the app
    /// cannot freeze the countdown.
    /// </summary>
    void OnApplicationFocus(bool isFocus)
    {
        if (!isFocus && MonoSingleton<GameController>.Instance.IsPlaying && isCountingTime)
        {
            // Real time keeps running even when scaled time does not.
            intervalTime = Time.realtimeSinceStartup;
        }
        else if (intervalTime > 0)
        {
            // Truncated, so 3.9 s away charges 3.
            int secondsAway = (int)(Time.realtimeSinceStartup - intervalTime);
            intervalTime = 0;
            if (isLongTimer)
            {
                // Moving the start back ages the level-wide countdown.
                longStartTime -= secondsAway;
                return;
            }
            // Both are lowered so later UpdateTime frames keep the charge; a negative result ends
            // the level at once.
            currentTime -= secondsAway;
            deltaTime += secondsAway;
            if (currentTime < 0)
            {
                TimeOut(null);
            }
        }
    }
    #endregion
}
