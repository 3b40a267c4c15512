/*
 * One cell of the challenge grid. LoadView fills the index label, background and three stars from
 * a ChallengeLevel. Tapping an unlocked cell opens the ChallengeDialog popup filled with that
 * level.
 */
using UnityEngine;
using RenveVel;
using UnityEngine.UI;
using PRIROLIOCore;
using DorneTra;

public class ChallengeItemView : MonoBehaviour {

	ChallengeLevel Level;
	[SerializeField]
	Image BackGround;

	[SerializeField]
	Image Goal1;
	[SerializeField]
	Image Goal2;
	[SerializeField]
	Image Goal3;
	[SerializeField]
	Text LevelIndex;

	[SerializeField]
	Button EnterGame;


	[Space(20f)]
	[SerializeField]
	Sprite LockBg;
	[Space(20f)]
	[SerializeField]
	Sprite UnlockBg;
	[SerializeField]
	Sprite LockStar;
	[SerializeField]
	Sprite UnlockStar;
	[SerializeField]
	Sprite ActiveStar;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadView(ChallengeLevel Level){
		this.Level=Level;
		LevelIndex.text=Level.ChallengeSetting.index.ToString();
		// A level is unlocked when its index is at most CommonDataManager.LastUnlockLevel.
		bool unlocked=Singleton<ChallengeManager>.Instance.LevelUnlocked(Level.ChallengeSetting.index);
		BackGround.sprite= unlocked ? UnlockBg : LockBg;


		// Locked cells show locked stars whatever their record says, and no click handler is
		// attached to them here.
		if(!unlocked){
			Goal1.sprite = LockStar;
			Goal2.sprite = LockStar;
			Goal3.sprite=  LockStar;
		}else{
			// Unlocked cells distinguish met goals (active star) from unmet ones (unlocked star).
			Goal1.sprite = Level.Goal1Complete>0 ? ActiveStar : UnlockStar;
			Goal2.sprite = Level.Goal2Complete>0 ? ActiveStar : UnlockStar;
			Goal3.sprite = Level.Goal3Complete>0 ? ActiveStar : UnlockStar;
			UIEventListener.Get(EnterGame.gameObject).onClick=ShowChallengeDialog;
		}

	}

	public void EnterChallengeGame(GameObject go){
	}
	public void ShowChallengeDialog(GameObject go){

		// The popup is opened by name and must carry a ChallengeDialog component. ShowDialog then
		// fills it with this cell's stored level.
		GameObject dialog = WindowUtil.ShowPopUpWindow ("ChallengeDialog");

		ChallengeDialog challengeDialog = dialog.GetComponent<ChallengeDialog> ();
		challengeDialog.ShowDialog (Level);
	}
}
