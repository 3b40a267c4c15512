/*
 * Runs the HUD for a timed event round, in which each goal refills a countdown that shrinks as
 * more goals are scored. Awake collects the child objects, and Start then sets up data, views,
 * listeners and the first timer, in that order, since later steps use the uiHelper that InitData
 * creates. Update drains the timer only while the game is playing and at least one goal has been
 * scored. When time runs out, a failure notification shows the score view and destroys both this
 * view and the shoot view. A continue lowers the goal count so the refilled timer is longer, and
 * play resumes once the refill finishes. Score notifications copy the event-specific score into
 * the current game record.
 */
using UnityEngine;
using UnityEngine.UI;
using RenveVel;
using DorneTra;
using BSKCore;
using Controller;
using System;
using Jalsarix;
using System.Collections.Generic;

public class EventView : MonoBehaviour
{
    private const float ANIM_FLASH_TIME = 1.6f;

    public GoalSetting playerGoalSetting;
    private EventUIHelper uiHelper;


    private float startTime;
    private bool isSecondTime;

    private bool isCountingTime;

    private DG.Tweening.Tweener normalcolorTween;
    private DG.Tweening.Tweener specialcolorTween;

    [SerializeField] private IntVariable collectStarNum;

    private int ballCount;

    /// <summary>
    /// Caches the slider length for each goal count, keyed by the count as a string, so that
    /// ResetCountableBallCount can look back at earlier counts.
    /// </summary>
    private Dictionary<string, float> countDic = new Dictionary<string, float>();
    /// <summary>
    /// Slider length for the current goal count: 300 - 10n below 16, then 330 - 68·ln(n), held at n
    /// = 66 from 67 on. Examples: n=1 gives 290, n=15 gives 150, n=16 about 141.5, n=66 about 45.1.
    /// Reading the property also caches the value for counts under 113, and the first value stored
    /// for a count is kept.
    /// </summary>
    public float TimeSliderValue
    {
        get
        {
            float sliderValue = 0;
            if (countableBallCount < 16)
            {
                sliderValue = 300 - 10 * countableBallCount;
            }
            else if (countableBallCount < 67)
            {
                sliderValue = 330 - 68 * Mathf.Log(countableBallCount);
            }
            else
            {
                sliderValue = 330 - 68 * Mathf.Log(66);
            }

            if (countableBallCount < 113 && !countDic.ContainsKey(countableBallCount.ToString()))
            {
                countDic.Add(countableBallCount.ToString(), sliderValue);
            }
            return sliderValue;
        }
    }

    /// <summary>
    /// Picks the smallest earlier count whose cached length is under twice the current one, then
    /// steps back one more count. Example: at n=30 the length is about 98.7, so the limit is 197.4.
    /// n=11 (190) is the first count below it, so the count becomes 10, which gives a length of
    /// 200. At n=15 (150), n=1 (290) already qualifies, so the count drops to 1. The lookup needs
    /// every count from 1 up to be cached, which ResetTime does after each goal.
    /// </summary>
    private void ResetCountableBallCount()
    {
        int resetIndex = 0;
        float currentSliderValue = TimeSliderValue;
        for (int i = 1; i < countableBallCount; i++)
        {
            if (countDic[(i).ToString()] < currentSliderValue * 2)
            {
                resetIndex = i;
                break;
            }
        }
        // If no earlier count qualifies, resetIndex stays 0 and the count falls back to 1.
        countableBallCount = (short)Math.Max(1, resetIndex - 1);
    }
    /// <summary>
    /// Goal count that drives the timer length. It can be lowered on continue, while ballCount only
    /// goes up.
    /// </summary>
    private short countableBallCount;
    private int currentTime;

    /// <summary>
    /// The timer drains at timerSpeed units per second. countTime is the same length turned into
    /// seconds, for example 290 / 30 ≈ 9.67 s at the start.
    /// </summary>
    private float timeSliderValue = 270;
    private float countTime;

    private int timerSpeed = 30;

    private Dictionary<string, GameObject> allObjects;
    private GameObject _ShootView;

    private Image bgImage;

    private bool showBreakSplash;

    private void Awake()
    {
        allObjects = DorneTra.GameUIUtils.CollectAllGameObjects(gameObject);

    }

