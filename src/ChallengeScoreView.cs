/*
 * Result screen after a challenge game. Awake shows the Background window and switches
 * GameController to game over. Start reads both scores from the goal settings, saves them as a
 * record through ChallengeManager, logs analytics, then bounces in a game-over banner. When that
 * tween ends, the result view shows the scores, a win, lose or draw theme and the goal stars. A
 * coroutine then animates the earned stars and reveals the OK button, which goes to the menu scene
 * on either its ad or no-ad path.
 */
using System.Collections;
using System.Collections.Generic;
using RenveVel;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using PRIROLIOCore;
using DorneTra;

public class ChallengeScoreView : MonoBehaviour {

	/// <summary>
	/// Used both as an analytics event name and as a label value for events from this screen.
	/// </summary>
	const string TAG = "challenge_score";
	const float ANIMATION_DURATION=0.4f;

	[SerializeField]
	GameObject _WinView;
	[SerializeField]
	GameObject _LoseView;
	[SerializeField]
	GameObject _DrawView;
	[SerializeField]
	GameObject _ResultView;
	[SerializeField]
	GameObject _GameOverView;

	[SerializeField]
	Button _OkBtn;

	[SerializeField]
	Text _TheirsResultText;
	[SerializeField]
	Text _OurResultText;

	[SerializeField]
	Image Goal1;
	[SerializeField]
	Image Goal2;
	[SerializeField]
	Image Goal3;

	[SerializeField]
	Text WinText;
	[SerializeField]
	Text LoseText;
	[SerializeField]
	Text DrawText;

	[SerializeField]
	Sprite IdleStar;
	[SerializeField]
	Sprite ActiveStar;

	[SerializeField]
	GoalSetting playerGoalSetting;
	[SerializeField]
	GoalSetting aiGoalSetting;



	ChallengeLevel level;
	ChallengeGameRecord gameRecord;

	/// <summary>
	/// Handle of the star animation coroutine, so that OnDestroy can stop it if the screen is
	/// destroyed mid-animation.
	/// </summary>
	Coroutine coroutine;

	void Awake(){
		WindowUtil.ShowNormalWindow ("Background");
		MonoSingleton<GameController>.Instance.ChangeStateToGameOver();
	}

	// Use this for initialization
	void Start () {
		// WaitForSeconds in ShowGoalAnimation uses scaled time, so a timeScale of 0 here would
		// keep the OK button hidden.
		Time.timeScale = 1.0f;
		// LoadData must run first, because the view and the logging both read level and
		// gameRecord, which it sets.
		LoadData ();
		ShowGameOverView ();
		LogEvent ();
	}
    
	void OnApplicationPause(bool pauseStatus){
		// Logs only when the app goes into pause, not when it resumes.
		if(pauseStatus){
			Singleton<EventLogger>.Instance.LogEvent("pause_game", "action", TAG);
		}
		
	}
	void OnDestroy() {
		if (coroutine != null) {
			StopCoroutine (coroutine);
		}
	}

	void LogEvent(){
		Singleton<EventLogger> .Instance.LogEvent (TAG, "action", "show");
		// The label is 0 when there is no network and 1 otherwise.
		Singleton<EventLogger>.Instance.LogEvent("internet_when_result","result",Application.internetReachability==NetworkReachability.NotReachable?"0":"1");

		Singleton<EventLogger>.Instance.LogEvent("fetch_video_ads", "action", "challenge_score-"+(Singleton<RewardAdsManager>.Instance.IsCanShow()? "true": "false"));
		// The label joins the setting index and the number of stars earned. For example, 4_2 means
		// level 4 with two goals met.
		Singleton<EventLogger>.Instance.LogEvent ("solo_challenge_result", "result",level.ChallengeSetting.index+"_"+level.GoalCompleteNumber);

		// Logged only for a win, meaning a positive gap, and only when CommonDataManager reports a
		// first play of this level index.
		if(gameRecord.GapPoint > 0 && Singleton<CommonDataManager>.Instance.IsFirstPlayChallengeLevel(gameRecord.LevelIndex)){
			Singleton<EventLogger>.Instance.LogEvent ("play_challenge", "action", string.Empty + gameRecord.LevelIndex);
		}

	}

