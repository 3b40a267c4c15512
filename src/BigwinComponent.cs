/*
 * Runs a free-chest reward popup: Start shows the current coin total and the chest reward, and
 * offers a double button when a reward video is ready. A watched video doubles the reward. The
 * first OK press pays the reward and shakes the chest, then after one second fetches a preloaded
 * native ad and opens the chest through changeToOpen. What happens next depends on whether an ad
 * arrived and on the user flags: the chest out or zoom animations play, or the window is swapped
 * for a native ad popup. The private state field decides whether an OK press pays the reward or
 * closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIROLIOCore;
using RenveVel;
using DorneTra;
using DorneTra.Ads;
using PRIROLIONative;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SSNativeAdsManagerNameSpace;

public class BigwinComponent : MonoBehaviour
{
    public GameObject currentCoinView;
    public Text coinLab;
    public Image coinImg;

    public GameObject increasedCoinView;
    public Text increasedLab;
    public Image increasedDoubleIcon;
    public Image chestDoubleIcon;
    
    public Button doubleBtn;
    public Text doubleLab;
    public Button okBtn;
    public Text okLab;
    public Text nativeCoinCount;


    public GameObject chest;
    public GameObject bigWinAdView;

    public Animator chestDoubleIconAnimator;


    public Animator chestAnimator;
    public Animator increasedCoinAnimator;
    
    private SSReformedNativeAd nativeAd;
    /// <summary>
    /// Moves None, Init, then optionally Doubleing and Double, then Opening and Open; okAction only
    /// checks for Open.
    /// </summary>
    private BigwinState state = BigwinState.None;
    
    public GameObject coinItem;
    public GameObject fireworkParticle;
    
    enum BigwinState {None, Init, Doubleing, Double, Opening, Open};
    
    /// <summary>
    /// Set only by a watched video, and it doubles the paid reward in okAction. When set, the
    /// interstitial is skipped on close.
    /// </summary>
    private bool isDouble = false;
    /// <summary>
    /// Set once a native ad is registered or shown, so closing the window does not also show an
    /// interstitial.
    /// </summary>
    private bool nativeAdShown = false;

    // System

    void Awake()
    {
   
    }

    // Use this for initialization
    void Start ()
    {
        // The reward is copied here once, so later labels and the payout all read FreeChestCoins
        // rather than BoxReward.
        CommonDataManager.Instance.FreeChestCoins = CoinManager.Instance.BoxReward;
        setCurrentCoinNumber(currentNumber());
        setIncreasedLabNumber(increasedNumber());

        VideoAdReportHelper.ReportVideoImpresstionChance(VideoAdConst.Impresstion_Double);
        bool isCanShow = MopubMediation.Instance.IsCanShow();
        // The double button is shown only when a reward video can play right now.
        changeToInit(isCanShow);
        if (!isCanShow) {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
        }
    }
    

    void showDoubleVideo()
    {
        // Readiness is checked again because time passes between Start and the button press.
        if (MopubMediation.Instance.IsCanShow()) {
            // The reward is doubled only when the video reports that it was watched.
            MopubMediation.Instance.ShowRewardVideo (VideoAdConst.AD_Location_Double, delegate(AdResult result, string adName) {
                if (result == AdResult.AD_VIDEO_SUCCESS) {
                    changeToDouble();
                }
            });
        } else {
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NativeAd);
        }
    }

    /// <summary>
    /// Spawns 12 coins under the chest. Each fades in and jumps to a random point within ±150 units
    /// on each axis, then flies to the coin icon and is destroyed.
    /// </summary>
    void coinFlyAnimation()
    {
        increasedCoinView.gameObject.SetActive(true);
        increasedCoinAnimator.enabled = true;

        float x = 0;
        float y = 0;
        float r = 150;

        for (int i = 0; i < 12; i++)
        {
            x = UnityEngine.Random.Range(-r, r);
            y = UnityEngine.Random.Range(-r, r);
            // The parent is the chest, so the local positions below are relative to the chest.
            GameObject coin = Instantiate(coinItem, Vector3.zero,Quaternion.Euler(Vector3.zero), chest.transform);
            Image img = coin.GetComponent<Image>();
            img.color = new Color(1,1,1,0);
            coin.transform.localPosition = Vector3.zero;
            Sequence s = DOTween.Sequence();
            // The second argument makes the tween ignore Time.timeScale, so coins still fly if the
            // game is paused.
            s.SetUpdate(UpdateType.Normal, true);
            s.Append(coin.transform.DOLocalMove (new Vector3(x, y, 0), 0.15f).SetDelay(UnityEngine.Random.Range(0, 0.25f)));
            s.Join(img.DOFade(1, 0.25f));
            // Converts the coin icon's world position into the chest's local space so the local
            // move lands on the icon.
            var pos = chest.transform.InverseTransformPoint(coinImg.transform.position);
            s.Append(coin.transform.DOLocalMove (new Vector3(pos.x, pos.y, pos.z), 0.5f).SetDelay(0.25f));
            s.AppendCallback (delegate {
                    Destroy(coin);
                });
        }
    }

    
    IEnumerator FetchAdAndRender()
    {
		// Realtime wait, so the delay runs even when timeScale is zero. It gives the shake
		// animation time before the chest opens.
		yield return new WaitForSecondsRealtime(1f);

        // The "big_win" key must match the placement set up in PreloadAd. The result may be null,
        // which changeToOpen handles.
        this.nativeAd = SSNativeAdsManager.Instance.FetchPreloadAdAtPlacement ("big_win");
        changeToOpen();
    }
    /// Data

    int increasedNumber ()
    {
        return CommonDataManager.Instance.FreeChestCoins;
    }

    int currentNumber()
    {
        return CoinManager.Instance.CoinCount;
    }

    /// Method
    public void setCurrentCoinNumber(int number)
    {
        coinLab.text = number.ToString();
    }

    public void setIncreasedLabNumber(int number)
    {
        // Both labels get the same "×N" text, for example 50 becomes "×50".
        increasedLab.text = "×" + number;
        nativeCoinCount.text = "×" + number;
    }

    public void changeToInit(bool showDouble = true)
    {
        EventLogger.Instance.LogEvent("show_chest", "double", showDouble ? "double" : "no double");
        okLab.text = "OPEN";
        this.doubleBtn.gameObject.SetActive(showDouble);
        this.state = BigwinState.Init;

    }

    public void changeToDouble()
    {
        isDouble = true;
        increasedDoubleIcon.gameObject.SetActive(true);
        chestDoubleIcon.gameObject.SetActive(true);
        // Shows the doubled amount, for example 50 becomes "×100". setIncreasedLabNumber on the
        // next line then writes the same value to both labels.
        nativeCoinCount.text = "×" + CommonDataManager.Instance.FreeChestCoins * 2;
        setIncreasedLabNumber(increasedNumber() * 2);
        
        chestDoubleIconAnimator.SetBool(BigwinConstants.AnimationSeal, true);
        this.state = BigwinState.Double;
    }
    

    public void changeToShake()
    {
        // Hides every button during the shake, so okAction cannot run again until changeToOpen
        // turns OK back on.
        chestAnimator.SetBool(BigwinConstants.AnimationChestShake, true);
        increasedCoinView.gameObject.SetActive(false);
        doubleBtn.gameObject.SetActive(false);
        okBtn.gameObject.SetActive(false);
        this.state = BigwinState.Opening;
    }

    public void changeToOpen()
    {
        if(this.nativeAd != null)
        {
            // Only users with both flags set get the full-window native ad. This component's
            // window is closed and replaced by the NativeAdView popup.
            if(CommonDataManager.Instance.IsGoodUser && CommonDataManager.Instance.IsNoAdBought)
            {
                DorneTra.WindowUtil.CloseWindow(this.gameObject);
                GameObject nativeAdViewObject =  DorneTra.WindowUtil.ShowPopUpWindow("NativeAdView", -1, true);
                var nativeAdView = nativeAdViewObject.GetComponent<NativeAdView>();
                string info = nativeAd.platform.ToString() + "-" + nativeAd.placementId + "-" + nativeAd.placementKey + "-" + "openchestnormalads";
                
                EventLogger.Instance.LogEvent("native_ad_register", "adinfo", info);
                AppsFlyerLogger.trackEvent("native_ad_register", "adinfo", info);
                nativeAdView.LoadAd(nativeAd);
                this.nativeAdShown = true;
            }
            else
            {
                // An ad exists but the flags are not both set. Only the zoom plays, and
                // chestZoomEnd later shows the ad inside this window.
                chestAnimator.SetBool(BigwinConstants.AnimationChestZoom, true);
                okBtn.gameObject.SetActive(true);
                okLab.text = "Get it now";
            }
        }
        else
        {
            // With no ad, zoom and out both play. The coin flight and the OK button then come from
            // chestOutEnd.
            chestAnimator.SetBool(BigwinConstants.AnimationChestZoom, true);

            chestAnimator.SetBool(BigwinConstants.AnimationChestOut, true);
        }

        
        // Set to Open in every branch, so the next OK press closes the window instead of paying
        // again.
        this.state = BigwinState.Open;
    }
    
    public void doubleAction()
    {
        SoundController.Instance.PlayButtonPress();
        EventLogger.Instance.LogEvent("double_chest_action", "clickAction", "double");


        doubleBtn.gameObject.SetActive(false);
        showDoubleVideo();

        // The state moves to Doubleing right away and reaches Double only if the video callback
        // reports success. Until then an OK press pays the single reward.
        this.state = BigwinState.Doubleing;



    }

    public void okAction()
    {
        SoundController.Instance.PlayButtonPress();
        // This is reported on every OK press, including when a video was watched.
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);
        if (this.state == BigwinState.Open) {
            PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification(BSKNotification.NOTIFICATION_FREE_CHEST_WINDOW_CLOSE);
            WindowUtil.CloseWindow (this.gameObject);
            if (!isDouble && Singleton<InterstitialAdsManager>.Instance.IsCanShow () && !this.nativeAdShown) {
                Singleton<InterstitialAdsManager>.Instance.ShowAd ("Bigwin");
            }
        } else {
            // Pays 50 × 2 = 100 when doubled, otherwise 50. The reward is confirmed before any
            // animation, so the coins are already granted if the window closes early.
            int reward = increasedNumber()*(isDouble ? 2 : 1);
            CoinManager.Instance.ConfirmBoxReward(reward);

            // A visible double button means the user opened the chest without trying the video.
            if(this.doubleBtn.IsActive())
            {
                EventLogger.Instance.LogEvent("double_chest_action", "clickAction", "open");
            }

            changeToShake ();

			// Payment and the shake happen now. The ad fetch and the open follow after the
			// coroutine's one-second wait.
			StartCoroutine(FetchAdAndRender());
        }
    }
    
    /// <summary>
    /// Closes from any state. Unlike the Init branch of okAction, it pays no reward.
    /// </summary>
    public void closeAction()
    {
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);

        PRIROLIOCore.Singleton<NotificationController>.Instance.SendNotification(BSKNotification.NOTIFICATION_FREE_CHEST_WINDOW_CLOSE);
        WindowUtil.CloseWindow (this.gameObject);
        if (!isDouble && Singleton<InterstitialAdsManager>.Instance.IsCanShow () && !this.nativeAdShown) {
            Singleton<InterstitialAdsManager>.Instance.ShowAd ("Bigwin");
        }
        // The close is logged only when an ad was fetched, whether or not it was shown.
        if (this.nativeAd != null) {
            string info = "close-freechestbigwin-" + nativeAd.placementId + "-" + nativeAd.platform.ToString ();
            EventLogger.Instance.LogEvent ("native_ad_action", "adinfo", info);
            AppsFlyerLogger.trackEvent("native_ad_action", "adinfo", info);
        }
    }
    

	/// <summary>
	/// Sets up the "big_win" placement with two IDs and a single platform priority, then asks for 5
	/// ads. FetchAdAndRender can only find an ad if this ran earlier.
	/// </summary>
	public void PreloadAd()
	{
        SSPlacementModel placementModel = new SSPlacementModel("big_win", new List<string> { "FACEBOOK_PLACEMENT_ID_1", "FACEBOOK_PLACEMENT_ID_2" }, SSNativeAdsLoadImageOption.All, SSNativeAdsPlatform.Facebook);
        List<SSPlacementModel> placementModels = new List<SSPlacementModel> { placementModel };
		SSNativeAdsManager.Instance.ConfigurePlacementModels(placementModels);

        List<SSNativeAdsPlatform> priority = new List<SSNativeAdsPlatform> { SSNativeAdsPlatform.Facebook };
		SSNativeAdsManager.Instance.SetPriority(priority);
        
        SSNativeAdsManager.Instance.PreloadNativeAds("big_win", 5);
	}


    /// <summary>
    /// Runs only for the inline ad path. It swaps the chest for the ad view, refreshes the coin
    /// total and hides the double seal in all cases.
    /// </summary>
    public void chestZoomEnd()
    {
        Debug.Log("chestZoomEnd");
        if (this.nativeAd != null) {
            string info = nativeAd.platform.ToString() + "-" + nativeAd.placementId + "-" + nativeAd.placementKey + "-" + "openchestbinwin";
            EventLogger.Instance.LogEvent("native_ad_register", "adinfo", info);
            AppsFlyerLogger.trackEvent("native_ad_register", "adinfo", info);

            this.bigWinAdView.SetActive(true);
            chest.SetActive(false);
            BigwinAdComponent adComponent = this.bigWinAdView.GetComponent<BigwinAdComponent>();
            adComponent.loadNativeAd(this.nativeAd);
            adComponent.showAd(true);
            SoundController.Instance.PlayBigwinCard();

            // Refreshes the label to the already paid total, because the ad path skips chestOutEnd
            // and its delayed update.
            increasedCoinNumber();


            // Passes the OK button as the ad's clickable element, so pressing it also counts as an
            // ad click.
            SSNativeAdsManager.Instance.RegisterNativeAd(nativeAd, this.bigWinAdView.gameObject, new Button[] { this.okBtn } );
            this.nativeAdShown = true;
            // Replaces the manager's shared click callback, so any earlier handler is dropped.
            SSNativeAdsManager.Instance.NativeAdDidClickCallBack = delegate (string placementId, SSNativeAdsPlatform platform)
            {
                Debug.Log("Bigwin NativeAdDidClickCallBack");
                string clickInfo = "click-freechestbigwin-" + placementId + "-" + platform.ToString ();
                EventLogger.Instance.LogEvent ("native_ad_action", "adinfo", clickInfo);
                AppsFlyerLogger.trackEvent("native_ad_action", "adinfo", clickInfo);
                
                AdReportUtil.ReportNativeGiftClicked("openchestbinwin", nativeAd.placementId);
            };
        }
        chestDoubleIcon.gameObject.SetActive(false);

    }

    /// <summary>
    /// Shows the payout: coins fly, OK appears, and the total updates at 1.15 s, after the coins
    /// land at about 0.9 to 1.15 s.
    /// </summary>
    public void chestOutEnd()
    {
        coinFlyAnimation();
        okBtn.gameObject.SetActive(true);
        okLab.text = "OK";
        SoundController.Instance.PlayBigwinOpen();
        StartCoroutine(waitIncreasedCoinNumber());
        StartCoroutine(coinSound());
    }

    public void chestZoomStart()
    {
        fireworkParticle.SetActive(true);
    }

    IEnumerator waitIncreasedCoinNumber()
    {
        yield return new WaitForSecondsRealtime(1.15f);
        increasedCoinNumber();
    }

    IEnumerator coinSound()
    {
        // Timed so the sound plays while the coins are flying toward the icon.
        yield return new WaitForSecondsRealtime(0.6f);
        SoundController.Instance.PlayBigwinCoin();
    }

    void increasedCoinNumber()
    {
        // Reads CoinCount again, which already includes the reward confirmed in okAction.
        setCurrentCoinNumber(currentNumber());
    }
}
