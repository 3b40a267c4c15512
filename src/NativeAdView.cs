/*
 * Fills a dialog with a native ad's title, icon, cover, social context, call-to-action text and
 * choices image. It registers the dialog and its call-to-action button with the native ads
 * manager, and logs an event when the ad is clicked or closed. LoadAd must run before the confirm
 * or exit handlers, because they read the placement and platform from the stored ad, which starts
 * as null.
 */
using UnityEngine;
using UnityEngine.UI;
using BSKCore;
using DorneTra;
using SSNativeAdsManagerNameSpace;
using DG.Tweening;
using RenveVel;

public class NativeAdView : BaseDialog
{
	
	[Header("Text:")]
	public Text title;
	public Text socialContext;
	public Text status;
 
	[Header("Images:")]
	public Image coverImage;
	public Image iconImage;
	public Image ChoicesImg;

	[Header("Buttons:")]
	public Text callToAction;
	public Button callToActionButton;
	public Image exitImage;
    private SSReformedNativeAd ssNativeAd = null;

    /// <summary>
    /// Log writes into the status text, so status must already be assigned when Awake runs.
    /// </summary>
    void Awake()
	{
		this.Log ("Native ad ready to load.");
	}

	protected override void Start()
	{
		base.Start();
		ShowExitButton();
	}

	private void ShowExitButton()
	{
		// SetUpdate(true) runs the fade on unscaled time, so the exit button still appears when
		// Time.timeScale is 0.
		exitImage.DOFade (1f, 0.5f).SetUpdate (true);
	}
  
	private void CloseView(){
		WindowUtil.CloseWindow (this.gameObject);
	}
  
    public void LoadAd(SSReformedNativeAd nativeAd)
    {
	    ssNativeAd = nativeAd;
	    // The registration covers the whole dialog and only the call-to-action button among its
	    // buttons.
	    SSNativeAdsManager.Instance.RegisterNativeAd(ssNativeAd, gameObject, new Button[] {callToActionButton});
        title.text = ssNativeAd.title;

        iconImage.sprite = ssNativeAd.iconImage;
        coverImage.sprite = ssNativeAd.coverImage;

        // Social context and call-to-action text come from the wrapped Facebook ad, not from the
        // wrapper's own fields.
        socialContext.text = ssNativeAd.fbNativeAd.SocialContext;
        callToAction.text = ssNativeAd.fbNativeAd.CallToAction;

        ChoicesImg.sprite = ssNativeAd.adChoicesImage;
    }

    protected override void OnClickConfirm()
    {
	    base.OnClickConfirm();
		ssOnAdClicked();
    }

    /// <summary>
    /// Besides logging the close, exit broadcasts the free chest window close notification so other
    /// views can react.
    /// </summary>
    protected override void OnClickExit()
    {
	    base.OnClickExit();
		ssOnAdClosed();
    }

    public void ssOnAdClosed()
    {
        // Example: placement "p1" on Facebook for a good user logs
        // "close-freechestgoodstyle-p1-Facebook-good".
        var actionName = "close-freechestgoodstyle-" + ssNativeAd.placementId + "-" + ssNativeAd.platform;
        actionName = actionName + (CommonDataManager.Instance.IsGoodUser ? "-good" : "-money");
        Singleton<EventLogger>.Instance.LogEvent("native_ad_action", "action", actionName);
        NotificationController.Instance.SendNotification(BSKNotification.NOTIFICATION_FREE_CHEST_WINDOW_CLOSE);
    }

    public void ssOnAdClicked()
    {
        // Built like the close action, for example placement "p1" on platform "x" for a user who
        // is not good logs "click-freechestgoodstyle-p1-x-money".
        var actionName = "click-freechestgoodstyle-" + ssNativeAd.placementId + "-" + ssNativeAd.platform;
        actionName = actionName + (CommonDataManager.Instance.IsGoodUser ? "-good" : "-money");
        Singleton<EventLogger>.Instance.LogEvent("native_ad_action", "action", actionName);
    }

    private void Log(string s)
    {
        // Shows the message in the status text rather than writing to a log.
        status.text = s;
    }
}
