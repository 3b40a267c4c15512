/*
 * Drives the HUD of the classic single-player mode through widgets looked up by name in a
 * dictionary the owner passes in. The constructor resolves every widget reference once, so each
 * name it reads must be present or construction throws KeyNotFoundException. The owner then calls
 * into it for a shrinking time bar, background color flashes, a slide-in unlock banner, a floating
 * delta-score text, and the score, combo and progress-bar display. Tweens and sequences are built
 * on first use with autokill off, kept paused, and restarted on every later call. The static
 * personal-best flag is shared with the owner and cleared by each construction.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using BSKCore;
using RenveVel;
public class ClassicUIHelper
{
    /// <summary>
    /// Must be assigned before RefreshScore runs, since that method reads its score and combo
    /// count.
    /// </summary>
    [HideInInspector]
    public GoalSetting playerGoalSetting;
    private const float ANIM_FLASH_TIME = 1.6f;
    private const float UNLOCK_ANIM_TIME = 1.5f;
    private const string DELTA_SCORE_TXT = "+ {0}";
    private Image _StaticBackground;
    private GameObject _SelfScoreTxt;
    private Text _DeltaTxt;
    private Text _SelfComboTxt;
    private Text _CountDownTxt;
    private GameObject _CountDown;
    private GameObject _TimeSlider;

    private Dictionary<string, GameObject> allObjects;
    private Image _ImgFill;
    /// <summary>
    /// Full length of the time bar, in the same units ReduceTime receives; the fill is the
    /// remaining fraction of it. It starts at 1, so a ReduceTime before ResetTime subtracts the raw
    /// amount.
    /// </summary>
    private float maxtime = 1f;
    /// <summary>
    /// True while the grow-then-shrink pulse is running, so repeated shake calls do not stack scale
    /// tweens.
    /// </summary>
    private bool isScale;

    /// <summary>
    /// Both sprites are loaded from Resources on first use and cached here.
    /// </summary>
    private Sprite progressRed;
    private Sprite progressNormal;

    private GameObject _UnlockRoot;
    private Image _UnlockSkinImg;
    private Image _UnlockBarBgImg;
    private Image _UnlockSkinBgImg;
    private Image _UnlockHook;
    private Text _UnlockText;

    private Color _ScoreBreakColor = ColorUtils.GetColorFromString("#AA67FF");
    private Color _ScoreNormalColor = ColorUtils.GetColorFromString("#00C1EA");

    /// <summary>
    /// Makes the Self2World animator trigger fire at most once per helper.
    /// </summary>
    private bool self2World = false;
    private Image _LocalScoreSlider;
    private Text _LocalRate;
    private Image _WorldScoreSlider;
    private Text _WorldRate;
    private DG.Tweening.Tweener normalcolorTween;
    private DG.Tweening.Tweener specialcolorTween;
    private DG.Tweening.Tweener breakcolorTween;

    private Sequence scoreTweenSequence;

    private Sequence unlockTweenSequence;
    /// <summary>
    /// Static so ClassicView can read it without an instance; once set it stays set until the next
    /// helper is constructed.
    /// </summary>
    public static bool isBestSelfScoreBreak = false;

    public ClassicUIHelper(Dictionary<string, GameObject> allObjects)
    {
        this.allObjects = allObjects;
        InitView();
    }
    private void InitView()
    {
        _StaticBackground = allObjects["StaticBg"].GetComponent<Image>();
        _SelfScoreTxt = allObjects["SelfScore"];
        _DeltaTxt = allObjects["TextDeltaScore"].GetComponent<Text>();
        _SelfComboTxt = allObjects["SelfCombo"].GetComponent<Text>();
        _CountDownTxt = allObjects["TextTime"].GetComponent<Text>();

        _CountDown = allObjects["TimeCountDownBg"];
        _TimeSlider = allObjects["TimeSlider"];
        _ImgFill = allObjects["ImgFill"].GetComponent<Image>();

        _UnlockRoot = allObjects["UnlockBlock"];
        _UnlockSkinImg = allObjects["UnlockIcon"].GetComponent<Image>();
        _UnlockBarBgImg = allObjects["UnlockBg"].GetComponent<Image>();
        _UnlockSkinBgImg = allObjects["UnlockIconBg"].GetComponent<Image>();
        _UnlockHook = allObjects["UnlockHook"].GetComponent<Image>();
        _UnlockText = allObjects["UnlockDesc"].GetComponent<Text>();
        _LocalScoreSlider = allObjects["FillScore_Local"].GetComponent<Image>();
        _WorldScoreSlider = allObjects["FillScore"].GetComponent<Image>();
        _LocalRate = allObjects["Rate_Local"].GetComponent<Text>();
        _WorldRate =allObjects["Rate_World"].GetComponent<Text>();
        isBestSelfScoreBreak = false;
        // Personal progress starts as "0/best" with both bars empty.
        _LocalRate.text = "0/" + CommonDataManager.Instance.BestScore;
        _LocalScoreSlider.fillAmount = 0;
        _WorldScoreSlider.fillAmount = 0;

    }

    /// <summary>
    /// Sets the new full length and jumps the bar to full at once, with no animation and no
    /// callback, unlike RefillTime.
    /// </summary>
    public void ResetTime(float time)
    {
        maxtime = time;
        _ImgFill.fillAmount = 1;
    }
    public void RefillTime(float time, System.EventHandler<System.EventArgs> onTimeFilled)
    {

        maxtime = time;
        // Started on the GameController instance because this plain class cannot start coroutines
        // itself.
        GameController.Instance.StartCoroutine(FillTimeSlider(onTimeFilled));
    }
    /// <summary>
    /// Animates the bar back to full, then calls the callback once the fill has arrived.
    /// </summary>
    IEnumerator FillTimeSlider(System.EventHandler<System.EventArgs> onTimeFilled)
    {
        float beginTime = Time.unscaledTime;
        // Loops until the gap to full is 0.01 or less.
        while (_ImgFill.fillAmount < 1 && (1 - _ImgFill.fillAmount) > 0.01)
        {
            // Each frame closes a share of the remaining gap (unscaled delta times 3), so the fill
            // eases out and ignores Time.timeScale. At fill 0.5 and a 1/60 s frame the step is 0.5
            // x 0.05 = 0.025. Near the top the floor of 0.007 below takes over, so the fill cannot
            // crawl forever.
            float deltaFill = Mathf.Lerp(_ImgFill.fillAmount, 1, Time.unscaledDeltaTime * 3) - _ImgFill.fillAmount;
            _ImgFill.fillAmount += Mathf.Max(0.007f, deltaFill);
            yield return null;
        }
        // Snaps to exactly 1, since the loop stops within 0.01 of full.
        _ImgFill.fillAmount = 1;
        float endTime = Time.unscaledTime;
        Logger.I("Total Time: " + (endTime - beginTime), "Logger");
        if (onTimeFilled != null)
        {
            // Invoked with this helper as the sender and empty event args.
            onTimeFilled(this, System.EventArgs.Empty);
        }
    }
    public void ReduceTime(float reduceTime)
    {
        // Converts an amount into a fraction of maxtime: with maxtime 270, reducing by 0.5 removes
        // about 0.00185 of the bar. Unity clamps fillAmount to 0..1, so the bar stops at empty.
        float delta = reduceTime / maxtime;
        _ImgFill.fillAmount -= delta;
    }



    public void SetImgFillToNormal()
    {
        if (progressNormal == null)
        {
            // The loaded asset is cast to SpriteModel and its Value taken; it is set as
            // overrideSprite, so the image's own sprite is left unchanged.
            progressNormal = (Resources.Load("Configs/Sprites/NormalProgress") as SpriteModel).Value;
        }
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

    /// <summary>
    /// Pulses the bar to scale 1.2 over 0.3 s and back to 1 over 0.3 s; isScale is cleared only
    /// when the shrink finishes.
    /// </summary>
    public void DOTimeSliderShake()
    {
        if (!isScale)
        {
            _TimeSlider.transform.DOScale(1.2f, 0.3f).OnComplete(ScaleBiggerEnd);
            isScale = true;
        }
    }

    void ScaleBiggerEnd()
    {
        _TimeSlider.transform.DOScale(1f, 0.3f).OnComplete(ScaleNormalEnd);
    }
    private void ScaleNormalEnd()
    {
        isScale = false;
    }

    public void ShowTimeText(int timeInSecond)
    {
        if (!_CountDown.activeInHierarchy)
        {
            _CountDown.SetActive(true);
        }

        // Minutes and seconds, each padded to two digits: 75 gives "01:15".
        _CountDownTxt.text = string.Format("{0:00}:{1:00}", timeInSecond / 60, timeInSecond % 60);
    }
    public void ShowPlus()
    {

    }
    /// <summary>
    /// The banner slides 300 units right over a third of 1.5 s, holds for a third, then slides 300
    /// back. Relative moves return it to where it started. Each call swaps the icon and restarts
    /// from the beginning, cutting short any banner still showing.
    /// </summary>
    public void DOUnlockBarTransition(Sprite unlockSkinSprite)
    {
        if (unlockTweenSequence == null)
        {
            unlockTweenSequence = DOTween.Sequence();
            Tween inTween = _UnlockRoot.transform.DOLocalMoveX(300, UNLOCK_ANIM_TIME / 3).SetEase(Ease.OutQuad).SetRelative(true);
            Tween outTween = _UnlockRoot.transform.DOLocalMoveX(-300, UNLOCK_ANIM_TIME / 3).SetEase(Ease.InQuad).SetRelative(true);
            unlockTweenSequence.Append(inTween).AppendInterval(UNLOCK_ANIM_TIME / 3).Append(outTween).SetAutoKill(false).Pause();
        }
        _UnlockSkinImg.sprite = unlockSkinSprite;
        unlockTweenSequence.Restart();
    }
    /// <summary>
    /// All three flashes tween the background to the environment's normal color over 1.6 s and
    /// differ only in the starting color. ChangeStartValue makes this one start from the current
    /// particle tone color on every call.
    /// </summary>
    public void DOSpecialBGColorTransition()
    {
        if (specialcolorTween == null)
        {
            specialcolorTween = _StaticBackground.DOColor(GameController.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false);
            specialcolorTween.Pause();
        }
        _StaticBackground.color = Singleton<BallParticleManager>.Instance.ToneColor;
        specialcolorTween.ChangeStartValue(_StaticBackground.color);
        specialcolorTween.Restart();

    }

    public void DONormalBGColorTransition()
    {

        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(GameController.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false);
            normalcolorTween.Pause();
        }
        // The normal flash starts from white.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart();
    }
    public void DoScoreBreakBgColorTransition()
    {
        if (breakcolorTween == null)
        {
            breakcolorTween = _StaticBackground.DOColor(GameController.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            breakcolorTween.SetAutoKill(false);
            breakcolorTween.Pause();
        }
        // The record-break flash starts from the purple break color.
        _StaticBackground.color = _ScoreBreakColor;
        breakcolorTween.Restart();
    }

    /// <summary>
    /// Shows "+ n". The sequence moves the text to local y 60 over 0.8 s, fades it out over 0.5 s,
    /// then OnDeltaTxtComplete hides it again.
    /// </summary>
    public void AddScore(int deltaScore)
    {
        Color originFade = _DeltaTxt.color;

        _DeltaTxt.color = originFade;
        _DeltaTxt.text = string.Format(DELTA_SCORE_TXT, deltaScore);

        if (scoreTweenSequence == null)
        {
            scoreTweenSequence = DOTween.Sequence();
            Tween mTween = _DeltaTxt.transform.DOLocalMoveY(60, 0.8f);
            Tween fTween = _DeltaTxt.DOFade(0, 0.5f);
            scoreTweenSequence.Append(mTween).Append(fTween).OnComplete(OnDeltaTxtComplete).SetAutoKill(false).Pause();
        }
        _DeltaTxt.gameObject.SetActive(true);
        scoreTweenSequence.Restart();

    }
    private void OnDeltaTxtComplete()
    {

        // Puts the text back in place and restores full alpha (the three-argument Color has alpha
        // 1), so the next restart starts visible.
        _DeltaTxt.transform.localPosition = new Vector3(-5, 0, 0);
        Color originFade = _DeltaTxt.GetComponent<Text>().color;
        _DeltaTxt.GetComponent<Text>().color = new Color(originFade.r, originFade.g, originFade.b);
        _DeltaTxt.gameObject.SetActive(false);
    }
    /// <summary>
    /// Combo text is hidden while the count is 0. After the record break, both texts are wrapped in
    /// rich-text color tags that match the break color. The score object's DOTweenAnimation is then
    /// replayed.
    /// </summary>
    public void RefreshScore()
    {
        if (!isBestSelfScoreBreak)
        {
            _SelfComboTxt.text = "COMBO  x" + playerGoalSetting.CleanCount;
            _SelfComboTxt.gameObject.SetActive(playerGoalSetting.CleanCount > 0);
            _SelfScoreTxt.GetComponent<Text>().text = playerGoalSetting.currentScore.ToString();
        }
        else
        {
            _SelfComboTxt.text = string.Format("<color=#AA67FF>{0}</color><color=#AA67FF>{1}</color>", "COMBO  x", playerGoalSetting.CleanCount.ToString());
            _SelfComboTxt.gameObject.SetActive(playerGoalSetting.CleanCount > 0);
            _SelfScoreTxt.GetComponent<Text>().text = string.Format("<color=#AA67FF>{0}</color>", playerGoalSetting.currentScore.ToString());
        }

        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart(false);
    }
    public void RefreshScoreProcess()
    {

        // A break needs the current score to reach the best and also exceed 90. With a best of 50,
        // it happens at 91. Nothing here clears the flag, so the else branch runs only before the
        // break.
        if (ScoreController.Instance.CurrentScore >= CommonDataManager.Instance.BestScore && ScoreController.Instance.CurrentScore > 90)
        {
            isBestSelfScoreBreak = true;
            if (!self2World)
            {
                // Switches the progress display from the personal bar to the world bar, once.
                allObjects["ScoreProcess"].GetComponent<Animator>().SetTrigger("Self2World");
                self2World = true;
            }
            _SelfScoreTxt.GetComponent<Text>().color = _ScoreBreakColor;
            _SelfComboTxt.color = _ScoreBreakColor;
            allObjects["TextPlusScore"].GetComponent<Text>().color = _ScoreBreakColor;
            allObjects["TextPlusBall"].GetComponent<Text>().color = _ScoreBreakColor;

        }
        else
        {
            allObjects["TextPlusScore"].GetComponent<Text>().color = _ScoreNormalColor;
            allObjects["TextPlusBall"].GetComponent<Text>().color = _ScoreNormalColor;
        }

        // Before the break the bar shows progress toward the personal best, after it progress
        // toward the world best. A best of 0 counts as 1, so the fill is empty at 0 and full above.
        if (!isBestSelfScoreBreak)
        {
            _LocalRate.text = ScoreController.Instance.CurrentScore + "/" + CommonDataManager.Instance.BestScore;
            _LocalScoreSlider.fillAmount = (float)ScoreController.Instance.CurrentScore / Mathf.Max(1, CommonDataManager.Instance.BestScore);
        }
        else
        {
            _WorldRate.text = ScoreController.Instance.CurrentScore + "/" + CommonDataManager.Instance.WorldHighestScore;
            _WorldScoreSlider.fillAmount = (float)ScoreController.Instance.CurrentScore / CommonDataManager.Instance.WorldHighestScore;
        }
      
    }
}