	void ShowGameOverView(){
		_GameOverView.SetActive (true);
		_ResultView.SetActive (false);
		// The banner scales to full size over 0.6 s with a bounce, and its completion callback
		// switches to the result view.
		_GameOverView.transform.DOScale (Vector3.one, 0.6f).SetEase(Ease.OutBounce).OnComplete (()=>{
            ShowResultView();
		});
	}
	void ShowResultView(){
		_GameOverView.SetActive (false);
		_ResultView.SetActive (true);
		// The scores are wrapped in rich-text color tags so that the AI score and the player score
		// show in different colors.
		_TheirsResultText.text ="<color=#ff7f44>" +  gameRecord.AIScore  + "</color>";
		_OurResultText.text = "<color=#00C1EA>" + gameRecord.PlayScore + "</color>";
		Goal1.sprite = level.Goal1Complete > 0 ? ActiveStar : IdleStar;
		Goal2.sprite = level.Goal2Complete > 0 ? ActiveStar : IdleStar;
		Goal3.sprite = level.Goal3Complete > 0 ? ActiveStar : IdleStar;

		// Exactly one theme is shown, chosen by the sign of GapPoint. For example, +5 wins, -3
		// loses and 0 draws.
		if (gameRecord.GapPoint > 0) {
			ShowWinTheme ();
		}
		if (gameRecord.GapPoint < 0) {
			ShowLoseTheme ();
		}
		if (gameRecord.GapPoint == 0) {
			ShowDrawTheme ();
		}
		// Stored so that OnDestroy can stop the star animation.
		coroutine = StartCoroutine (ShowGoalAnimation ());
	}

	IEnumerator ShowGoalAnimation(){
		_OkBtn.gameObject.SetActive (false);
		// The wait runs to the end of the last earned star: its delay plus its 0.4 s tween, e.g.
		// 1.2 s whenever the third star is earned.
		float delay = 0;
		// Only earned stars are shrunk to zero and bounced back. Unearned stars keep their scale
		// and the idle sprite set in ShowResultView.
		if (level.Goal1Complete==1) {
			Goal1.transform.localScale = Vector3.zero;
			Goal1.transform.DOScale (Vector3.one, ANIMATION_DURATION).SetEase(Ease.OutBounce);
			delay += ANIMATION_DURATION;
		}
		if (level.Goal2Complete==1) {
			Goal2.transform.localScale = Vector3.zero;
			// Delays are fixed per slot (0, 0.4 s and 0.8 s), so the stars play in order even if
			// an earlier one is not earned.
			Goal2.transform.DOScale (Vector3.one, ANIMATION_DURATION).SetEase(Ease.OutBounce).SetDelay(ANIMATION_DURATION);
			delay = ANIMATION_DURATION * 2;
		}
		if (level.Goal3Complete==1) {
			Goal3.transform.localScale = Vector3.zero;
			Goal3.transform.DOScale (Vector3.one, ANIMATION_DURATION).SetEase(Ease.OutBounce).SetDelay(0.8f);
			delay = 0.8f + ANIMATION_DURATION;
		}
		// With no earned star the delay is 0, and the button appears after a single yield.
		yield return new WaitForSeconds (delay);
		_OkBtn.gameObject.SetActive (true);
		// When ChallengeFirstShowAd is true, an ad is tried as soon as the button appears and the
		// button only returns to the menu. Otherwise the ad is tried when the button is tapped.
		if (Singleton<CommonDataManager>.Instance.ChallengeFirstShowAd == true) {
			UIEventListener.Get (_OkBtn.gameObject).onClick = this.NoAdClick;
			ShowAd();
		} else {
			UIEventListener.Get (_OkBtn.gameObject).onClick = this.AdClick;
		}
	}

