/*
 * Drives the in-game HUD of an adventure level: the countdown text and fill bar, score and combo
 * labels, the guide, the skin-unlock banner and background color flashes. The fill bar is moved
 * two ways. RefillTime animates it from empty to full in a coroutine and then calls back, while
 * ResetTime and ReduceTime set it directly. Both ways scale by maxtime, so ResetTime or RefillTime
 * must run first for ReduceTime to mean seconds. Tweens are built on first use with auto-kill off
 * and restarted on later calls, and the pause button goes through GameController's state.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AdventureUIHelper : MonoBehaviour
{
    private const float ANIM_FLASH_TIME = 1.6f;
    private const float UNLOCK_ANIM_TIME = 1.5f;
    /// <summary>
    /// Seconds a full bar stands for. It starts at 1 so ReduceTime has a nonzero divisor before any
    /// reset.
    /// </summary>
    private float maxtime = 1f;
    /// <summary>
    /// Lets only one grow-and-shrink pulse of the countdown block run at a time. ScaleNormalEnd
    /// clears it.
    /// </summary>
    private bool isScale = false;

    [SerializeField]
    private Image _StaticBackground;
    [SerializeField]
    private Text _SelfScoreTxt;
    [SerializeField]
    private Text _ComboTxt;
    [SerializeField]
    private Text _CountDownTxt;
    [SerializeField]
    private GameObject _CountDownBlock;
    [SerializeField]
    private Image _ImgFill;
    [SerializeField]
    private Text _Description;
    [SerializeField]
    private Text _TargetValue;
    [SerializeField]
    private Image _Star;
    [SerializeField]
    private GameObject _Score;
    [SerializeField]
    private Button _PauseBtn;
    [SerializeField]
    private Text _Guide;
    [SerializeField]
    private GameObject _PlayerScoreBlock;
    [SerializeField]
    private GameObject _TimeBlock;

    [Header("解锁篮球皮肤")]
    [SerializeField]
    private GameObject _UnlockRoot;
    [SerializeField]
    private Image _UnlockSkinImg;
    [SerializeField]
    private Image _UnlockBarBgImg;
    [SerializeField]
    private Image _UnlockSkinBgImg;
    [SerializeField]
    private Image _UnlockHook;
    [SerializeField]
    private Text _UnlockText;

    [SerializeField]
    private DOTweenAnimation ScoreRefreshAnimation;
    [SerializeField]
    private Sprite progressRed;
    [SerializeField]
    private Sprite progressNormal;

    private Tweener normalcolorTween;
    private Tweener specialcolorTween;
    private Sequence scoreTweenSequence;
    private Sequence unlockTweenSequence;

    private void Start()
    {
        UIEventListener.Get(_PauseBtn.gameObject).onClick = OnClickPause;
    }

    public void ShowDescription(string description)
    {
        _Description.text = description;
    }
    public void ShowTimeText(float timeInSecond)
    {
        // The parent is switched on when needed, so callers can push times before the block is
        // shown.
        if (_CountDownTxt.transform.parent.gameObject.activeInHierarchy == false)
        {
            _CountDownTxt.transform.parent.gameObject.SetActive(true);
        }

        // Values at or below 0.01 print as "0s" instead of "0.01s". For example, 0.004 gives "0s"
        // and 1.234 gives "1.23s".
        if (timeInSecond <= 0.01)
        {
            _CountDownTxt.text = "0s";
        }
        else
        {
            _CountDownTxt.text = string.Format("{0:F2}s", timeInSecond);
        }
    }

    /// <summary>
    /// Shows the text's parent with an empty label, but hides the countdown block itself.
    /// </summary>
    public void ActiveTimeText()
    {
        _CountDownTxt.transform.parent.gameObject.SetActive(true);
        _CountDownTxt.text = string.Empty;
        _CountDownBlock.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same formatting as ShowTimeText, but takes a double and never activates the parent.
    /// </summary>
    public void ShowLongTimeText(double timeInSecond)
    {
        if (timeInSecond <= 0.01)
        {
            _CountDownTxt.text = "0s";
        }
        else
        {
            _CountDownTxt.text = string.Format("{0:F2}s", timeInSecond);
        }
    }
    //设置最大时间
    public void ResetTime(float time)
    {
        maxtime = time;
        _ImgFill.fillAmount = 1;
    }
    //刷新时间滑条
    public void RefillTime(float time, EventHandler<EventArgs> onTimeFilled)
    {
        _ImgFill.fillAmount = 0;
        maxtime = time;
        // The coroutine runs on the GameController singleton, not on this component, so disabling
        // this object does not stop it.
        MonoSingleton<GameController>.Instance.StartCoroutine(FillTimeSlider(time, onTimeFilled));
    }

    private IEnumerator FillTimeSlider(float maxTime, EventHandler<EventArgs> onTimeFilled)
    {
        _ImgFill.fillAmount = 0;
        float beginTime = Time.unscaledTime;
        // Each frame the fill moves toward 1 by a lerp with factor 3 times the unscaled frame
        // delta, and by at least 0.007. For example, fill 0.5 with delta 0.016 gives 0.5 +
        // 0.5×0.048 = 0.524. Near the end the 0.007 floor takes over. The loop stops once within
        // 0.01 of full or past 1, and the line after it snaps the fill to exactly 1. Unscaled time
        // keeps it moving while timeScale is 0.
        while (_ImgFill.fillAmount < 1 && 1f - _ImgFill.fillAmount > 0.01)
        {
            var deltaFill = Mathf.Lerp(_ImgFill.fillAmount, 1, Time.unscaledDeltaTime * 3) - _ImgFill.fillAmount;
            _ImgFill.fillAmount += Mathf.Max(0.007f, deltaFill);
            // The label counts up from 0 to maxTime in step with the fill.
            ShowLongTimeText(maxTime * _ImgFill.fillAmount);
            yield return null;
        }
        _ImgFill.fillAmount = 1;
        ShowLongTimeText(maxTime * _ImgFill.fillAmount);
        float endTime = Time.unscaledTime;
        Logger.I("Total Time: " + (endTime - beginTime), "Logger");
        // The callback fires with this helper as sender, only after the bar is exactly full.
        if (onTimeFilled != null)
        {
            onTimeFilled(this, EventArgs.Empty);
        }
    }

    //减少剩余时间
    public void ReduceTime(float reduceTime)
    {
        // Turns seconds into a bar fraction. With maxtime 20, reducing 5 seconds removes 0.25.
        var decreaseFill = reduceTime / maxtime;
        _ImgFill.fillAmount -= decreaseFill;
    }

    // 时间滑动落后的时候换图
    public void SetImgFillToNormal()
    {
        // overrideSprite changes the drawn sprite without touching the assigned one.
        // SetImgFillToRed swaps it to the red sprite.
        _ImgFill.overrideSprite = progressNormal;
    }

    public void SetImgFillToRed()
    {
        _ImgFill.overrideSprite = progressRed;
    }

    public void DOTimeSliderShake()
    {
        if (isScale == false)
        {
            // Grows the block to 1.2 over 0.3 s and tints the text orange. ScaleBiggerEnd then
            // shrinks it back to 1 over 0.3 s, and ScaleNormalEnd clears isScale.
            _CountDownBlock.transform.DOScale(1.2f, 0.3f).OnComplete(ScaleBiggerEnd);
            _CountDownTxt.color = new Color32(0xff, 0x62, 0x30, 0xff);
            isScale = true;
        }
    }

    /// <summary>
    /// Public, so calling it directly also allows a new pulse to start.
    /// </summary>
    public void ScaleNormalEnd()
    {
        _CountDownTxt.color = Color.white;
        _CountDownTxt.transform.localScale = Vector3.one;
        isScale = false;
    }

    private void ScaleBiggerEnd()
    {
        _CountDownTxt.color = Color.white;
        _CountDownTxt.transform.localScale = Vector3.one;
        _CountDownBlock.transform.DOScale(1f, 0.3f).OnComplete(ScaleNormalEnd);
    }


    public void RefreshScore(string score)
    {
        // Only a changed value replays the label's DOTweenAnimation, so repeating the same score
        // does not retrigger it.
        if (_SelfScoreTxt.text != score)
        {
            _SelfScoreTxt.text = score;
            _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();
        }
    }

    public void Tap2Start()
    {
        // Runs when play begins. It restores timeScale to 1, plays the guide's Disappear trigger
        // and shows the score block.
        AdventureLevel currentLevel = AdventureManager.Instance.CurrentLevel;
        Time.timeScale = 1f;
        _Guide.GetComponentInParent<Animator>().SetTrigger("Disappear");
        _PlayerScoreBlock.SetActive(true);
        // BLOCK_NUMBER, STAR and BREAK_RING levels keep the time block hidden.
        if (currentLevel.AdventureSetting.Type != AdventureType.BLOCK_NUMBER && currentLevel.AdventureSetting.Type != AdventureType.STAR
            && currentLevel.AdventureSetting.Type != AdventureType.BREAK_RING)
        {
            _TimeBlock.SetActive(true);
        }
    }

    public void SetGuideText(string guide)
    {
        _Guide.text = guide;
    }

    public void RefreshCombo(int combo)
    {
        // The text is set even for 0, but the label is hidden unless combo is above zero.
        _ComboTxt.text = "COMBO  x" + combo;
        _ComboTxt.gameObject.SetActive(combo > 0);
    }

    public void InitTargetValue(string targetValue)
    {
        // Wrapped in a rich-text tag that forces opaque white.
        _TargetValue.text = "<color=#FFFFFFFF>" + targetValue + "</color>";
    }

    public void OnResultShow()
    {
        int len = gameObject.transform.childCount;
        // The loop starts at index 1, so the first child stays active and every later child is
        // hidden.
        for (int i = 1; i < len; ++i)//不关闭windows以外的界面
        {
            gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
    }

    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
        if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
            var enterTween = _UnlockRoot.transform.DOLocalMoveX(300, UNLOCK_ANIM_TIME / 3).SetEase(Ease.OutQuad).SetRelative();
            var outTween = _UnlockRoot.transform.DOLocalMoveX(-300, UNLOCK_ANIM_TIME / 3).SetEase(Ease.InQuad).SetRelative();
            // Relative moves: slide 300 units right over 0.5 s, hold 0.5 s, then slide 300 back
            // over 0.5 s, 1.5 s in total.
            unlockTweenSequence.Append(enterTween).AppendInterval(UNLOCK_ANIM_TIME / 3).Append(outTween).SetAutoKill(false).Pause();
        }
        _UnlockSkinImg.sprite = unlockSkinSprite;
        unlockTweenSequence.Restart();
    }

    public void DOSpecialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            // The target color is read once here, so later changes to BgNormalColor are not picked
            // up by this tween.
            specialcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine).SetAutoKill(false).Pause();
        }
        _StaticBackground.color = Singleton<BallParticleManager>.Instance.ToneColor;
        // The start value is reset to the current tone color before each restart, so the fade
        // always begins from the particle tone.
        specialcolorTween.ChangeStartValue(_StaticBackground.color);
        specialcolorTween.Restart();
    }

    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine).SetAutoKill(false).Pause();
        }
        // The background jumps to white before the fade. Unlike the special flash, the start value
        // is not changed here.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart();
    }

    private void OnClickPause(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // Opens the PauseView popup, then pauses the game if it is running.
        WindowUtil.ShowPopUpWindow("PauseView");
        TogglePause();
    }

    public void TogglePause()
    {
        // Only a playing game changes state, so a press at any other time leaves the state alone.
        if (MonoSingleton<GameController>.Instance.IsPlaying)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPause();
        }
    }


    public void StarChallengeChangePos()
    {
        _Star.gameObject.SetActive(true);
        // Moves the score's left edge to -40 and keeps its bottom offset, alongside showing the
        // star icon.
        _Score.GetComponent<RectTransform>().offsetMin = new Vector2(-40, _Score.GetComponent<RectTransform>().offsetMin.y);
    }
}
