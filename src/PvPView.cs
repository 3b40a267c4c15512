/*
 * Runs the PvP match screen. Awake collects the child objects, builds a PvPUIHelper, reads the
 * match length from CommonDataManager.PVPTime, sets up the views, swaps the shoot view's
 * controller for a PVPShootController and subscribes to notifications. While the game is playing,
 * Update counts the clock down. When time is up it moves the game to the complete state and sends
 * the complete-shooting notification. Goals update the player or AI score by sender name, and
 * unlocked skins are queued and shown one at a time. Time spent with focus lost is taken off the
 * clock and turned into random AI points.
 */
using BSKCore;
using System.Collections;
using System.Collections.Generic;
using Config;
using UnityEngine;
using UnityEngine.UI;
using Controller;
using RenveVel;
using DorneTra;
using DG.Tweening;

public class PvPView : MonoBehaviour
{
	private const float ANIM_FLASH_TIME = 1.6f;

	public GoalSetting playerGoalSetting;
	public GoalSetting aiGoalSetting;

	private PvPUIHelper uiHelper;

	private float startTime;
	private bool isCountingTime = false;
    private Tweener normalcolorTween;
    private Tweener specialcolorTween;

	/// <summary>
	/// Divides the countdown length and multiplies the slider drain. At 1 both run in real seconds.
	/// </summary>
	private int timerSpeed = 1;
	
    private Text AINumText;
    private Text HumanNumText;
	private Image bgImage;
	private Text timeCountDown;
	public float TimeSliderValue;
	/// <summary>
	/// Whole seconds left, shown in the countdown texts.
	/// </summary>
	private int currentTime;
	private float countTime;
	private bool unLockShown = false;
	/// <summary>
	/// Unlocked skins waiting to be shown in the banner.
	/// </summary>
	private Queue<BallSkinModel> unlockQueue = new Queue<BallSkinModel>(1);
	private Dictionary<string, GameObject> allObjects;
	private GameObject _ShootView;
	
	private GameObject _EnterCount;

	private bool hasShowScore = false;
	/// <summary>
	/// Real time at which focus was lost. 0 means no absence is pending.
	/// </summary>
	private float intervalTime;
	/// <summary>
	/// Seconds spent away from the app, subtracted from the countdown in UpdateTime.
	/// </summary>
	private float deltaTime;
	
	void Awake()
	{
		allObjects = DorneTra.GameUIUtils.CollectAllGameObjects(this.gameObject);
		InitData();
		InitView();
		RegisterListener();
		// The settings are reset after InitData, which has already handed them to the helper.
		playerGoalSetting.ReSetData();
		aiGoalSetting.ReSetData();
	}

	void Update()
	{
		if (GameController.Instance.IsPlaying)
		{
			UpdateTime();
		}
	}

	void Start(){
		ResetTime ();
		uiHelper.ShowTimeText((int)(TimeSliderValue / timerSpeed));
	}

	void OnDestroy(){
		RemoveEventListener ();
	}

	void OnSaveMeDialogDestroy(Notification notification)
	{
		Destroy(this.gameObject);
	}
	
	void InitData()
	{
		// The helper looks up its objects when it is built, so allObjects must be collected first.
		uiHelper = new PvPUIHelper(allObjects);
		uiHelper.playerGoalSetting = playerGoalSetting;
		uiHelper.aiGoalSetting = aiGoalSetting;
		TimeSliderValue = RenveVel.CommonDataManager.Instance.PVPTime;
		currentTime = (int)TimeSliderValue;
	}
    void InitView()
    {
	    _EnterCount = allObjects["EnterCount"];
	    AINumText = allObjects["AINum"].GetComponent<Text>();
        HumanNumText = allObjects["HumanNum"].GetComponent<Text>();
        timeCountDown = allObjects["TimeCountDown"].GetComponent<Text>();
    
		GameObject buttonPause = allObjects ["ButtonPause"];
		UIEventListener.Get (buttonPause).onClick = OnClickPause;

		// Set color config.
		bgImage = allObjects["StaticBg"].GetComponent<Image>();
		bgImage.color = GameController.Instance.EnvironmentConfig.BgNormalColor;

		uiHelper.ResetTime (TimeSliderValue);

		// currentTime is already an integer, so Mathf.Floor leaves it unchanged.
		timeCountDown.text = Mathf.Floor (currentTime) + "s";
	    InitShootView();
    }

