/*
 * Shows a newly unlocked skin with its image and description, and grows the content from zero
 * scale. It shows a banner ad at once if one can show, or later when BannerAdsManager reports one
 * ready. The skin is recorded as unlocked in OnDestroy rather than on confirm, so it is unlocked
 * once the dialog object is destroyed, whichever button was used. Confirm also makes it the
 * current skin, and needNotify controls whether the grid-refresh and next-unlock notifications go
 * out.
 */
using PRIROLIOCore;
using RenveVel;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Used to show skin unlock when heat the unlock value.
/// </summary>
public class SkinUnlockView : BaseDialog {

    [SerializeField]
    private GameObject _ContentView;

    [SerializeField]
    private Image skinImage;

    [SerializeField]
    private Text descText;

    [SerializeField]
    private Vector2 designCenterBannerPoint;

    /// <summary>
    /// Content size applied only when a banner is shown, to make room for the ad.
    /// </summary>
    [SerializeField]
    private Vector2 withAdContentSize = new Vector2(555, 818);

    private BallSkinModel BallSkinModel;

    private bool needNotify;

    /// <summary>
    /// Called once on a newly opened dialog, before its first Show. Show sets the content to
    /// scale zero; from there it grows to full size.
    /// </summary>
    public void InitView()
    {
        _ContentView.transform.DOScale(Vector3.one, 0.3f);
    }

    public void Show(BallSkinModel ballSkinModel, bool needNotify = true)
    {
        this.needNotify = needNotify;
        if (ballSkinModel != null)
        {
            Singleton<EventLogger>.Instance.LogEvent("skin_unlock_view", "action", "show");
            this.BallSkinModel = ballSkinModel;
            skinImage.sprite = ballSkinModel.BallSprite;
            descText.text = ballSkinModel.Description;

            // Scale starts at zero here, and InitView's tween brings it back to one.
            _ContentView.transform.localScale = Vector3.zero;

            // set flag - we have new skin!
            Singleton<CommonDataManager>.Instance.HasNewSkin = true;

            
            gameObject.SetActive(true);
            if (Singleton<BannerAdsManager>.Instance.IsCanShow())
            {
                ShowBannerAd();
            }
            else
            {
                // The handler stays subscribed until OnDestroy removes it, so a banner that
                // becomes ready later is still shown for this dialog.
                Singleton<BannerAdsManager>.Instance.BannerAdReady += OnBannerAdReady;
            }
        }
        else
        {
            // A null model closes the dialog at once, without logging, setting the new-skin flag
            // or showing a banner.
            CloseDialog();
        }
        
    }

    private void ShowBannerAd() {
        Singleton<EventLogger>.Instance.LogEvent("skin_unlock_view", "action", "show-banner" + (Singleton<CommonDataManager>.Instance.IsGoodUser ? "_gooduser":"_moneyuser"));
        RectTransform contentViewRectTransform = _ContentView.GetComponent<RectTransform>();
        contentViewRectTransform.sizeDelta = withAdContentSize;
        // The design point is truncated to whole numbers before it is passed on.
        Singleton<BannerAdsManager>.Instance.ShowBannerAd("SkinUnlockView", (int)designCenterBannerPoint.x, (int)designCenterBannerPoint.y);
    }

    private void OnBannerAdReady(object sender, EventArgs args)
    { 
        ShowBannerAd();
    }

    #region override function

    /// <summary>
    /// Without a model, the current skin is left alone; the new-skin flag is still reset and the
    /// dialog closed.
    /// </summary>
    protected override void OnClickConfirm()
    {
        if (this.BallSkinModel != null)
        {
            base.OnClickConfirm();
            Singleton<BallSkinManager>.Instance.CurrentBallSkinName = this.BallSkinModel.Name;
            if (needNotify) {
                NotificationController.Instance.SendNotification(EventConst.EVENT_UPDATE_GRIDVIEW, new object[] { });
            }

           
        }
        // reset HasNewSkin
        Singleton<CommonDataManager>.Instance.HasNewSkin = false;
        CloseDialog();
    }

    /// <summary>
    /// Removes the banner handler and hides the banner before NextUnlockSkin records the unlock.
    /// </summary>
    protected override void OnDestroy()
    {
        Singleton<BannerAdsManager>.Instance.BannerAdReady -= OnBannerAdReady;
        Singleton<BannerAdsManager>.Instance.HideBannerAd();
        NextUnlockSkin();
        base.OnDestroy();
    }

    private void NextUnlockSkin()
    {
        // Nothing is recorded if Show was never given a model.
        if (this.BallSkinModel != null) {
            Singleton<BallSkinManager>.Instance.AddUnlockedSkinName(this.BallSkinModel.Name, false);
            if (needNotify)
            {
                NotificationController.Instance.SendNotification(EventConst.EVENT_NEXT_UNLOCK_BALL, new object[] { });
            }
        }
    }
    #endregion
}
