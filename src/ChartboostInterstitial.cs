/*
 * Adapts the Chartboost SDK's interstitial, always at the LevelComplete location, to the AdBase
 * contract. Init splits the placement config into two ids and starts the SDK if it isn't
 * initialized; if it is, Init asks for a cache at once. It then hooks the SDK's static events to
 * this instance. CanShow reads PlayCount and the SDK's cache. The dismiss and close events report
 * back through HandleShowResult, and both those results and failed loads re-cache through
 * ReloadAd.
 */
using System.Collections;
using ChartboostSDK;
using PRIROLIOCore;
using UnityEngine;

/// <summary>
/// An interstitial ad managed by PlayCount.
/// </summary>
public sealed class ChartboostInterstitial : AdBase
{
    public const string Name = "CHARTBOOST_INTERSITIAL";
    private HandleResult mResult;
	private OnAdStarted onAdStarted;

    /// <summary>
    /// Counts ReloadAd calls since the last finished show; a successful cache does not reset it,
    /// only HandleShowResult does.
    /// </summary>
    int retrytime = 0;
    int maxRetryTime = 3;

    #region Ad Interface

    public ChartboostInterstitial()
    {
    }

    public override AdId GetId()
    {
        return AdId.CHARTBOOST_INTERSTITIAL;
    }

    public override string GetName()
    {
        return Name;
    }

    public override void Init()
    {
        // The placement string must hold at least two colon-separated parts, or ids[1] throws;
        // extra parts are ignored.
        string[] ids = mPlacementConfig.PlacementId.Split(':');
        PlayCount = mPlacementConfig.Count;
        PlacementId = ids[0];
        AdsId = ids[1];

        // On a fresh SDK, the first cache request waits for didInitialize with a true status.
        if (!Chartboost.isInitialized())
        {
            CBExternal.initWithAppId(ids[0], ids[1]);
            CBExternal.setGameObjectName(Chartboost.instance.name);
        }
        else
        {
            Chartboost.cacheInterstitial(CBLocation.LevelComplete);
        }

        Chartboost.didInitialize += didInitialize;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
        Chartboost.shouldDisplayInterstitial += shouldDisplayInterstitial;
        Chartboost.didDisplayInterstitial += didDisplayInterstitial;
    }

    public override AdResultReason CanShow()
    {
        // An exhausted PlayCount wins even over a cached ad, so the manager sees eNocap_incap
        // rather than eReady.
        if (PlayCount <= 0)
        {
            return AdResultReason.eNocap_incap;
        }

        if (Chartboost.hasInterstitial(CBLocation.LevelComplete))
        {
            return AdResultReason.eReady;
        }

        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
    {
        this.mResult = result;
		this.onAdStarted = onAdStarted;
        Chartboost.showInterstitial(CBLocation.LevelComplete);
        // Keeps InterstitialAdsManager's ready count in step with the AddReadyAd made in
        // didCacheInterstitial.
        Singleton<InterstitialAdsManager>.Instance.RemoveReadyAd();
        ReducePlayCount();
    }
    #endregion

    #region Private Function

    void HandleShowResult(AdResult result)
    {
        // mResult is cleared after use, so if several end-of-show events arrive for one show, only
        // the first reaches the caller.
        if (mResult != null)
        {
            mResult(result, GetName(), PlacementId);
            mResult = null;
        }

        Logger.I("reload ad count: " + PlayCount);
        if (PlayCount > 0)
            MonoSingleton<GameController>.Instance.StartCoroutine(ReloadAd());
        // StartCoroutine runs ReloadAd up to its first yield, so its increment happens before this
        // reset: the counter goes from 0 to 1 and back to 0.
        retrytime = 0;
    }

    #endregion


    #region INTERSTITIALS EVENTS

    void didInitialize(bool status)
    {
        Logger.I(string.Format("didInitialize: {0}", status));
        if (status)
        {
            Chartboost.cacheInterstitial(CBLocation.LevelComplete);
        }
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Logger.I(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
        if (PlayCount > 0)
            MonoSingleton<GameController>.Instance.StartCoroutine(ReloadAd());
    }

    void didDismissInterstitial(CBLocation location)
    {
        Logger.I("didDismissInterstitial: " + location);
        HandleShowResult(AdResult.AD_Interstitial_CANCEL);
    }

    void didCloseInterstitial(CBLocation location)
    {
        Logger.I("didCloseInterstitial: " + location);
        HandleShowResult(AdResult.AD_Interstitial_SUCCESS);
    }

    void didClickInterstitial(CBLocation location)
    {
        Logger.I("didClickInterstitial: " + location);
    }

    void didCacheInterstitial(CBLocation location)
    {
        Logger.I("didCacheInterstitial: " + location);
        // A cached ad counts as ready only while plays remain, matching CanShow's cap check.
        if (PlayCount > 0)
        {
            Singleton<InterstitialAdsManager>.Instance.AddReadyAd();
        }
    }

    bool shouldDisplayInterstitial(CBLocation location)
    {
        Logger.I("shouldDisplayInterstitial @" + location);
        // Returning true lets every interstitial the SDK offers be displayed.
        return true;
    }

    void didDisplayInterstitial(CBLocation location)
    {
        Logger.I("didDisplayInterstitial: " + location);
    }

    IEnumerator ReloadAd()
    {
        Logger.I("ChartboostAd Reload Ad");
        // Trace from 0 with every load failing: the first call makes 1 and re-caches, the second
        // makes 2 and re-caches, and the third makes 3 and stops, until a finished show resets the
        // count.
        retrytime++;
        if (retrytime < maxRetryTime)
        {
            yield return new WaitForSeconds(ReloadInterval);
            Chartboost.cacheInterstitial(CBLocation.LevelComplete);
        }
    }
    #endregion
}
