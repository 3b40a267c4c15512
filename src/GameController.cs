/*
 * Runs app startup and keeps the global play state. Start loads GameSetting from Resources and
 * waits for its Setup. It then polls the remote-callback state until it is 1 or -1, and opens
 * either the guide game or the menu scene. The ChangeStateTo methods set GameState, isPlaying and,
 * in some cases, Time.timeScale together. Each time the app gains focus, the consecutive-login
 * record is updated; pause and resume are passed on to the ad SDKs.
 */
using UnityEngine;
using System.Collections;
using BSKCore;
using LitJson;
using RenveVel;

[RequireComponent (typeof(AudioSource))]
public class GameController : MonoSingleton<GameController>
{
	public enum State
	{
		InGame,
		Paused,
		Complete,
		WaitForAd,
		StartUp,
		GameOver
	}

	public GameSetting GameSetting;

	FacebookPlugin facebook;
	AppsFlyerPlugin appsFlyer;

	private AudioSource audioSource;
	private AudioSource playAudio;
	private AudioSource aiAudio;

	private bool isPlaying = true;

	public bool IsPlaying {
		get{ return isPlaying; }
	}

	public GoalSetting playerGoalSetting {
		get {
			return this.GameSetting.PlayerGoalSetting;
		}
	}

	public GoalSetting aiGoalSetting {
		get {
			return this.GameSetting.AIGoalSetting;
		}
	}

	public EnvironmentConfig EnvironmentConfig {
		get {
			return this.GameSetting.EnvironmentConfig;
		}
	}


	public State GameState { get; set; }

	void Awake ()
	{
		// Asks Unity to render at 60 frames per second.
		Application.targetFrameRate = 60;
	}

	void Start ()
	{
		StartCoroutine (InitSetting ());
	}

	IEnumerator InitSetting ()
	{
		this.GameSetting = Resources.Load ("Configs/GameSetting") as GameSetting;
		yield return this.GameSetting.Setup (this.gameObject);
		// The remote config (mode unlocks, AI level, products) is in before the first screen opens.
		yield return WaitForRemoteCallback ();
		StartPlay ();
		Logger.I("Apllication version " + Application.version, "Logger");
	}

	IEnumerator WaitForRemoteCallback ()
	{
		while (true) {
			// Any value other than 1 or -1 repeats the check after 0.2 seconds. The loop has no
			// upper bound on how long it waits.
			if (CommonDataManager.Instance.RemoteCallbackState == 1 || CommonDataManager.Instance.RemoteCallbackState == -1) {
				break;
			}
			yield return new WaitForSeconds (0.2f);
		}
	}

	void CheckLoginDays() {
		//第一次登陆时存储时间
		long firstEnterTime =  CommonDataManager.Instance.FirstEnterTime;
		// A stored value below 1 means no first-entry time has been saved yet, so the time is
		// written only once.
		if (firstEnterTime <  1) {
			CommonDataManager.Instance.FirstEnterTime = TimeUtils.GetCurrentUTCSeconds ();
		}

		//校验连续登陆
		LoginTimeModel model;
		// An empty record starts a new model and increments its day count. Otherwise CheckTime
		// decides: true adds one day, false resets the count to 1. Both paths then stamp the time
		// and save the JSON, which the next focus event compares against.
		if (string.IsNullOrEmpty (CommonDataManager.Instance.ContinuousGameDays)) {
			model = new LoginTimeModel ();
			model.ContinuousDay++;
		}
		else {
			model = JsonMapper.ToObject<LoginTimeModel> (CommonDataManager.Instance.ContinuousGameDays);
			if (model.CheckTime ()) {
				model.ContinuousDay++;
			}
			else {
				model.ContinuousDay = 1;
			}
		}
		model.UpdateTime ();
		CommonDataManager.Instance.ContinuousGameDays = JsonMapper.ToJson (model);
	}

