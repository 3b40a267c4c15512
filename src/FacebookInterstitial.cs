/*
 * Wraps an Audience Network InterstitialAd behind AdBase. Init parses the placement ids, then
 * builds an ad object and registers it on the GameController's game object. It attaches the load,
 * failure, impression, click and close delegates and starts a load. The isLoaded flag, set by the
 * load delegate and cleared by ShowAds, is all that CanShow reads. A close reports success through
 * HandleAdResult and reloads at once, while a load failure reloads through the counted, delayed
 * path; every reload disposes the current ad and runs Init again.
 */
using System;
using System.Collections;
using AudienceNetwork;
using PRIROLIOCore;
using UnityEngine;
public sealed class FacebookInterstitial : AdBase
{
    public const string Name = "FACEBOOK_INTERSTITAL";
    private const string TestPlacementId = "IMG_16_9_APP_INSTALL#YOUR_PLACEMENT_ID";
    private InterstitialAd interstitialAd;
    private HandleResult mResult;
    private bool isLoaded = false;

    int retrytime = 0;
    OnAdStarted onAdStarted = null;
    bool isReload = false;

    int maxRetryTime = 3;

    #region Override Function

    public FacebookInterstitial()
    {

    }

    public override AdId GetId()
    {
        return AdId.FACEBOOK_INTERSTITAL;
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
        AdsId = ids[1];

        interstitialAd = new InterstitialAd(PlacementId);
        interstitialAd.Register(MonoSingleton<GameController>.Instance.gameObject);

        // Set Interstitial callback

        //Called when an interstitial has been successfully loaded.
        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Logger.I("facebook Interstitial ad loaded.");
            isLoaded = true;
            // Resetting retrytime here gives each later chain of failures a fresh count.
            retrytime = 0;
            Singleton<InterstitialAdsManager>.Instance.AddReadyAd();
        };

        // Called when an interstitial failed to load with error
        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Logger.I("facebook Interstitial ad failed to load with error: " + error);
            // Failures retry through ReloadAd with isRetry true, so the attempt limit applies;
            // retrytime is reset on each load, so only after two failed retries in a row does this
            // adapter stop loading.
            isReload = true;
            MonoSingleton<GameController>.Instance.StartCoroutine(ReloadAd());
        };

        // Called when an interstitial impression has been logged.
        interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
            Logger.I("facebook Interstitial ad logged impression.");
            // The impression, not the Show call, is what signals the caller that the ad began.
            if (onAdStarted != null)
            {
                onAdStarted();

            }
        };

        // Called when an interstitial has been clicked.
        interstitialAd.InterstitialAdDidClick = delegate ()
        {
            Logger.I("facebook Interstitial ad clicked.");
        };

        // Called when an interstitial has been dismissed.
        interstitialAd.InterstitialAdDidClose = delegate ()
        {
            HandleAdResult(AdResult.AD_Interstitial_SUCCESS);
            Logger.I("facebook Interstitial ad closed");
        };

        interstitialAd.LoadAd();
    }

    public override AdResultReason CanShow()
    {
        if (isLoaded)
        {
            return AdResultReason.eReady;
        }

        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
    {
        mResult = result;
        this.onAdStarted = onAdStarted;
        interstitialAd.Show();
        // Cleared right after Show, so CanShow reports eIsloading until a rebuilt ad loads again.
        isLoaded = false;
        Singleton<InterstitialAdsManager>.Instance.RemoveReadyAd();
    }

    #endregion

    #region Private Function
    /// <summary>
    /// With isRetry false the reload is immediate and leaves retrytime alone; with true it counts
    /// the attempt and waits ReloadInterval first.
    /// </summary>
    IEnumerator ReloadAd(bool isRetry = true)
    {
        if (!isRetry)
        {
            PreloadAd();
            Logger.I("FacebookInterstitial Reload Ad");
        }
        else
        {
            retrytime++;
            if (retrytime < maxRetryTime)
            {
                yield return new WaitForSeconds(ReloadInterval);
                PreloadAd();
                Logger.I("FacebookInterstitial Reload Ad");

            }
        }
    }

    void PreloadAd()
    {
        // Destroy old Ad
        interstitialAd.Dispose();
        // Create New Ad
        Init();
    }
    void HandleAdResult(AdResult result)
    {
        // Only a show with a waiting caller triggers the immediate reload; clearing mResult stops
        // a repeated close from reporting or reloading twice.
        if (mResult != null)
        {
            mResult(result, GetName(), PlacementId);
            mResult = null;
            MonoSingleton<GameController>.Instance.StartCoroutine(ReloadAd(false));
        }

    }

    long GetCurrentUTCSeconds()
    {
        // Whole seconds since the Unix epoch in UTC, with the cast dropping the fraction; for
        // example, 90.7 seconds after the epoch gives 90.
        TimeSpan timeSpan = DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1));
        return (long)timeSpan.TotalSeconds;
    }

    #endregion


}