    void InitShootView()
    {
        // An existing ShootView is reused, and one is only created if none is found.
        _ShootView = GameObject.Find("ShootView");
        if (_ShootView == null)
        {
            _ShootView = DorneTra.WindowUtil.ShowThreeDWindow("ShootView");
            _ShootView.name = "ShootView";
        }

        //变成PVP的shootcontroller
        var baseController = _ShootView.GetComponent<BaseShootController>();
        if (baseController)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old controller still
            // exists when the PvP one is added.
            GameObject.Destroy(baseController);
        }

        var pvpController = _ShootView.AddComponent<PVPShootController>();
        if (pvpController)
        {
            pvpController.InitView();
	        pvpController.ScorePlusTxt = allObjects ["TextPlusScore"].GetComponent<Text>();
	        pvpController.BallPlusTxt = allObjects ["TextPlusBall"].GetComponent<Text>();
	        // These texts are passed to the new controller after its InitView.
	        pvpController.PlusTxt = allObjects ["TextPlus"];
        }

    }

	void OnClickPause(GameObject go)
	{
		Singleton<SoundController>.Instance.PlayButtonPress ();
		WindowUtil.ShowPopUpWindow ("PauseView");
		// The pause window opens even when the game is not playing. Only the state change depends
		// on IsPlaying.
		TogglePause ();
	}

	/// <summary>
	/// 暂停游戏.
	/// </summary>
	public void TogglePause()
	{
		if (GameController.Instance.IsPlaying) {
			GameController.Instance.ChangeStateToPause ();
		}
	}

    void RegisterListener()
    {
	    NotificationController.Instance.AddNotificationListener(BSKNotification.NOTIFICATION_GOAL, OnGoal);

	    NotificationController.Instance.AddNotificationListener (BSKNotification.NOTIFICATION_TIME_OUT, TimeOut);

		NotificationController.Instance.AddNotificationListener (BSKNotification.NOTIFICATION_CONTINUE_TO_PLAY, ContinueToPlay);

		//解锁皮肤通知
	    NotificationController.Instance.AddNotificationListener(BSKNotification.NOTIFICATION_BALL_UNLOCK, OnUnlock);
	    
	    // When the save-me dialog is destroyed, this whole view is destroyed too.
	    NotificationController.Instance.AddNotificationListener(BSKNotification.NOTIFICATION_SAVE_ME_DIALOG_DESTROY,OnSaveMeDialogDestroy);
    }
	
	void RemoveEventListener(){
		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_GOAL, OnGoal);

		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_TIME_OUT, TimeOut);

		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_CONTINUE_TO_PLAY, ContinueToPlay);

		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_BALL_UNLOCK, OnUnlock);

		// Every listener added in RegisterListener is removed here, so a destroyed view gets no
		// more notifications.
		NotificationController.Instance.RemoveEventListener (BSKNotification.NOTIFICATION_SAVE_ME_DIALOG_DESTROY,OnSaveMeDialogDestroy);
	}
	
	void ContinueToPlay(Notification notification){
		isCountingTime = false;
		ResetTime ();
	}

    void OnGoal(Notification notific)
    {
	    if(!isCountingTime){
		    isCountingTime = true;
	    }
	    // A goal from the object named "ball_2D" counts as the player's. Any other sender is
	    // treated as the AI.
	    if (notific.sender.name == "ball_2D")
	    {
		    // 用户命中
		    Singleton<UserDataManager>.Instance.AddGoalsNum();
		    HumanNumText.text = playerGoalSetting.currentScore + string.Empty;
		    // A goal past the normal threshold also flashes the background.
		    if (playerGoalSetting.isGoalBeyondNormal())
		    {
			    OnOverCleanShot(playerGoalSetting);
		    }
		    // 解锁皮肤之类的数据处理.
		    Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.Score, true);
		    Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.ComboInOneGame, true);
		    Singleton<BallSkinManager>.Instance.CheckHadUnlockBall(SkinUnlockType.GoalNum, true);
	    }
	    else
	    {
		    // AI命中
		    AINumText.text = aiGoalSetting.currentScore + string.Empty;
	    }
    }
	
	void OnUnlock(Notification notific){
		BallSkinModel skinModel = notific.param[0] as BallSkinModel;
		unlockQueue.Enqueue(skinModel);
		// If a NotifyUnlock loop is already draining the queue, it picks up this skin and no
		// second coroutine starts.
		if(!unLockShown){
			StartCoroutine(NotifyUnlock());
		}
	}
	
	IEnumerator NotifyUnlock(){
		while (unlockQueue.Count > 0) {
			unLockShown = true;
			BallSkinModel unLockSkin = unlockQueue.Dequeue();
			uiHelper.DOUnlockBarTransition (unLockSkin.BallSprite);
            // The 1.5 s wait matches the banner's slide-in, hold and slide-out, so banners do not
            // overlap.
            yield return new WaitForSeconds (1.5f);
        }
		unLockShown = false;
	}
	
	void OnOverCleanShot(GoalSetting goalSetting)
	{
		// A Bonus or Utilmate ball effect uses the tone-coloured flash. Any other effect uses the
		// white flash.
		if (goalSetting.goalState.ballEffect == BallEffectState.Bonus || goalSetting.goalState.ballEffect == BallEffectState.Utilmate) {
			uiHelper.DOSpecialBGColorTransition();
		} else {
            uiHelper.DONormalBGColorTransition();
		}
	}

	void TimeOut(Notification notific){
		Singleton<SoundController>.Instance.StopEnvironmentAudio ();
		WindowUtil.CloseWindow (_ShootView);
		_EnterCount.SetActive(false);
		// Closes the shoot view, hides the entry countdown and opens the score popup. The
		// notification argument is not read, so TimeOut(null) also works.
		WindowUtil.ShowPopUpWindow ("PVPScoreView");
	}

	void ResetTime(){
		uiHelper.ResetTime (TimeSliderValue);
		countTime = TimeSliderValue / timerSpeed;
		// With startTime at 0, the next UpdateTime call takes the current time as the new start.
		startTime = 0;
		deltaTime = 0;
		uiHelper.SetImgFillToNormal();
	}

	void OnApplicationFocus(bool isFocus)
	{
		if (!isFocus && GameController.Instance.IsPlaying)
		{
			// Focus lost while playing records the moment. A later call with focus restored
			// charges the gap.
			intervalTime = Time.realtimeSinceStartup;
		}
		else
		{
			if (intervalTime > 0)
			{
				// For example, 10 s away takes 10 from currentTime, adds 10 to deltaTime and gives
				// the AI RandomUtil.GetRandomNumber(5, 20) goals.
				var secondsAway = (int)(Time.realtimeSinceStartup - intervalTime);
				this.intervalTime = 0;
				currentTime -= secondsAway;
				deltaTime += secondsAway;
				var goalNumber = RandomUtil.GetRandomNumber(secondsAway / 2, secondsAway * 2);
				aiGoalSetting.currentScore += goalNumber;
				this.AINumText.text = this.aiGoalSetting.currentScore + string.Empty;
				// A clock already below zero ends the match at once, without waiting for
				// UpdateTime.
				if (currentTime < 0)
				{
					this.TimeOut(null);
				}
				else
				{
					uiHelper.ShowTimeText(currentTime);
				}
			}
		}
	}

	void UpdateTime(){

		timeCountDown.text = Mathf.Floor (currentTime) + "s";
		
		uiHelper.ReduceTime (Time.deltaTime * timerSpeed);

		// The start is taken on the first playing frame, not when the view loads.
		if(startTime == 0){
			startTime = Time.time;
		}
		float timer = Time.time - startTime;
		if (timer <= countTime) {
			// For example, with countTime 60, 10 s away and 20.4 s elapsed, (int)(60 - 10 - 20.4)
			// gives 29.
			currentTime = (int)(countTime - deltaTime - Time.time + startTime);
			uiHelper.ShowTimeText(currentTime);
		}

		// The match also ends when less than one frame's time is left, so the last frame is not
		// missed.
		if(currentTime < 0 || countTime - timer <= Time.deltaTime){
			GameController.Instance.ChangeStateToComplete();
			NotificationController.Instance.SendNotification(BSKNotification.NOTIFICATION_COMPLETE_SHOOTING);
		}

		// Below 5.9 means 5 seconds or fewer. The shake only runs once because of the helper's
		// isScale guard, while the sound and red fill are requested every frame from then on.
		if (currentTime < 5.9 && !hasShowScore) {
			Singleton<SoundController>.Instance.PlayTimeOutCountDown ();
            uiHelper.DOTimeSliderShake();
            uiHelper.SetImgFillToRed();
		}
	}
}
