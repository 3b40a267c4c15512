/*
 * Drives the event-mode HUD built from named scene objects: a time bar, a countdown label, a
 * floating score delta, score and combo labels, a rank notice and background colour flashes. The
 * constructor resolves every object by key at once, and the other methods then change only those
 * cached references. The time bar works in fractions of maxtime: ResetTime or RefillTime set it,
 * and ReduceTime turns seconds into fill lost. Most colour and score animations are built once as
 * paused DOTween tweens that are kept alive and restarted on each call. Combo text reads
 * playerGoalSetting, so that field must be set before any refresh that shows the combo.
 */
using BSKCore;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;


public class EventUIHelper 
{
    private const float ANIM_FLASH_TIME = 1.6f;
    private const float UNLOCK_ANIM_TIME = 1.5f;
    private const string DELTA_SCORE_TXT = "+ {0}";

    [HideInInspector]
    public GoalSetting playerGoalSetting;

    Image _StaticBackground;
    GameObject _SelfScoreTxt;
    Text _DeltaTxt;
    Text _SelfComboTxt;
    //  Count Down
    Text _CountDownTxt;
    GameObject _CountDown;

    //  Time Limit
    GameObject _TimeSlider;

    //  Rank Notify
    GameObject _RankNotifyRoot;
    Image _RankNotifyImage;
    Text _RankNotifyText;

    private Dictionary<string, GameObject> allObjects;

    private Image _ImgFill;

    private GameObject _PreImageHolder;
    private Text _Description;

