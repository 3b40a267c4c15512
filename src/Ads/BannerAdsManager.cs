using System;
using UnityEngine;

/// <summary>
/// The banner shown under a dialog. No banner network is wired in, so the banner is ready as soon
/// as Init runs; BannerAdReady tells a view that waited for it.
/// </summary>
public class BannerAdsManager : Singleton<BannerAdsManager>
{
    public event EventHandler BannerAdReady;

    private bool isReady;
    private bool isShowing;
    private string mPlace = string.Empty;

    public void Init(GameObject go)
    {
        if (isReady)
        {
            return;
        }

        isReady = true;
        Logger.I("BannerAdsManager ready");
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
        Logger.I(string.Format("BannerAdsManager show banner at {0} ({1}, {2})", place, x, y));
        Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_BANNER_PLATFORM, "platform", place);
    }

    public void HideBannerAd()
    {
        if (!isShowing)
        {
            return;
        }

        isShowing = false;
        Logger.I("BannerAdsManager hide banner at " + mPlace);
    }
}
