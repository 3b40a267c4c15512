/*
 * Connects Chartboost rewarded video at the GameOver location to the shared rewarded-ad manager.
 * Init starts the SDK from a colon-separated placement id, or requests a cached video if the SDK
 * already runs, and hooks the static Chartboost events. A cached video marks this source ready,
 * and ShowAds stores the callbacks used by later events. Dismiss, close and completion all pass
 * through HandleShowResult, which reports the first outcome to the caller, schedules ReloadAd
 * while plays remain, and resets the retry count that ReloadAd increments.
 */
using System;
using System.Collections;
using Torvevio.Addtions;
using UnityEngine;
using ChartboostSDK;

public sealed class ChartboostAd : AdBase
{
	public const string Name = "CHARTBOOST_VIDEO";
	private HandleResult mResult;
	private OnAdStarted onAdStarted;
    private int retrytime;
    private int maxRetryTime = 3;
    
	public override AdId GetId()
	{
		return AdId.CHARTBOOST_VIDEO;
	}

	public override String GetName()
	{
		return Name;
	}

	public override void Init()
	{
		PlacementId = mPlacementConfig.PlacementId;
	    PlayCount = mPlacementConfig.Count;
        if (!Chartboost.isInitialized())
		{
			// The id must contain a colon, and its two parts go to initWithAppId; without a colon,
			// ids[1] throws.
			string[] ids = PlacementId.Split(':');
			CBExternal.initWithAppId(ids[0], ids[1]);
			CBExternal.setGameObjectName(Chartboost.instance.name);
		}
		else
		{
			// An SDK that is already running is asked for a video directly; otherwise
			// didInitialize requests one after a successful start.
			Chartboost.cacheRewardedVideo(CBLocation.GameOver);
		}
		Chartboost.didInitialize += didInitialize;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
	}

    public override AdResultReason CanShow()
	{
		if (Chartboost.hasRewardedVideo(CBLocation.GameOver))
        {
            return AdResultReason.eReady;
        }
		return AdResultReason.eIsloading;
	}

	public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
	{
		this.mResult = result;
        this.onAdStarted = onAdStarted;
		// The same GameOver location is used for caching, checking and showing, so CanShow only
		// sees videos cached through this class's calls.
		Chartboost.showRewardedVideo(CBLocation.GameOver);
		Singleton<RewardAdsManager>.Instance.RemoveReadyAd();
		ReducePlayCount();
	}

	private void HandleShowResult(AdResult result)
	{
		if (mResult != null)
		{
			mResult(result, GetName(), PlacementId);
			mResult = null;
		}
		Logger.I("reload ad count: " + PlayCount);
		
		if (PlayCount > 0)
		{
			GameController.Instance.StartCoroutine(ReloadAd());
		}
		// StartCoroutine runs ReloadAd up to its first yield straight away, so its retrytime++
		// happens before this reset. From 0 the count becomes 1, passes the check and waits, and
		// then this line leaves 0 for the next round.
		retrytime = 0;
	}

	private void didInitialize(bool status)
	{
		Logger.I(string.Format("didInitialize: {0}", status));
		if (status)
		{
			Chartboost.cacheRewardedVideo(CBLocation.GameOver);
		}
	}
	
	private void didFailToLoadRewardedVideo(CBLocation location, CBImpressionError error)
	{
		Logger.I(string.Format("didFailToLoadRewardedVideo: {0} at location {1}", error, location), Name);
		// A failed load is retried only while plays remain.
		if (PlayCount > 0)
		{
			GameController.Instance.StartCoroutine(ReloadAd());
		}
	}
	
	private void didDismissRewardedVideo(CBLocation location)
	{
		Logger.I("didDismissRewardedVideo: " + location, Name);
		// Whichever of dismiss, close and completion arrives first while mResult is set decides
		// the result the caller gets. Each of them still starts a reload while plays remain.
		HandleShowResult(AdResult.AD_VIDEO_CANCEL);
	}
	
	private void didCloseRewardedVideo(CBLocation location)
	{
		Logger.I("didCloseRewardedVideo: " + location, Name);
		HandleShowResult(AdResult.AD_VIDEO_SUCCESS);
	}
	
	private void didClickRewardedVideo(CBLocation location)
	{
		Logger.I("didClickRewardedVideo: " + location, Name);
	}
	
	private void didCacheRewardedVideo(CBLocation location)
	{
		Logger.I("didCacheRewardedVideo: " + location, Name);
		// A cached video is what offers this source to the manager as ready.
		Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
	}
	
	private void didCompleteRewardedVideo(CBLocation location, int reward)
	{
		Logger.I(string.Format("didCompleteRewardedVideo: reward {0} at location {1}", reward, location), Name);
		HandleShowResult(AdResult.AD_VIDEO_SUCCESS);
	}
	
	private void didDisplayRewardedVideo(CBLocation location)
	{
		Logger.I("didDisplayRewardedVideo: " + location, Name);
	}
    /// <summary>
    /// Every attempt is counted before the wait. With maxRetryTime 3, counts 1 and 2 cache again
    /// after ReloadInterval, and count 3 does nothing until HandleShowResult zeroes the count.
    /// </summary>
    private IEnumerator ReloadAd()
    {
        Logger.I("ChartboostAd Reload Ad");
        retrytime++;
        if (retrytime < maxRetryTime)
        {
            yield return new WaitForSeconds(ReloadInterval);
            Chartboost.cacheRewardedVideo(CBLocation.GameOver);
        }
    }
}