	void StartPlay() {
		
		Time.timeScale = 1;

		// The guide opens only in a non-debug build when the guide has not been shown and no goals
		// are recorded.
		if (!AppConfig.Debug && !CommonDataManager.Instance.HadShowGuide && CommonDataManager.Instance.GoalsNum == 0) {
			UserDataManager.Instance.CurrentPattern = BSKGameModel.Guide;
			BSKSceneManager.LoadMainScene ();		
			EventLogger.Instance.LogEvent("open_game","action","guide_view1");
		} else {
			BSKSceneManager.LoadMenuScene();
			EventLogger.Instance.LogEvent("open_game","action","LoadMenuScene1");
		}
	}

	/// <summary> 
	/// 跳到暂停状态时
	/// </summary> 
	/// <returns> void  </returns>
	public void ChangeStateToPause ()
	{
		Logger.I("ChangeStateToPause","Logger");
		isPlaying = false;
		GameState = State.Paused;
		// A timeScale of 0 freezes scaled time and physics until ChangeStateToPlay sets it back to
		// 1.
		Time.timeScale = 0;

	}

	/// <summary> 
	/// 跳到开始游戏状态
	/// </summary> 
	/// <returns> void  </returns>
	public void ChangeStateToPlay ()
	{
		Logger.I("ChangeStateToPlay","Logger");
		isPlaying = true;
		GameState = State.InGame;
		Time.timeScale = 1;
		// With timeScale at 1, this gives a physics step of 0.01 s, which is 100 physics steps per
		// second.
		Time.fixedDeltaTime = (0.01f*Time.timeScale);
		GameSetting.ResetGamePlayState ();

		BallSkinManager.Instance.CheckDiffSkins ();
	}

	/// <summary> 
	/// 跳到游戏结束状态
	/// </summary> 
	/// <returns> void  </returns>
	public void ChangeStateToComplete ()
	{
		// Complete and WaitForAd leave Time.timeScale unchanged.
		isPlaying = false;
		GameState = State.Complete;
	}

	/// <summary> 
	/// 看广告面板弹出时
	/// </summary> 
	/// <returns> void  </returns>
	public void ChangeStateToWaitForAd ()
	{
		isPlaying = false;
		GameState = State.WaitForAd;
	}

	public void ChangeStateToStartUp() {
		isPlaying = false;
		GameState = State.StartUp;
		Time.timeScale = 1;
	}

	public void ChangeStateToGameOver() {
		// The session count is raised first, so the GameSessions unlock check sees the new count.
		UserDataManager.Instance.AddPlaySessions ();
		BallSkinManager.Instance.CheckHadUnlockBall (SkinUnlockType.GameSessions, false);
		BallSkinManager.Instance.CheckHadUnlockBall (SkinUnlockType.UseSkinNum, false);
		BallSkinManager.Instance.CheckHadUnlockBall (SkinUnlockType.TrySkinTimes, false);
		isPlaying = false;
		GameState = State.GameOver;
		Time.timeScale = 0;
		BallSkinManager.Instance.ClearOnceSkin ();
	}

	/// <summary> 
	/// 判断游戏是否结束
	/// </summary> 
	/// <returns> bool  </returns>
	public bool IsComplete ()
	{
		return GameState == State.Complete;
	}

	void OnApplicationFocus (bool isFocus)
	{
		// This runs on every focus gain, not only at launch.
		if (isFocus) {
			CheckLoginDays ();
			BallSkinManager.Instance.CheckHadUnlockBall (SkinUnlockType.ContinuousGameDays, false);
		}
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) {
			Vungle.onPause ();
		} else {
			Vungle.onResume ();
		}
		// IronSource is told about both pausing and resuming.
		IronSource.Agent.onApplicationPause (pauseStatus); 
	}

	void OnApplicationQuit ()
	{
		VideoAdReportHelper.ReportVideoImpresstionChance (VideoAdConst.Impresstion_END);
	}

	void onAppLovinEventReceived(string msg) {
		RewardAdsManager.Instance.SendMsg(msg);
	}
}