    private void Start()
    {
        InitData();
        InitView();
        RegisterListener();
        ResetTime();
    }

    /// <summary>
    /// Resets the goal counts, the goal settings and the star counter. It reuses an existing game
    /// record by resetting it, and creates one only when there is none.
    /// </summary>
    public void InitData()
    {
        uiHelper = new EventUIHelper(allObjects);
        uiHelper.playerGoalSetting = playerGoalSetting;
        countableBallCount = 1;
        ballCount = 1;
        playerGoalSetting.ReSetData();
        if (EventManager.Instance.CurrentGameRecord == null)
        {
            EventManager.Instance.CurrentGameRecord = new EventGameRecord();
        }
        else
        {
            EventManager.Instance.CurrentGameRecord.Reset();
        }
        collectStarNum.Value = 0;

        uiHelper.Init(EventManager.Instance.CurrentEvent.config.eventType);

    }
    private Text timeCountDown;

    /// <summary>
    /// isCountingTime stays false until the first goal, so the clock does not run before the player
    /// scores.
    /// </summary>
    private void Update()
    {
        if (MonoSingleton<GameController>.Instance.IsPlaying && isCountingTime)
        {

            UpdateTime();
        }
    }

    private void OnSaveMeDialogDestroy(Notification notification)
    {

        Destroy(gameObject);

    }

    /// <summary>
    /// Puts the counts back to 1 and drops every listener that RegisterListener added, so no
    /// notifications reach a destroyed view.
    /// </summary>
    private void OnDestroy()
    {
        ballCount = 1;
        countableBallCount = 1;
        RemoveEventListener();
    }

    private void InitView()
    {
        timeCountDown = allObjects["TimeCountDown"].GetComponent<Text>();
        GameObject buttonPause = allObjects["ButtonPause"];
        UIEventListener.Get(buttonPause).onClick = OnClickPause;

        bgImage = allObjects["StaticBg"].GetComponent<Image>();
        bgImage.color = MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor;

        InitShootView();
    }

    /// <summary>
    /// Reuses a ShootView already in the scene, or else opens one. The plus-score texts are then
    /// wired into a new EventShootController on it. Only StarEater hides the goal UI.
    /// </summary>
    private void InitShootView()
    {
        _ShootView = GameObject.Find("ShootView");
        if (_ShootView == null)
        {
            _ShootView = WindowUtil.ShowThreeDWindow("ShootView", -1);
            _ShootView.name = "ShootView";
        }
        EventShootController shootViewControl = _ShootView.AddComponent<EventShootController>();
        shootViewControl.ScorePlusTxt = allObjects["TextPlusScore"].GetComponent<Text>();
        shootViewControl.BallPlusTxt = allObjects["TextPlusBall"].GetComponent<Text>();
        shootViewControl.PlusTxt = allObjects["TextPlus"];
        shootViewControl.InitView();
        if (EventManager.Instance.CurrentEvent.config.eventType == EventType.StarEater)
        {
            shootViewControl.ShouldShowGoalUI = false;
        }
        else
        {
            shootViewControl.ShouldShowGoalUI = true;
        }
    }

    /// <summary>
    /// The pause window may lead away from this scene. SelfDestroy is added to both views once, so
    /// they can be torn down from there.
    /// </summary>
    private void OnClickPause(GameObject go)
    {
        SoundController.Instance.PlayButtonPress();
        WindowUtil.ShowPopUpWindow("PauseView", -1, false);
        if (!gameObject.HasComponent<SelfDestroy>())
        {
            gameObject.AddComponent<SelfDestroy>();
        }
        if (!_ShootView.HasComponent<SelfDestroy>())
        {
            _ShootView.AddComponent<SelfDestroy>();
        }
        TogglePause();
    }

