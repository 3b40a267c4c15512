using System;
using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// The banner shown under a dialog, an AdMob banner: Init requests it, hidden until a view shows
/// it; BannerAdReady tells a view that waited for it.
/// </summary>
public class BannerAdsManager : Singleton<BannerAdsManager>
{
    private const string BANNER_AD_UNIT_ID = "ADMOB_BANNER_AD_UNIT_ID";

    public event EventHandler BannerAdReady;

    private BannerView bannerView;
    private bool isReady;
    private bool isShowing;
    private string mPlace = string.Empty;

    public void Init(GameObject go)
    {
        if (bannerView != null)
        {
            return;
        }

        bannerView = new BannerView(BANNER_AD_UNIT_ID, AdSize.Banner, 0, 0);
        bannerView.OnAdLoaded += HandleBannerLoaded;
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleBannerLoaded(object sender, EventArgs args)
    {
        isReady = true;
        bannerView.Hide();
        if (BannerAdReady != null)
        {
            BannerAdReady(this, EventArgs.Empty);
        }
    }

    public bool IsCanShow()
    {
        return isReady;
    }

    /// <summary>
    /// Shows the banner centred on screen point (x, y) for the view named place.
    /// </summary>
    public void ShowBannerAd(string place, int x, int y)
    {
        if (!isReady)
        {
            return;
        }

        isShowing = true;
        mPlace = place;
        bannerView.SetPosition(x, y);
        bannerView.Show();
        Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_BANNER_PLATFORM, "platform", place);
    }

    public void HideBannerAd()
    {
        if (!isShowing)
        {
            return;
        }

        isShowing = false;
        bannerView.Hide();
        Logger.I("BannerAdsManager hid the banner of " + mPlace);
    }
}
