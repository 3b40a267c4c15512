/*
 * Runs Facebook Audience Network rewarded video as one source for the rewarded-ad manager.
 * SetupFacebookVideo builds a fresh ad object and wires its delegates. A load marks the source
 * ready, impression logging fires the start callback, and completion or close report through
 * HandleShowResult, which also schedules ReloadAd while plays remain. ReloadAd disposes the
 * current ad object and rebuilds it; isLoading keeps two reloads from overlapping, and retrytime
 * caps attempts until a load succeeds.
 */
using System;
using System.Collections;
using Torvevio;
using Torvevio.Addtions;
using UnityEngine;
using AudienceNetwork;

public sealed class FacebookAds : AdBase
{
	public const string Name = "FACEBOOK";
	
	private AudienceNetwork.RewardedVideoAd rewardedVideoAd;

	private HandleResult mResult;
	private int retrytime;
	private int maxRetryTime = 3;
	/// <summary>
	/// Set by the load delegate and cleared in ShowAds; CanShow reads this flag instead of asking
	/// the SDK.
	/// </summary>
	private bool isLoaded;
	private OnAdStarted onAdStarted;
	private bool isLoading;

    public override AdId GetId()
	{
		return AdId.FACEBOOK_ADS;
	}
	
	public override String GetName()
	{
		return Name;
	}
	
	public override void Init()
	{
		PlacementId = mPlacementConfig.PlacementId;
		PlayCount = mPlacementConfig.Count;
        SetupFacebookVideo();
		rewardedVideoAd.LoadAd();
	}

    private void SetupFacebookVideo()
    {
        // Each call replaces rewardedVideoAd with a new object, so every delegate below is
        // attached again; ReloadAd disposes the previous object first.
        rewardedVideoAd = new AudienceNetwork.RewardedVideoAd(PlacementId);
        rewardedVideoAd.Register(GameController.Instance.gameObject);

        rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            Logger.I("RewardedVideoAdDidLoad");
            isLoaded = true;
            retrytime = 0;
            // With no plays left the loaded ad is not offered to the manager, which matches
            // CanShow returning eNocap_incap.
            if (PlayCount > 0)
            {
                Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
            }
        };
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            Logger.I("FacebookAds RewardedVideoAdDidFailWithError: " + error);
            // An error starts a counted reload and logs an analytics event whose value is "fb-"
            // followed by the error text.
            GameController.Instance.StartCoroutine(ReloadAd());
            Singleton<EventLogger>.Instance.LogEvent("ad_failed", "action", "fb-"+ error);
        };
        rewardedVideoAd.RewardedVideoAdDidFail = delegate ()
        {
            Logger.I("FacebookAds RewardedVideoAdDidFail.");
        };
        rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
        {
            if (onAdStarted != null)
            {
                onAdStarted();
            }
        };
        // A close before the video completed reports a cancel; after it, mResult is already cleared.
        rewardedVideoAd.RewardedVideoAdDidClose = delegate ()
        {
            HandleShowResult(AdResult.AD_VIDEO_CANCEL);
        };
        rewardedVideoAd.RewardedVideoAdComplete = delegate ()
        {
            HandleShowResult(AdResult.AD_VIDEO_SUCCESS);
        };
    }

    private IEnumerator ReloadAd()
    {
        // isLoading is set before the wait and cleared after it, so a reload asked for during the
        // wait only logs. Once retrytime reaches 3 the flag is cleared at once and nothing loads
        // until a successful load zeroes the count.
        if (!isLoading)
        {
            isLoading = true;
            Logger.I("FacebookAds Reload Ad");
            retrytime++;
            if (retrytime < maxRetryTime)
            {
                yield return new WaitForSeconds(ReloadInterval);
                try
                {
                    // The old object is disposed and replaced rather than reused. An exception
                    // from any of these steps is logged, and the coroutine still goes on to clear
                    // isLoading.
                    rewardedVideoAd.Dispose();
                    SetupFacebookVideo();
                    rewardedVideoAd.LoadAd();
                }
                catch (Exception e)
                {
                    Logger.E("RewardedVideoAd", e);
                }
            }
            isLoading = false;
        }
        else
        {
            Logger.I("FacebookAds is Loading");
        }
    }

    public override AdResultReason CanShow()
	{
		// The play cap is checked before load state, so an exhausted source reports eNocap_incap
		// even when an ad is loaded.
		if (PlayCount <= 0)
			return AdResultReason.eNocap_incap;
		if (isLoaded)
			return AdResultReason.eReady;
		return AdResultReason.eIsloading;
	}
	
	public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
	{
		mResult = result;
		this.onAdStarted = onAdStarted;
		rewardedVideoAd.Show();
        // Cleared right after Show, so CanShow reports loading until the next load delegate fires.
        isLoaded = false;
		Singleton<RewardAdsManager>.Instance.RemoveReadyAd();
		ReducePlayCount();
	}

	private void HandleShowResult(AdResult result)
	{
        if (mResult != null) {
            mResult(result, GetName(), PlacementId);
            mResult = null;
        }
	    Logger.I("reload ad count: " + PlayCount);

        if (PlayCount > 0)
	    {
	        GameController.Instance.StartCoroutine(ReloadAd());
        }
    }
}
