/*
 * Adapts the AppLovin rewarded interstitial to the shared AdBase interface, driven by string
 * messages rather than typed events. RegisterGameobject names the GameObject that receives SDK
 * messages. Those messages reach HandleMsg, which matches them by substring to mark the source
 * ready, report a reward, or reload. ShowAds stores the result callback that handleSuccess later
 * invokes once and clears.
 */
using System;
using System.Collections;
using UnityEngine;
using Torvevio;
using Torvevio.Addtions;
using Torvevio.Billing.Purchase;


public sealed class AppLovinAds : AdBase
{
    public const string Name = "APPLOVIN";
    private bool isDebug;
    private int retrytime;
    private HandleResult mResult;

    public Boolean showErrorLogs = true;
    public Boolean showWarningLogs = true;
    public Boolean showInfoLogs = false;
    public Boolean showDebugLogs = false;
    private int maxRetryTime = 3;

    public override AdId GetId()
    {
        return AdId.APPLOVING;
    }

    public override String GetName()
    {
        return Name;
    }

    public override void Init()
    {
        PlacementId = mPlacementConfig.PlacementId;
        PlayCount = mPlacementConfig.Count;
        // The PlacementId from the config doubles as the SDK key, and the first rewarded ad is
        // requested right after the SDK is initialized.
        AppLovin.SetSdkKey(PlacementId);
        AppLovin.InitializeSdk();
        AppLovin.LoadRewardedInterstitial();
    }

    public override AdResultReason CanShow()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            return AdResultReason.eReady;
        }
        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
    {
        this.mResult = result;
        AppLovin.ShowRewardedInterstitial();
        Singleton<RewardAdsManager>.Instance.RemoveReadyAd();
        ReducePlayCount();
        // onAdStarted fires right after the show call rather than on an SDK playback message, and
        // it is not stored.
        if (onAdStarted != null)
        {
            onAdStarted();
        }
    }

    public override void RegisterGameobject(GameObject go)
    {
        AppLovin.SetUnityAdListener(go.name);
    }

    public override void HandleMsg(string ev)
    {
        Logger.I("Apploving " + ev);
        // The checks run in order and use Contains, so a message holding more than one marker is
        // handled by the first match only; unmatched messages are only logged.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            handleSuccess();
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            Logger.I(ev);
            Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // A load failure goes through the counted, delayed retry path.
            GameController.Instance.StartCoroutine(ReloadAd());
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            // After the ad is hidden, the next one is requested at once without counting a retry.
            GameController.Instance.StartCoroutine(ReloadAd(false));
        }
    }

    /// <summary>
    /// With isRetry false the ad reloads immediately and retrytime is untouched. With true the
    /// attempt is counted and, while the count stays below maxRetryTime, loads after
    /// ReloadInterval: from 0, counts 1 and 2 reload and count 3 does nothing.
    /// </summary>
    private IEnumerator ReloadAd(bool isRetry = true)
    {
        if (!isRetry)
        {
            PreloadAd();
            Logger.I("AppLovinAds Reload Ad");
        }
        else
        {
            retrytime++;
            if (retrytime < maxRetryTime)
            {
                yield return new WaitForSeconds(ReloadInterval);
                PreloadAd();
                Logger.I("AppLovinAds Reload Ad");
            }
        }
    }

    private void PreloadAd()
    {
        AppLovin.LoadRewardedInterstitial();
    }
    /// <summary>
    /// This is the only place in the class that invokes mResult, so only a reward approval reports
    /// back to the caller.
    /// </summary>
    private void handleSuccess()
    {
        if (mResult != null)
        {
            mResult(AdResult.AD_VIDEO_SUCCESS, GetName(), PlacementId);
            mResult = null;
        }
        Logger.I("reload ad count: " + PlayCount);

        if (PlayCount > 0)
        {
            GameController.Instance.StartCoroutine(ReloadAd());
        }
    }

}