	void DoGoalAnimation(){
	}
	/// <summary>
	/// Builds this game's record from the two GoalSetting scores and attaches it to the current
	/// level. The stars shown here therefore reflect this game, even if an older saved record has a
	/// larger gap.
	/// </summary>
	void LoadData(){
		level = Singleton<ChallengeManager> .Instance.CurrentLevel;
		gameRecord = new ChallengeGameRecord () {
			PlayTime = DateTime.Now,
			PlayScore= playerGoalSetting.currentScore,
			AIScore=aiGoalSetting.currentScore,
			LevelIndex = level.ChallengeSetting.level
		};
		level.GameRecord = gameRecord;
		// Saves the record, updates the cached best record and may raise LastUnlockLevel on a win.
		Singleton<ChallengeManager>.Instance.UpdateChallengeLevel (gameRecord);
	}
	 void LoadTestData(){
		level = Singleton<ChallengeManager> .Instance.ChallengeLevelAtLevelIndex (1);
		gameRecord = new ChallengeGameRecord () {
			PlayTime = DateTime.Now,
			LevelIndex = 1,
			PlayScore=80,
			AIScore=0
		};
		level.GameRecord = gameRecord;
		Singleton<ChallengeManager>.Instance.UpdateChallengeLevel (gameRecord);
	}

	/// <summary>
	/// The ad is requested and the menu scene loads right away. AdCallBack only logs the outcome.
	/// </summary>
	public void AdClick(GameObject gameObject){
		Singleton<EventLogger>.Instance.LogEvent (TAG, "action", "ClickWatch");
		ShowAd();
		ReturnToMenu ();
	}
	public void NoAdClick(GameObject gameObject){
		Singleton<EventLogger>.Instance.LogEvent (TAG, "action", "ClickNoAd");
		ReturnToMenu ();
	}


	void ShowAd() {
		// Does nothing when RewardAdsManager reports that no ad can be shown.
		if (Singleton<RewardAdsManager>.Instance.IsCanShow()) {
			Singleton<RewardAdsManager>.Instance.ShowAd ("ChallengeScoreView",AdCallBack);
		}
	}

	void ReturnToMenu() {
		// Closes this window before loading the menu scene.
		WindowUtil.CloseWindow (this.gameObject);
		PRIROLIOSceneManager.LoadMenuScene ();
	}

	/// <summary>
	/// Logs which kind of ad succeeded, together with the placement name. Other results are
	/// ignored, and any exception raised inside is caught and only logged as a warning.
	/// </summary>
	void AdCallBack(AdResult adResult,String name) {
		Debug.Log("--------AdCallBack");
		try
		{
			switch(adResult){
			case AdResult.AD_SUCCESS:
				Debug.Log("--------AdSuccess");
				Singleton<EventLogger>.Instance.LogEvent ("watch_video", "action","challenge_end-"+name);
				break;
			case AdResult.AD_Interstitial_SUCCESS:
				Debug.Log("--------AdSuccess");
				Singleton<EventLogger>.Instance.LogEvent ("interstitial_ad_show", "action","challenge_end-"+name);
				break;
			}

		}
		catch(System.Exception )
		{
			Debug.LogWarning("AdCallBack Error");
		}
	}

	void ShowDrawTheme() {
		_WinView.SetActive (false);
		_LoseView.SetActive (false);
		_DrawView.SetActive (true);
	}

	void ShowWinTheme() {
		Time.timeScale = 1.0f;
		_WinView.SetActive (true);
		_LoseView.SetActive (false);	
		_DrawView.SetActive (false);	
		// The win text adds an explicit plus sign. The lose text relies on the negative value's
		// own minus sign, for example -3.
		WinText.text = "+" + gameRecord.GapPoint;
	}

	void ShowLoseTheme() {
		_WinView.SetActive (false);
		_LoseView.SetActive (true);	
		_DrawView.SetActive (false);
		LoseText.text= gameRecord.GapPoint.ToString();
	}


}
