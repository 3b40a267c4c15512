/*
 * Connects IronSource's interstitial unit to AdBase. Init takes the app key and placement from the
 * config, replacing them with fixed values when isDebug is set. It then initializes the agent,
 * subscribes to the static interstitial events and schedules the first load firstInterval seconds
 * later. Loads start only in RequestAd, which after its delay loads just when nothing is ready and
 * retrytime is below maxRetryTime. A ready event feeds InterstitialAdsManager, while a load
 * failure, a show failure or a close each schedule another RequestAd after ReloadInterval.
 */
using System.Collections;
using System.Collections.Generic;
using PRIROLIOCore;
using UnityEngine;

public class IronSourceInterstitialAd : AdBase
{
    public const string Name = "IRONSOURCE_INTERSTITAL";

    HandleResult mResult;
    OnAdStarted onAdStarted = null;

    int retrytime = 0;
    int maxRetryTime = 3;
    float firstInterval = 30;
    bool isLoaded = false;
    bool isDebug = false;

    #region Public Function

    public IronSourceInterstitialAd()
    {
    }

    public override AdId GetId()
    {
        return AdId.IRONSOURCE_INTERSTITIAL;
    }

    public override string GetName()
    {
        return Name;
    }

    public override void Init()
    {
        string[] ids = mPlacementConfig.PlacementId.Split(':');
        PlayCount = mPlacementConfig.Count;
        PlacementId = ids[0];
        // ids[1] is the app key passed to the agent, and ids[0] is the placement name used when
        // showing.
        AdsId = ids[1];

        if (isDebug)
        {
            PlacementId = "DefaultInterstitial";
            AdsId = "YOUR_IRONSOURCE_APP_KEY";
        }

        IronSource.Agent.init(AdsId, IronSourceAdUnits.INTERSTITIAL);
        IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;
        IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
        IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
        IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
        IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
        IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
        IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
        MonoSingleton<GameController>.Instance.StartCoroutine(RequestAd(firstInterval));
        Logger.I("IronSourceInterstitialAd init  PlacementId " + PlacementId + " appid " + AdsId);
    }

    IEnumerator RequestAd(float delay)
    {
        yield return new WaitForSeconds(delay);
        // Checking readiness first means a delayed request that finds an ad already cached does
        // nothing.
        if (!IronSource.Agent.isInterstitialReady() && retrytime < maxRetryTime)
        {
            Logger.E("ironsource Interstitial ad reload");
            IronSource.Agent.loadInterstitial();
        }
    }

    public override AdResultReason CanShow()
    {
        // A PlayCount at or below zero reports the cap even when an ad is ready.
        if (PlayCount <= 0)
        {
            return AdResultReason.eNocap_incap;
        }

        if (IronSource.Agent.isInterstitialReady())
        {
            return AdResultReason.eReady;
        }

        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
    {
        Logger.I("ironsource Interstitial show ad ");
        this.mResult = result;
        this.onAdStarted = onAdStarted;
        IronSource.Agent.showInterstitial(PlacementId);
        // ReducePlayCount and RemoveReadyAd run as soon as the show is requested, before any show
        // event arrives.
        ReducePlayCount();
        Singleton<InterstitialAdsManager>.Instance.RemoveReadyAd();
    }

    #endregion

    #region Private Function

    void InterstitialAdLoadFailedEvent(IronSourceError error)
    {
        Logger.E("ironsource Interstitial ad " + error.ToString());
        // A failed load schedules another try after ReloadInterval rather than loading at once.
        MonoSingleton<GameController>.Instance.StartCoroutine(RequestAd(ReloadInterval));
    }
    void InterstitialAdShowSucceededEvent()
    {
        Logger.I("ironsource Interstitial show success");
    }
    /// <summary>
    /// A failed show reports a cancel to the caller and requests a reload, as a close does.
    /// </summary>
    void InterstitialAdShowFailedEvent(IronSourceError error)
    {
        Logger.E("ironsource Interstitial ad " + error.ToString());
        HandleAdResult(AdResult.AD_Interstitial_CANCEL);
    }
    void InterstitialAdClickedEvent()
    {
        Logger.I("ironsource Interstitial ad click");
    }
    void InterstitialAdClosedEvent()
    {
        HandleAdResult(AdResult.AD_Interstitial_SUCCESS);
        Logger.I("ironsource Interstitial ad closed");
    }

    void InterstitialAdReadyEvent()
    {
        // The ready count rises only while plays remain and the agent confirms readiness, so an
        // event that arrives after the cap is spent leaves the manager's count unchanged.
        if (PlayCount > 0 && IronSource.Agent.isInterstitialReady())
        {
            Logger.I("ironsource Interstitial ad ready");
            Singleton<InterstitialAdsManager>.Instance.AddReadyAd();
            retrytime = 0;
        }
        Logger.I("ironsource Interstitial ad readyevent");
    }
    void InterstitialAdOpenedEvent()
    {
        Logger.I("ironsource Interstitial ad open");
    }

    void HandleAdResult(AdResult result)
    {
        // Without a waiting caller, nothing is reported and no reload is scheduled.
        if (mResult == null) return;

        mResult(result, GetName(), PlacementId);
        mResult = null;
        MonoSingleton<GameController>.Instance.StartCoroutine(RequestAd(ReloadInterval));

    }




    #endregion
}
