/*
 * Builds the unlock popup for the ball skin that BallSkinManager holds as the tried model.
 * Depending on the model's CoinUnlockType, it shows an achievement condition with progress, a coin
 * price, or both. Start reads the model first and then builds the view from it, so the model must
 * be set before the dialog starts. Confirming spends coins, unlocks the skin and notifies
 * listeners before the close animation plays. The dialog also closes on the escape event when it
 * is the last child of the sender's object.
 */
using PRIROLIOCore;
using RenveVel;
using DorneTra;
using LitJson;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinDialog : BaseDialog
{
    #region ui object
    /// <summary>
    /// Named child objects of this dialog, filled once in InitView; every lookup below indexes it
    /// by name and throws if that name is missing.
    /// </summary>
    private Dictionary<string, GameObject> allObjects;

    private Text _DescriptionTxt;

    private Text _UnlockProgressTxt;

    private Slider _UnlockProgress;

    private Image _UnlockBallImg;

    #endregion

    #region Temporary variable

    /// <summary>
    /// Tried skin read in InitData; InitView, the slider code and OnClickConfirm all read it
    /// afterwards.
    /// </summary>
    private BallSkinModel ballSkinModel;

    #endregion

    private GameObject _ContentView;

    #region monobehaviour

    /// <summary>
    /// InitData must run before InitView, because InitView dereferences the model that InitData
    /// loads.
    /// </summary>
    private void Start()
    {
        base.Start();
        InitData();
        InitView();
    }

    private void OnEnable()
    {
        NotificationController.Instance.AddNotificationListener(EventConst.EVENT_ESCAPE, new NotificationController.NotificationDelegate(Escape));
    }

    private void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(EventConst.EVENT_ESCAPE, new NotificationController.NotificationDelegate(Escape));
    }

    #endregion

    private void InitData()
    {
        ballSkinModel = Singleton<BallSkinManager>.Instance.CurrentTriedBallModel;
    }

    private void InitView()
    {
        allObjects = DorneTra.GameUIUtils.CollectAllGameObjects(this.gameObject);

        _UnlockBallImg = allObjects["BallImage"].GetComponent<Image>();
        _UnlockBallImg.sprite = ballSkinModel.BallSprite;

        _ContentView = allObjects["ContentView"];

        // The two checks overlap on 0: CoinUnlockType 0 loads both the achievement and coin views,
        // -1 loads only the achievement view, and 1 loads only the coin view.
        if (ballSkinModel.CoinUnlockType == -1 || ballSkinModel.CoinUnlockType == 0)
        {
            LoadAchievementUnlockView();

        }
        if (ballSkinModel.CoinUnlockType == 1 || ballSkinModel.CoinUnlockType == 0)
        {
            LoadCoinUnlockView();
        }
        //判断金币数量是否足够
        GameObject _BtnTry = allObjects["TryButton"];
        Button _BtnConfirm = _BtnTry.GetComponent<Button>();
        // chaning the interactable of the button, if the coin is enough to unlock.
        bool hasEnoughCoin = Singleton<CoinManager>.Instance.HasEnoughCoin(ballSkinModel.CoinUnlockNum);
        // The button state is fixed when the view is built; OnClickConfirm checks the coin count
        // again before spending.
        _BtnConfirm.interactable = hasEnoughCoin;
    }

    private void LoadAchievementUnlockView()
    {
        // Any exception from a missing named object or from InitSliderState is caught and ignored,
        // so InitView still goes on to the coin view and button setup.
        try
        {
            _DescriptionTxt = allObjects["UnlockConditionText"].GetComponent<Text>();
            _DescriptionTxt.text = ballSkinModel.Description;

            _UnlockProgressTxt = allObjects["UnlockProgressText"].GetComponent<Text>();
            _UnlockProgress = allObjects["UnlockProgress"].GetComponent<Slider>();

            //change the slider state by the value of the unlocktype.
            InitSliderState();
        }
        catch (Exception)
        {
        }

    }

    private void LoadCoinUnlockView()
    {
        GameObject _CoinCount = allObjects["CoinCount"];
        Text _CoinCountTxt = _CoinCount.GetComponent<Text>();
        _CoinCountTxt.text = ballSkinModel.CoinUnlockNum.ToString();

        GameObject _CoinIcon = allObjects["CoinIcon"];
        _CoinIcon.SetActive(true);
    }

    /// <summary>
    /// Reads the player's current progress for the model's UnlockType and shows it against
    /// UnlockNum on the slider and the label.
    /// </summary>
    private void InitSliderState()
    {
        // Stays 0 for an UnlockType no case matches, or when the stored string is empty.
        int _ProgressValue = 0;
        switch (ballSkinModel.UnlockType)
        {
            case (int)UnlockType.Login:
                string continuousGameDays = CommonDataManager.Instance.ContinuousGameDays;
                if (!string.IsNullOrEmpty(continuousGameDays))
                {
                    // ContinuousGameDays is stored as JSON and parsed into a LoginTimeModel to
                    // read its day count.
                    LoginTimeModel _LoginTimeModel = JsonMapper.ToObject<LoginTimeModel>(continuousGameDays);
                    _ProgressValue = _LoginTimeModel.ContinuousDay;
                }
                break;

            case (int)UnlockType.Score:
                _ProgressValue = CommonDataManager.Instance.BestScore;
                break;

            case (int)UnlockType.Playback:
                _ProgressValue = CommonDataManager.Instance.PlaySessions;
                break;
            case (int)UnlockType.Combo:
                _ProgressValue = CommonDataManager.Instance.MaxCombo;
                break;
            case (int)UnlockType.Ball:
                _ProgressValue = CommonDataManager.Instance.GoalsNum;
                break;

            case (int)UnlockType.Special:
                string useDifferentSkinNames = CommonDataManager.Instance.UseDifferentSkinNames;
                if (!string.IsNullOrEmpty(useDifferentSkinNames))
                {
                    // Both skin-name records are JSON string arrays, and progress is how many
                    // names they hold; for example, three stored names give 3.
                    _ProgressValue = JsonMapper.ToObject<List<string>>(useDifferentSkinNames).Count;
                }
                break;

            case (int)UnlockType.TryDifferentSkinNames:
                string tryDifferentSkinNames = CommonDataManager.Instance.TryDifferentSkinNames;
                if (!string.IsNullOrEmpty(tryDifferentSkinNames))
                {
                    _ProgressValue = JsonMapper.ToObject<List<string>>(tryDifferentSkinNames).Count;
                }
                    break;
            case (int)UnlockType.TrySkinTimes:
                _ProgressValue = CommonDataManager.Instance.TrySkinTimes;
                break;
        }

        // The float cast avoids integer division: progress 3 with UnlockNum 7 gives 3f/7 ≈ 0.43
        // instead of 0.
        _UnlockProgress.value = (float)_ProgressValue / ballSkinModel.UnlockNum;
        // The label shows the current value inside a colour tag, followed by the target, e.g. 3/7
        // with the 3 coloured.
        _UnlockProgressTxt.text = string.Format("<color=#00C1EAFF>{0}</color>/{1}", _ProgressValue, ballSkinModel.UnlockNum);
    }

    public void OnClickClose()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // The Disappear animation starts first, and CloseUnlockView is called by name 0.3 seconds
        // later, so the window stays while the animation runs.
        Animator contentViewAnimator = _ContentView.GetComponent<Animator>();
        contentViewAnimator.SetBool("Disappear", true);
        Invoke("CloseUnlockView", 0.3f);
    }

    /// <summary>
    /// Close  to show the skins dialog.
    /// </summary>
    private void CloseUnlockView()
    {
        DorneTra.WindowUtil.CloseWindow(this.gameObject);
    }

   
    private void Escape(Notification notific)
    {
        // Only the topmost window reacts: the dialog closes when the sender's last child has this
        // object's name, and nothing happens if the sender has no children.
        var gameObj = notific.sender.gameObject;
        if (gameObj.transform.childCount>=1&&gameObj.transform.GetChild(gameObj.transform.childCount - 1).name == this.gameObject.name)
        {
            DorneTra.WindowUtil.CloseWindow(this.gameObject);
        }
    }
    #region override function

    protected override void OnClickConfirm()
    {
        
      
        base.OnClickConfirm();
        // Coins are checked again here; if they no longer cover the price, nothing happens after
        // the base handler.
        if (Singleton<CoinManager>.Instance.HasEnoughCoin( ballSkinModel.CoinUnlockNum ))
        {
            // reduce the coin and save
           Singleton<CoinManager>.Instance.CoinCount -=  ballSkinModel.CoinUnlockNum;

            // The skin is unlocked and both notifications are sent before the close animation
            // starts, so listening views can refresh.
            Singleton<BallSkinManager>.Instance.AddUnlockedSkinName(ballSkinModel.Name, false);
            NotificationController.Instance.SendNotification(EventConst.EVENT_UPDATE_GRIDVIEW, new object[] { });
            NotificationController.Instance.SendNotification(EventConst.EVENT_UNLOCK_BALL, new object[] { });
            OnClickClose();
        }
    }

    private void OnClickNull(GameObject obj)
    {

    }

    #endregion
    #region admob
    /// <summary>
    /// On video or interstitial success, logs the event with the passed name and sets this skin as
    /// OnceSkinName; for any result, it switches to Classic mode and loads the main scene.
    /// </summary>
    void AdCallBack(AdResult adResult, string name)
    {
        if (adResult == AdResult.AD_VIDEO_SUCCESS)
        {
            Singleton<EventLogger>.Instance.LogEvent("watch_video", "action", "try_skin-" + name);
            Singleton<BallSkinManager>.Instance.OnceSkinName = ballSkinModel.Name;
        }
        else if (adResult == AdResult.AD_Interstitial_SUCCESS)
        {
            Singleton<EventLogger>.Instance.LogEvent("interstitial_ad_show", "action", "try_skin-" + name);
            Singleton<BallSkinManager>.Instance.OnceSkinName = ballSkinModel.Name;
        }
        Singleton<UserDataManager>.Instance.CurrentPattern = PRIROLIOGameModel.Classic;
        PRIROLIOSceneManager.LoadMainScene();
       

    }
    #endregion
}