    /// <summary>
    /// Only pauses. If the game is not playing, nothing changes.
    /// </summary>
    public void TogglePause()
    {
        if (MonoSingleton<GameController>.Instance.IsPlaying)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPause();
        }
    }

    private void RegisterListener()
    {

        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.Background_Destroy, OnSaveMeDialogDestroy);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.SCORE_UPDATE, UpdateScore);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.OnFailed, TimeOut);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.OnContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationDefine.AddScore, OnGoal);
        EventManager.Instance.OnEventRankUpdate += OnEventRankUpdate;
    }

    private void RemoveEventListener()
    {

        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.OnFailed, TimeOut);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.OnContinueToPlay, ContinueToPlay);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationDefine.AddScore, OnGoal);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.Background_Destroy, OnSaveMeDialogDestroy);
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.SCORE_UPDATE, UpdateScore);
        EventManager.Instance.OnEventRankUpdate -= OnEventRankUpdate;
    }

    /// <summary>
    /// Stops the clock until the next goal, pauses, shortens the goal count so the refill is
    /// longer, and refills. OnTimeFilled resumes play once the refill ends.
    /// </summary>
    private void ContinueToPlay(Notification notification)
    {
        isCountingTime = false;
        MonoSingleton<GameController>.Instance.ChangeStateToPause();
        ResetCountableBallCount();
        RefillTime();
        Singleton<NotificationController>.Instance.SendNotification(30u);
    }

    private void OnTimeFilled(object sender, EventArgs args)
    {
        Singleton<SoundController>.Instance.StopEnvironmentAudio();
        MonoSingleton<GameController>.Instance.ChangeStateToPlay();
        Logger.I("OnTimeFilled " + MonoSingleton<GameController>.Instance.IsPlaying, "Logger");
    }

    /// <summary>
    /// Each goal counts toward both counters, then restarts the timer at the length for the new
    /// count. ResetTime also caches that length for later continues.
    /// </summary>
    private void OnGoal(Notification notific)
    {
        if (!isCountingTime)
        {
            isCountingTime = true;
        }
        UserDataManager.Instance.AddGoalsNum();
        BackgroundColorSplash(playerGoalSetting);
        ballCount++;
        countableBallCount++;
        ResetTime();
    }

    /// <summary>
    /// The event's rank score is sent on only when the record's score actually changed.
    /// </summary>
    private void UpdateScore(Notification notification = null)
    {
        bool updated = UpdateGameRecord(EventManager.Instance.CurrentGameRecord);
        Logger.I("event score: " + EventManager.Instance.CurrentGameRecord.PlayScore, "Logger");

        if (updated)
        {
            EventManager.Instance.RefreshPlayScore(EventManager.Instance.CurrentGameRecord.PlayScore);
        }
    }


    /// <summary>
    /// Flashes the background only when the goal was beyond normal. Bonus and Utilmate effects get
    /// the special color, and any other effect gets the normal one.
    /// </summary>
    private void BackgroundColorSplash(GoalSetting goalSetting)
    {
        if (playerGoalSetting.isGoalBeyondNormal())
        {
            if (goalSetting.goalState.ballEffect == BallEffectState.Bonus ||
                goalSetting.goalState.ballEffect == BallEffectState.Utilmate)
            {
                uiHelper.DOSpecialBGColorTransition();
            }
            else
            {
                uiHelper.DONormalBGColorTransition();
            }
        }
    }


    /// <summary>
    /// Ends the round from a failure notification by showing the score view, which also destroys
    /// this view and the shoot view.
    /// </summary>
    private void TimeOut(Notification notific)
    {
        Singleton<SoundController>.Instance.StopEnvironmentAudio();
        ShowScoreView();
        Singleton<NotificationController>.Instance.SendNotification(31u);
    }

    private void ShowScoreView(bool hasRetryChance = true)
    {
        WindowUtil.ShowPopUpWindow("EventScoreView", -1, true);
        
        Destroy(gameObject);
        Destroy(_ShootView);
    }

    /// <summary>
    /// Sets the slider and countTime from the same TimeSliderValue, so that draining at timerSpeed
    /// empties the slider when countTime ends. A startTime of 0 marks the clock as not yet started.
    /// </summary>
    private void ResetTime()
    {
        uiHelper.ResetTime(TimeSliderValue);
        countTime = TimeSliderValue / timerSpeed;
        startTime = 0;
        uiHelper.SetImgFillToNormal();
    }
    private void RefillTime()
    {
        uiHelper.RefillTime(TimeSliderValue, OnTimeFilled);
        countTime = TimeSliderValue / timerSpeed;
        startTime = 0;
        uiHelper.SetImgFillToNormal();        
        Singleton<SoundController>.Instance.PlayRefill();
    }

    /// <summary>
    /// Runs each playing frame. The shown seconds come from the previous frame's currentTime. From
    /// halfway on, the slider shakes and turns red on every frame. The round completes once the
    /// remaining time is no more than one frame's deltaTime.
    /// </summary>
    private void UpdateTime()
    {
        timeCountDown.text = Mathf.Abs(currentTime) + "s";
        uiHelper.ReduceTime(Time.deltaTime * timerSpeed);
        // Sets the start on the first counted frame after a reset, not when ResetTime runs.
        if (startTime == 0)
        {
            startTime = Time.time;
        }
        float passTime = Time.time - startTime;
        if (passTime > countTime / 2)
        {
            uiHelper.DOTimeSliderShake();
            uiHelper.SetImgFillToRed();
        }
        if (passTime <= countTime)
        {
            currentTime = (int)(countTime - Time.time + startTime);
        }

        if (countTime - passTime <= Time.deltaTime)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToComplete();
            Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.OnAttemptsRunOut);
        }
    }

    private void OnEventRankUpdate(object sender, EventArgs args)
    {
        uiHelper.NotifyRankChange();
    }

    /// <summary>
    /// Starts at -1, so that the first Combo update always refreshes the combo display.
    /// </summary>
    private int shownCombo = -1;
    private int ShowComboText
    {
        get
        {
            switch (EventManager.Instance.CurrentEvent.config.eventType)
            {
                case EventType.Classic:
                    return 0;
                case EventType.CrazyHoops:
                    return 0;
                case EventType.StarEater:
                    return -1;
                case EventType.Combo:
                    return 1;
                default:

                    if (AppConfig.Debug)
                    {
                        throw new UnityException("未定义的EventType");
                    }
                    break;
            }
            return 0;
        }
    }
    /// <summary>
    /// Each event type compares the record's score with its own source. Classic and CrazyHoops use
    /// currentScore and log the single-shot score, StarEater uses the star count, and Combo uses
    /// MaxCleanCount, each logging 1. Combo also refreshes the live combo whenever CleanCount
    /// changes, even when the score did not. An unknown type throws in debug builds and otherwise
    /// changes nothing.
    /// </summary>
    private bool UpdateGameRecord(EventGameRecord gameRecord)
    {
        bool updated = false;
        switch (EventManager.Instance.CurrentEvent.config.eventType)
        {
            case EventType.Classic:
                if (gameRecord.PlayScore != playerGoalSetting.currentScore)
                {
                    gameRecord.GoalTimeSequence.AddRecord(playerGoalSetting.SingleShotScore);
                    gameRecord.PlayScore = playerGoalSetting.currentScore;
                    uiHelper.RefreshClassicScore(gameRecord.PlayScore);
                    updated = true;
                }
                break;
            case EventType.CrazyHoops:
                if (gameRecord.PlayScore != playerGoalSetting.currentScore)
                {
                    gameRecord.GoalTimeSequence.AddRecord(playerGoalSetting.SingleShotScore);
                    gameRecord.PlayScore = playerGoalSetting.currentScore;
                    uiHelper.RefreshCrazyHoopsScore(gameRecord.PlayScore);
                    updated = true;
                }
                break;
            case EventType.StarEater:
                if (gameRecord.PlayScore != collectStarNum.Value)
                {
                    gameRecord.GoalTimeSequence.AddRecord(1);

                    gameRecord.PlayScore = collectStarNum.Value;
                    uiHelper.RefreshStarScore(gameRecord.PlayScore);
                    updated = true;
                }
                break;
            case EventType.Combo:
                if (gameRecord.PlayScore != playerGoalSetting.MaxCleanCount)
                {
                    gameRecord.GoalTimeSequence.AddRecord(1);
                    gameRecord.PlayScore = playerGoalSetting.MaxCleanCount;
                    uiHelper.RefreshComboScore(gameRecord.PlayScore);
                    updated = true;
                }
                if (playerGoalSetting.CleanCount != shownCombo)
                {
                    shownCombo = playerGoalSetting.CleanCount;
                    uiHelper.RefreshCombo();
                }
                break;
            default:
                if (AppConfig.Debug)
                {
                    throw new UnityException("未定义的EventType");
                }
                break;
        }
        return updated;
    }
}
