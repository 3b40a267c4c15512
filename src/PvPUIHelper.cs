/*
 * Drives the PvP heads-up display from objects looked up by name in a dictionary passed to the
 * constructor. It covers the time slider, the mm:ss countdown text, the progress fill sprite, the
 * skin unlock banner, the background colour flash, the floating "+N" score text and the combo and
 * score labels. Each tween is built on first use, kept alive with SetAutoKill(false) and paused,
 * then restarted on every later call, so one instance is reused for the whole match. The goal
 * settings must be assigned before RefreshScore runs.
 */
using BSKCore;
using RenveVel;
using Config;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PvPUIHelper
{
	[HideInInspector]
	public GoalSetting playerGoalSetting;

	[HideInInspector]
	public GoalSetting aiGoalSetting;


	private Image _StaticBackground;
	
	private GameObject _SelfScoreTxt;

	private Text _DeltaTxt;

	private Text _SelfComboTxt;
	
	private Text _CountDownTxt;

	private GameObject TimeCountDown;

	private GameObject _TimeSlider;
	
	private Dictionary<string, GameObject> allObjects;
    private Image _ImgFill;

    /// <summary>
    /// Once set, DOTimeSliderShake does nothing more, and only ScaleNormalEnd clears it.
    /// </summary>
    private bool isScale = false;
	private const float ANIM_FLASH_TIME = 1.6f;
  	private const float UNLOCK_ANIM_TIME = 1.5f;
	/// <summary>
	/// For example, 3 is shown as "+ 3".
	/// </summary>
	private const string DELTA_SCORE_TXT = "+ {0}";

    private Sprite progressRed;
    private Sprite progressNormal;

    private GameObject _UnlockRoot;
    private Image _UnlockSkinImg;
    private Image _UnlockBarBgImg;
    private Image _UnlockSkinBgImg;
    private Image _UnlockHook;
    private Image _AISkin;
    private Image _PlayerSkin;

    private Tweener normalcolorTween;
    private Tweener specialcolorTween;
    private Sequence scoreTweenSequence;
    private Sequence unlockTweenSequence;

	/// <summary>
	/// Every key read in InitView must be present, or the dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public PvPUIHelper (Dictionary<string,GameObject> allObjects)
	{
		this.allObjects = allObjects;
		InitView ();
	}

	private void InitView(){
		_StaticBackground = allObjects ["StaticBg"].GetComponent<Image> ();
		_SelfScoreTxt = allObjects ["SelfScore"];
		_DeltaTxt = allObjects ["TextDeltaScore"].GetComponent<Text> ();
        _SelfComboTxt = allObjects["SelfCombo"].GetComponent<Text>();
        _CountDownTxt = allObjects ["TextTime"].GetComponent<Text> ();
		TimeCountDown = allObjects ["TimeCountDown"];
		_TimeSlider = allObjects ["TimeSlider"];
		_ImgFill = allObjects["ImgFill"].GetComponent<Image>();
		_UnlockRoot = allObjects["UnlockBlock"];
		_UnlockSkinImg = allObjects["UnlockIcon"].GetComponent<Image>();
		_UnlockBarBgImg = allObjects["UnlockBg"].GetComponent<Image>();
		_UnlockSkinBgImg = allObjects["UnlockIconBg"].GetComponent<Image>();
		_UnlockHook = allObjects["UnlockHook"].GetComponent<Image>();
        _AISkin = allObjects["AISkin"].GetComponent<Image>();
        _PlayerSkin = allObjects["PlayerSkin"].GetComponent<Image>();
        // Skin sprites are read once here, so a skin change later in the match is not shown.
        _AISkin.sprite = Singleton<BallSkinManager>.Instance.AIBallSkin;
        _PlayerSkin.sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
	}

	public void ResetTime(float time)
	{
		// The maximum is set before the value, because the Slider clamps its value to the old
		// maximum otherwise.
		_TimeSlider.GetComponent<Slider>().maxValue = time;
		_TimeSlider.GetComponent<Slider>().value = time;
	}

	
	public void ReduceTime(float reduceTime)
    {
        // The Slider clamps at its minimum, so extra reductions after time runs out have no
        // effect.
        _TimeSlider.GetComponent<Slider>().value -= reduceTime;
    }

    public void SetImgFillToNormal()
    {
        if (progressNormal == null)
        {
            // The sprite is loaded once and cached. If the asset is missing or is not a
            // SpriteModel, the cast gives null and reading Value throws.
            progressNormal = (Resources.Load("Configs/Sprites/NormalProgress") as SpriteModel).Value;
        }
        // overrideSprite changes what is drawn and leaves the Image's sprite field as it was.
        _ImgFill.overrideSprite = progressNormal;
    }

    public void SetImgFillToRed()
    {
        if (progressRed == null)
        {
            progressRed = (Resources.Load("Configs/Sprites/AlertProgress") as SpriteModel).Value;
        }
        _ImgFill.overrideSprite = progressRed;
    }
    
    public void DOTimeSliderShake()
    {
        if (!isScale)
        {
            TimeCountDown.GetComponent<DOTweenAnimation>().DORestart();
            // Turns the countdown label orange-red the first time the shake plays.
            TimeCountDown.GetComponent<Text>().color = new Color32(255, 98, 48, 255);
            isScale = true;
        }
    }

    private void ScaleBiggerEnd()
    {
        _CountDownTxt.transform.DOScale(1, 1f).OnComplete(ScaleNormalEnd);
    }

    private void ScaleNormalEnd()
    {
        isScale = false;
    }

    public void ShowTimeText(int timeInSecond)
    {
        // For example, 125 seconds becomes "02:05".
        _CountDownTxt.text = string.Format("{0:00}:{1:00}", timeInSecond / 60, timeInSecond % 60);
    }


    public void ShowPlus()
    {
        
    }

    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
		if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
			// SetRelative makes both moves offsets, so the banner slides 300 units right, waits
			// 0.5 s, slides back and ends where it started. The total of 1.5 s matches
			// UNLOCK_ANIM_TIME.
			Tween firstTween = _UnlockRoot.transform.DOLocalMoveX(300, 0.5f).SetEase(Ease.OutQuad).SetRelative();
			Tween lastTween = _UnlockRoot.transform.DOLocalMoveX(-300, 0.5f).SetEase(Ease.InQuad).SetRelative();
			unlockTweenSequence.Append(firstTween).AppendInterval(0.5f).Append(lastTween).SetAutoKill(false).Pause();
        }
        _UnlockSkinImg.sprite = unlockSkinSprite;
        // Restarting while the banner is still animating replays the sequence from its beginning
        // with the new sprite.
        unlockTweenSequence.Restart(true);
    }

    public void DOSpecialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            // The end colour is read from the environment config only once, when the tween is
            // first built.
            specialcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false).Pause();
        }
        _StaticBackground.color = Singleton<BallParticleManager>.Instance.ToneColor;
        // The start value is reset to the current tone colour on each call, so the flash always
        // begins from the latest particle tone.
        specialcolorTween.ChangeStartValue(_StaticBackground.color);
        specialcolorTween.Restart(true);
    }
    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false).Pause();
        }
        // The normal flash starts from white and fades to the background colour over
        // ANIM_FLASH_TIME.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart(true);
    }

    public void AddScore(int deltaScore)
    {
        Color textColor = _DeltaTxt.color;
        _DeltaTxt.color = textColor;
        _DeltaTxt.text = string.Format(DELTA_SCORE_TXT, deltaScore);
        if (scoreTweenSequence == null)
        {
            scoreTweenSequence = DOTween.Sequence();
            // DOLocalMoveY moves to an absolute local Y of 60, not by 60. The text rises for 0.8 s
            // and then fades for 0.5 s.
            Tween firstTween = _DeltaTxt.transform.DOLocalMoveY(60, 0.8f);
            Tween lastTween = _DeltaTxt.DOFade(0, 0.5f);
            scoreTweenSequence.Append(firstTween).Append(lastTween);
            scoreTweenSequence.OnComplete(OnDeltaTxtComplete);
            scoreTweenSequence.SetAutoKill(false).Pause();
        }
        _DeltaTxt.gameObject.SetActive(true);
        // A new score during the animation restarts the rise and fade from the beginning.
        scoreTweenSequence.Restart(true);
    }

    private void OnDeltaTxtComplete()
    {
		// Puts the text back to its resting position and full alpha, because new Color(r, g, b)
		// sets alpha to 1. This undoes the rise and the fade before the next restart.
		_DeltaTxt.transform.localPosition = new Vector3(-5, 0, 0);
        Text deltaText = _DeltaTxt.GetComponent<Text>();
        Color originColor = deltaText.color;
        deltaText.color = new Color(originColor.r, originColor.g, originColor.b);
        _DeltaTxt.gameObject.SetActive(false);
    }

    public void RefreshScore()
    {
        // For example, a CleanCount of 3 shows "Combo  x3". At 0 the label is hidden.
        _SelfComboTxt.text = "Combo  x" + playerGoalSetting.CleanCount;
        _SelfComboTxt.gameObject.SetActive(playerGoalSetting.CleanCount > 0);
        _SelfScoreTxt.GetComponent<Text>().text = playerGoalSetting.currentScore.ToString();
        // Replays the score object's inspector-configured DOTween animation on each refresh.
        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();

    }

    public void UpdateOpponentScore()
    {
    }
}
