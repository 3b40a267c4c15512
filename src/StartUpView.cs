/*
 * Runs the PvP intro. Init moves and shrinks the player and enemy icons over 2 s, fades the VS
 * image and text over 3 s and fades both score texts to white over 4 s. The owner calls
 * CountDownTime repeatedly. It shows a 3-second countdown in the VS text and sends the start-game
 * notification once when the count reaches 0.
 */
using System.Collections.Generic;
using BSKCore;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StartUpView
{
	private GameObject _EnemyIcon;
	private GameObject _PlayerIcon;
	private Image _VSIcon;
	private Text _VSCountDown;

	private Text _PlayerScore;
	private Text _EnemyScore;


	private Dictionary<string, GameObject> allObjects;

	private double startTime;
	private int currentTime;
	private int maxTime = 3;
	private bool isAnimateDone = false;

	/// <summary>
	/// The dictionary must contain every key read in InitView before Init is called.
	/// </summary>
	public StartUpView (Dictionary<string, GameObject> allObjects)
	{
		this.allObjects = allObjects;
	}

	public void Init() {
		InitView ();
		RectTransform rectTransform = new RectTransform ();
		TransformPlayer ();
		TransformEnemy ();
		TransformVS ();
		TransformScore ();
	}

	private void InitView() {

		_EnemyIcon = allObjects ["EnemyIcon"];
		_PlayerIcon = allObjects ["PlayerIcon"];
		_VSIcon = allObjects ["VSIcon"].GetComponent<Image> ();
		_VSCountDown = allObjects ["TextVS"].GetComponent<Text> ();
		_VSCountDown.text = "VS";

		_PlayerScore = allObjects ["SelfScore"].GetComponent<Text> ();
		_EnemyScore = allObjects["TxtEnemyScore"].GetComponent<Text>();
	}

	private void TransformPlayer() {
		// The player icon moves to (-285, 450) and shrinks to about 0.625 of its size over 2 s.
		// The enemy icon mirrors it at x = 285.
		_PlayerIcon.GetComponent<Image> ().rectTransform.DOLocalMove(new Vector3 (-285, 450, 0) , 2);
		_PlayerIcon.GetComponent<Image> ().rectTransform.DOScale (new Vector3 (0.625f, 0.6262626f, 1),2);

	}

	private void TransformEnemy() {
		_EnemyIcon.GetComponent<Image> ().rectTransform.DOLocalMove (new Vector3 (285, 450, 0), 2);
		_EnemyIcon.GetComponent<Image> ().rectTransform.DOScale (new Vector3 (0.625f, 0.6262626f, 1), 2);
	}

	private void TransformVS() {
		// The VS image is deactivated once its fade ends.
		_VSIcon.DOFade (0, 3).OnComplete(FadeComplete);
		_VSCountDown.DOFade (0, 3);
	}

	private void FadeComplete() {
		_VSIcon.gameObject.SetActive (false);
	}

	private void TransformScore() {
		// Opaque white, so the score texts fade in to full visibility.
		Color color = new Color(1f, 1f, 1f, 1f);
		_PlayerScore.DOColor (color, 4);
		_EnemyScore.DOColor (color, 4);
	}


	public void CountDownTime() {
		// After the start notification has been sent, later calls return at once, so it is sent
		// only once.
		if (isAnimateDone) {
			return;
		}
		if (startTime == 0) {
			startTime = Time.time;
		}
		double deltaTime = Time.time - startTime;
		if (deltaTime <= maxTime) {
			// For example, 1.3 s after the first call gives (int)(3 - 1.3) = 1. Any time after 2 s
			// gives 0, so the game starts about 2 s in, before the 3 s VS fade has finished.
			currentTime = (int)(maxTime - Time.time + startTime);
			_VSCountDown.text = string.Format ("{0}", currentTime);
		}

		if (currentTime == 0 && !isAnimateDone) {
			isAnimateDone = true;
			NotificationController.Instance.SendNotification (BSKNotification.NOTIFICATION_START_GAME);
		}
	}
}