    /// <summary>
    /// Because InitView runs here, the dictionary must already hold every key it reads, or
    /// construction fails with a KeyNotFoundException.
    /// </summary>
    public EventUIHelper(Dictionary<string, GameObject> allObjects)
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
        _PreImageHolder = allObjects["ImageHolder"];
        _RankNotifyRoot = allObjects["RankNotify"];
        _RankNotifyImage = allObjects["RankIcon"].GetComponent<Image>();
        _RankNotifyText = allObjects["RankText"].GetComponent<Text>();
        _Description = allObjects["Description"].GetComponent<Text>();
    }

    

    #region --------------Time------------

    /// <summary>
    /// Defaults to 1 so ReduceTime never divides by zero before a time is set; with the default,
    /// reducing by 0.25 removes a quarter of the bar.
    /// </summary>
    private float maxtime = 1f;
    public void ResetTime(float time)
    {
        this.maxtime = time;
        _ImgFill.fillAmount = 1;
    }

    /// <summary>
    /// Unlike ResetTime, this does not jump the fill to 1 but animates it up from where it is. The
    /// coroutine runs on GameController because this class is not a MonoBehaviour.
    /// </summary>
    public void RefillTime(float time, EventHandler<EventArgs> onTimeFilled)
    {
        this.maxtime = time;
        MonoSingleton<GameController>.Instance.StartCoroutine(FillTimeSlider(onTimeFilled));
    }

    IEnumerator FillTimeSlider(EventHandler<EventArgs> onTimeFilled)
    {
        var beginTime = Time.unscaledTime;
        // Each frame closes part of the gap to full, scaled by unscaledDeltaTime times 3, but by
        // at least 0.007, so the loop always ends. Example at 60 fps from 0.5: the gap is 0.5 and
        // the step is about 0.025. Near 0.98 the step would be 0.001, so the 0.007 floor applies.
        // Unscaled time keeps it moving while timeScale is 0.
        while (_ImgFill.fillAmount < 1 && 1 - _ImgFill.fillAmount > 0.01)
        {
            var deltaFill = Mathf.Lerp(_ImgFill.fillAmount, 1f, Time.unscaledDeltaTime * 3f) - _ImgFill.fillAmount;
            _ImgFill.fillAmount += Mathf.Max(0.007f, deltaFill);
            Logger.I("Delta Time: " + _ImgFill.fillAmount);
            yield return null;
        }
        // The loop stops within 0.01 of full, so the fill is snapped to exactly 1 before the
        // callback gets this helper as sender.
        _ImgFill.fillAmount = 1;
        var endTime = Time.unscaledTime;
        Logger.I("Total Time: " + (endTime - beginTime));

        if (onTimeFilled != null)
        {
            onTimeFilled(this, EventArgs.Empty);
        }
    }

    public void ReduceTime(float reduceTime)
    {
        // Example: maxtime 60 and reduceTime 3 take 0.05 off the bar; Unity clamps fillAmount to 0
        // to 1.
        var deltaFill = reduceTime / maxtime;
        _ImgFill.fillAmount -= deltaFill;
    }

    private Sprite progressNormal;
    public void SetImgFillToNormal()
    {
        // Loaded on first use and cached, and the resource must be a SpriteModel. SetImgFillToRed
        // follows the same pattern.
        if (progressNormal == null)
        {
            progressNormal = (Resources.Load("Configs/Sprites/NormalProgress") as SpriteModel).Value;
        }
        _ImgFill.overrideSprite = progressNormal;
    }

    private Sprite progressRed;
    public void SetImgFillToRed()
    {
        if (progressRed == null)
        {
            progressRed = (Resources.Load("Configs/Sprites/AlertProgress") as SpriteModel).Value;
        }
        _ImgFill.overrideSprite = progressRed;
    }

    private bool isScale;
    public void DOTimeSliderShake()
    {
        // isScale blocks a new shake while one is running. The bar grows to 1.2 over 0.3 s,
        // ScaleBiggerEnd brings it back to 1 over 0.3 s, and ScaleNormalEnd clears the flag, so
        // calls in that 0.6 s are ignored.
        if (isScale == false)
        {
            _TimeSlider.transform.DOScale(1.2f, 0.3f).OnComplete(delegate ()
            {
                ScaleBiggerEnd();
            });
            isScale = true;
        }
    }

    private void ScaleBiggerEnd()
    {
        _TimeSlider.transform.DOScale(1f, 0.3f).OnComplete(delegate ()
        {
            ScaleNormalEnd();
        });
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
        // Example: 125 seconds shows "02:05".
        _CountDownTxt.text = string.Format("{0:00}:{1:00}", timeInSecond / 60, timeInSecond % 60);
    }

    public void ShowPlus()
    {
        
    }
    
    #endregion

    #region --------------Score------------

    public void DOSpecialBGColorTransition()
    {
        // The tween is built once with auto-kill off and left paused, so every flash restarts it
        // instead of building a new one. Its target colour is BgNormalColor as read when the tween
        // is built.
        if (specialcolorTween == null)
        {
            specialcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            specialcolorTween.SetAutoKill(false);
            specialcolorTween.Pause();
        }
        // The start colour is set just before the restart, and made the tween's start, so each
        // flash fades from the current tone colour toward the normal background.
        _StaticBackground.color = Singleton<BallParticleManager>.Instance.ToneColor;
        specialcolorTween.ChangeStartValue(_StaticBackground.color);
        specialcolorTween.Restart();
    }

    Tweener normalcolorTween, specialcolorTween;
    public void DONormalBGColorTransition()
    {
        if (normalcolorTween == null)
        {
            normalcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            normalcolorTween.SetAutoKill(false);
            normalcolorTween.Pause();
        }
        // This flash always fades from white toward the normal background over ANIM_FLASH_TIME.
        _StaticBackground.color = Color.white;
        normalcolorTween.Restart();
    }

    private Color _ScoreBreakColor = ColorUtils.GetColorFromString("#AA67FF");
    private Color _ScoreNormalColor = ColorUtils.GetColorFromString("#00C1EA");
    Tweener breakcolorTween;
    public void DoScoreBreakBgColorTransition()
    {
        if (breakcolorTween == null)
        {
            breakcolorTween = _StaticBackground.DOColor(MonoSingleton<GameController>.Instance.EnvironmentConfig.BgNormalColor, ANIM_FLASH_TIME).SetEase(Ease.InOutSine);
            breakcolorTween.SetAutoKill(false);
            breakcolorTween.Pause();
        }
        // A score break flashes from a fixed purple back toward the normal background.
        _StaticBackground.color = _ScoreBreakColor;
        breakcolorTween.Restart();
    }

    Sequence scoreTweenSequence;
    Sequence unlockTweenSequence;

    public void AddScore(int deltaScore)
    {
        var color = _DeltaTxt.color;
        _DeltaTxt.color = color;

        _DeltaTxt.text = string.Format(DELTA_SCORE_TXT, deltaScore);
        // The sequence is built once: the delta rises 60 units over 0.8 s, then fades out over 0.5
        // s. It stays paused, and a new score restarts it from the beginning, even if the previous
        // delta is still animating.
        if (scoreTweenSequence == null)
        {
            scoreTweenSequence = DOTween.Sequence();
            var yTween = _DeltaTxt.transform.DOLocalMoveY(60f, 0.8f);
            var alphaTween = _DeltaTxt.DOFade(0f, 0.5f);
            scoreTweenSequence.Append(yTween).Append(alphaTween).OnComplete(OnDeltaTxtComplete).SetAutoKill(false).Pause();
        }
        _DeltaTxt.gameObject.SetActive(true);
        scoreTweenSequence.Restart();
    }

    private void OnDeltaTxtComplete()
    {
        // This puts back the start position, restores full alpha (the three-argument Color sets
        // alpha to 1) and hides the text, so the next AddScore starts out visible.
        _DeltaTxt.transform.localPosition = new Vector3(-5, 0, 0);
        var deltaTxtColor = _DeltaTxt.GetComponent<Text>().color;
        _DeltaTxt.GetComponent<Text>().color = new Color(deltaTxtColor.r, deltaTxtColor.g, deltaTxtColor.b);
        _DeltaTxt.gameObject.SetActive(false);
    }

    #endregion

    #region ---------------Change UI Type-----------

    public void RefreshStarScore(int score)
    {
        // Star mode shows the image holder and hides the combo label instead of refreshing it.
        _Description.text = "star";
        _PreImageHolder.SetActive(true);
        _SelfComboTxt.gameObject.SetActive(false);
        _SelfScoreTxt.GetComponent<Text>().text = string.Format("<color=#00C1EA>{0}</color>", score);

        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();
    }
    public void RefreshClassicScore(int score)
    {
        _Description.text = "classic";
        _PreImageHolder.SetActive(false);
        RefreshCombo();
        _SelfScoreTxt.GetComponent<Text>().text = string.Format("<color=#00C1EA>{0}</color>", score);

        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();
    }
    public void RefreshCrazyHoopsScore(int score)
    {
        _Description.text = "Crazy Hoops";
        _PreImageHolder.SetActive(false);
        RefreshCombo();
        _SelfScoreTxt.GetComponent<Text>().text = string.Format("<color=#00C1EA>{0}</color>", score);

        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();
    }
    public void RefreshComboScore(int score)
    {
        // This only activates Description and leaves its text as Init set it.
        _Description.gameObject.SetActive(true);
        _PreImageHolder.SetActive(false);
        _SelfScoreTxt.GetComponent<Text>().text = string.Format("<color=#00C1EA>{0}</color>", score);

        _SelfScoreTxt.GetComponent<DOTweenAnimation>().DORestart();
        RefreshCombo();
    }

    public void RefreshCombo()
    {
        // A CleanCount above 0 shows, for example with 3, "COMBO  x3" and replays its animation.
        // Zero or less hides the label.
        bool hasCombo = playerGoalSetting.CleanCount > 0;
        if (hasCombo)
        {
            _SelfComboTxt.gameObject.SetActive(true);
            _SelfComboTxt.text = string.Format("<color=#00C1EA>{0}</color>" + "<color=#00C1EA>{1}</color>",
                "COMBO  x",
                playerGoalSetting.CleanCount.ToString());
            _SelfComboTxt.GetComponent<DOTweenAnimation>().DORestart();
        }
        else
        {
            _SelfComboTxt.gameObject.SetActive(false);
        }
    }


    public void NotifyRankChange()
    {
        _RankNotifyRoot.SetActive(true);
        // Each fade yoyos 6 loops of 0.5 s, about 3 s in all. With an even loop count the alpha
        // ends where it started. Both callbacks hide the root.
        _RankNotifyText.DOFade(1.0f, 0.5f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
        {
            _RankNotifyRoot.SetActive(false);
        });

        _RankNotifyImage.DOFade(1.0f, 0.5f).SetLoops(6, LoopType.Yoyo).OnComplete(() =>
        {
            _RankNotifyRoot.SetActive(false);
        });
    }

    /// <summary>
    /// The type is an int compared against EventType values. Any type other than Combo hides
    /// Description, so later Classic or Crazy Hoops refreshes set text on a hidden label.
    /// </summary>
    public void Init(int type)
    {
        // star
        if (type == EventType.StarEater)
        {
            _PreImageHolder.SetActive(true);
        }
        

        if(type == EventType.Combo)
        {
            _SelfComboTxt.gameObject.SetActive(true);
            
            _Description.text = "MAX COMBO";
        }
        else
        {
            _Description.gameObject.SetActive(false);
        }
    }

    #endregion
}
