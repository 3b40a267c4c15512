/*
 * Connects the ironSource rewarded-video agent to the shared rewarded-ad manager. Init splits the
 * config id into a placement and an app key, initializes the agent for rewarded video, and hooks
 * its static events. Availability changes mark the source ready, and ShowAds stores the callbacks
 * that the started, ended, rewarded, failed and close events use. Results pass through
 * HandleAdResult, which reports once to the caller and starts no reload; readiness comes back
 * through the agent's availability event.
 */
using System;
using System.Collections;
using Torvevio.Addtions;
using Torvevio.Billing.Purchase;
using UnityEngine;
using UnityEngine.UI;

public class IronSourceAds : AdBase
{
	public const string Name = "IRONSOURCE";
    
	private HandleResult mResult;
	private OnAdStarted onAdStarted;
    private int retrytime;
    private bool isLoaded;
    private bool isDebug;
	private int maxRetryTime = 3;
	/// <summary>
	/// Filled from the second part of the config id in Init.
	/// </summary>
	private string appKey = "";
        
    public override AdId GetId()
	{
		return AdId.IRONSOURCE;
	}

	public override String GetName()
	{
		return Name;
	}

	public override void Init()
	{
		// Config id must be "placement:appKey"; without a colon, ids[1] throws.
		string[] ids = mPlacementConfig.PlacementId.Split(':');
		PlayCount = mPlacementConfig.Count;
		// For example, a config id of "abc:key1" gives PlacementId "abc" and appKey "key1".
		PlacementId = ids[0];
		appKey = ids[1];

		if (isDebug)
		{
            PlacementId = "DefaultRewardedVideo";
		}

		IronSource.Agent.init(appKey, IronSourceAdUnits.REWARDED_VIDEO);
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += onRewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;
		IronSourceEvents.onRewardedVideoAdClickedEvent += RewardedVideoAdClickedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdCloseEvent;
	    Logger.I("IronSourceAds init  PlacementId " + PlacementId + " appid " + appKey);
    }

    public override AdResultReason CanShow()
	{
		// Readiness is read from the agent on each call rather than from a cached flag.
		if (IronSource.Agent.isRewardedVideoAvailable())
		{
		    return AdResultReason.eReady;
		}
		return AdResultReason.eIsloading;
	}

	public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
	{
		this.mResult = result;
	    this.onAdStarted = onAdStarted;
		// mResult and onAdStarted are set before this call because the agent's events read them.
		IronSource.Agent.showRewardedVideo(PlacementId);
		ReducePlayCount();
		Singleton<RewardAdsManager>.Instance.RemoveReadyAd();
	}

	private IEnumerator WhenAdsLoaded(float delay = 0)
	{
		yield return new WaitForSeconds(delay);
		int maxTime = 20;
		int tryCount = 0;
	
		while (!IronSource.Agent.isRewardedVideoAvailable() && tryCount < maxTime)
		{
			yield return new WaitForSeconds(1f);
			tryCount++;
		}
		
		Logger.I("IronSource Ads was Loaded ");
		Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
	}

	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		Logger.I("unity-script: I got RewardedVideoAdRewardedEvent, amount = " + placement.getRewardAmount() + " name = " +
		          placement.getRewardName());
		HandleAdResult(AdResult.AD_VIDEO_SUCCESS);
	}
	void onRewardedVideoAvailabilityChangedEvent(bool available)
	{
		Logger.I("onRewardedVideoAvailabilityChangedEvent"  + available);
		// Only a true availability adds the source; a false one does not remove it from the ready
		// list here.
		if (available)
		{
            Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
        }
	}

	/// <summary>
	/// End and reward report success, close a cancel; only the first one reaches mResult.
	/// </summary>
	void RewardedVideoAdCloseEvent()
	{
		HandleAdResult(AdResult.AD_VIDEO_CANCEL);
		Logger.I("unity-script: I got RewardedVideoAdCloseEvent");
	}

	void RewardedVideoAdStartedEvent()
	{
		Logger.I("unity-script: I got RewardedVideoAdStartedEvent");
		if (onAdStarted != null)
		{
			onAdStarted();
		}
	}

	void RewardedVideoAdEndedEvent()
	{
		Logger.I("unity-script: I got RewardedVideoAdEndedEvent");
		HandleAdResult(AdResult.AD_VIDEO_SUCCESS);
	}

	void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		Logger.I("unity-script: I got RewardedVideoAdShowFailedEvent, code :  " + error.getCode() + ", description : " +
		          error.getDescription());
		// A failed show reports AD_VIDEO_FAILED and clears mResult, so any later event for the
		// same show reports nothing.
		HandleAdResult(AdResult.AD_VIDEO_FAILED);
	}

	void RewardedVideoAdClickedEvent(IronSourcePlacement placement)
	{
		Logger.I("unity-script: I got RewardedVideoAdClickedEvent, name = " + placement.getRewardName());
	}

	
	/// <summary>
	/// Unlike the other sources' result handlers, this one starts no reload even while PlayCount is
	/// above zero.
	/// </summary>
	private void HandleAdResult(AdResult result)
	{
		if (mResult != null)
		{
			mResult(result, GetName(), PlacementId);
			mResult = null;
		}
		
        Logger.I("reload ad count: " + PlayCount);
	}
}
