/*
 * Popup for one challenge level that shows its name, description, best gap and three goal stars,
 * and either closes or starts that level. ShowDialog must be called before the start button works,
 * because it both stores the level and wires that button.
 */
using UnityEngine;
using RenveVel;
using UnityEngine.UI;
using DorneTra;
using PRIROLIOCore;

public class ChallengeDialog : MonoBehaviour {


	[SerializeField]
	Image Goal1;
	[SerializeField]
	Image Goal2;
	[SerializeField]
	Image Goal3;

	[SerializeField]
	Text Title;
	[SerializeField]
	Text Desc;
	[SerializeField]
	Text BestScore;
	
	[SerializeField]
	Button Close;
	[SerializeField]
	Button StartGame;
	[SerializeField]
	Sprite IdleStar;
	[SerializeField]
	Sprite ActiveStar;

	ChallengeLevel level;
	// Use this for initialization
	void Start () {
		UIEventListener.Get(Close.gameObject).onClick = this.CloseDialog;

	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void ShowDialog(ChallengeLevel level){
		this.level=level;
		Title.text=level.LevelName;
		Desc.text=level.LevelDesc;
		BestScore.text=level.BestScore;

		UIEventListener.Get(StartGame.gameObject).onClick = this.EnterGame;
		// A star is active when the level's stored game record meets that goal's threshold.
		Goal1.sprite = level.Goal1Complete>0 ? ActiveStar : IdleStar;
		Goal2.sprite = level.Goal2Complete>0 ? ActiveStar : IdleStar;
		Goal3.sprite = level.Goal3Complete>0 ? ActiveStar : IdleStar;
	}
	void CloseDialog(GameObject go){
		WindowUtil.CloseWindow(this.gameObject);
	}

	/// <summary>
	/// Sets the challenge mode and the current level before leaving. Assigning CurrentLevel also
	/// pushes this level's AI level into the AI setting, so it must come before the main scene
	/// loads.
	/// </summary>
	void EnterGame(GameObject go){
		Singleton<UserDataManager>.Instance.CurrentPattern = PRIROLIOGameModel.Challenge;
		Singleton<ChallengeManager>.Instance.CurrentLevel=level;
		WindowUtil.CloseWindow(this.gameObject);
		PRIROLIOSceneManager.LoadMainScene ();
	}
}
