using System;
using System.Collections.Generic;
using System.Text;
using RenveVel;

/// <summary>
/// The rewarded video twin of InterstitialAdsManager: shows the first configured ad whose PlayCount
/// is above zero and whose CanShow reports eReady, trying ads in list order. Only one pending result
/// callback is held at a time.
/// </summary>
public class RewardAdsManager : Singleton<RewardAdsManager>
{
    public delegate void SendResult(AdResult result, string name);

    private int ReadyAdCount;
    private SendResult mSender;

    private RewardAdConfig adConfig;
    private List<AdBase> rewardAdList = new List<AdBase>();
    private Dictionary<string, AdResultReason> mFailedreason = new Dictionary<string, AdResultReason>();
    private bool hasInited = false;

    /// <summary>
    /// go receives the messages of networks that answer through SendMessage (AppLovin). Repeat
    /// calls are ignored.
    /// </summary>
    public void Init(UnityEngine.GameObject go)
    {
        if (hasInited)
        {
            return;
        }

        hasInited = true;
        adConfig = new RewardAdConfig();
        rewardAdList = adConfig.GetList();
        for (int i = 0; i < rewardAdList.Count; i++)
        {
            rewardAdList[i].Init();
            rewardAdList[i].RegisterGameobject(go);
        }

        Logger.I("RewardAdsManager 初始化完成");
    }

    public void AddReadyAd(AdBase ad)
    {
        ReadyAdCount += 1;
        Logger.I("RewardAdsManager AddReadyAd " + ad.GetName() + " ready: " + ReadyAdCount);
    }

    public void RemoveReadyAd()
    {
        ReadyAdCount = Math.Max(0, ReadyAdCount - 1);
        Logger.I("RewardAdsManager RemoveReadyAd ready: " + ReadyAdCount);
    }

    /// <summary>
    /// True when some ad with plays left reports eReady.
    /// </summary>
    public bool IsCanShow()
    {
        return hasInited && queryAdStatus(false);
    }

    /// <summary>
    /// Uses the same selection as ShowAd but shows nothing; stores each skipped ad's reason for
    /// the trace.
    /// </summary>
    private bool queryAdStatus(bool force)
    {
        foreach (var ad in rewardAdList)
        {
            var playCountReason = CheckPlayCount(ad);
            if (force || playCountReason == AdResultReason.eReady)
            {
                var reason = ad.CanShow();
                if (reason == AdResultReason.eReady)
                {
                    Logger.I("RewardAdsManager ad ready  : " + ad.PlacementId);
                    return true;
                }
                mFailedreason[ad.PlacementId] = reason;
                Logger.I("RewardAdsManager ad not ready  : " + ad.PlacementId);
            }
            else
            {
                mFailedreason[ad.PlacementId] = playCountReason;
            }
        }
        return false;
    }

    private bool isInQueueResetTime()
    {
        return UnityEngine.Time.time - adConfig.QueueResetInterval < 0;
    }

    /// <summary>
    /// An ad with a PlayCount of zero or less is skipped as eNocap_incap before the network is
    /// asked.
    /// </summary>
    private AdResultReason CheckPlayCount(AdBase ad)
    {
        return ad.PlayCount > 0 ? AdResultReason.eReady : AdResultReason.eNocap_incap;
    }

    /// <summary>
    /// Logs the same trace as InterstitialAdsManager: the shown ad's index, then each earlier ad's
    /// reason, going down to index 0.
    /// </summary>
    private void reportAdFailReason(int index, string eventName)
    {
        if (index >= rewardAdList.Count)
        {
            return;
        }

        var sb = new StringBuilder();
        string placementId = rewardAdList[index].PlacementId;
        var inQueueTime = isInQueueResetTime() ? "y" : "n";
        sb.Append(string.Format("{0}/{1}/k/{2}", index.ToString(), inQueueTime, adConfig.GetPlacementCount(placementId)));
        for (var i = index - 1; i >= 0; i--)
        {
            placementId = rewardAdList[i].PlacementId;
            if (mFailedreason.ContainsKey(placementId))
            {
                sb.Append(string.Format("-{0}/{1}/{2}", i.ToString(), mFailedreason[placementId], adConfig.GetPlacementCount(placementId)));
            }
            else
            {
                sb.Append(string.Format("-{0}/{1}/{2}", i.ToString(), "error", adConfig.GetPlacementCount(placementId)));
            }
        }
        Singleton<EventLogger>.Instance.LogEvent(eventName, index.ToString(), sb.ToString());
    }

    /// <summary>
    /// Shows the first ready ad; when none is ready, sender is never called.
    /// </summary>
    public void ShowAd(string places, SendResult sender)
    {
        for (int i = 0; i < rewardAdList.Count; i++)
        {
            var ad = rewardAdList[i];
            if (CheckPlayCount(ad) != AdResultReason.eReady)
            {
                continue;
            }
            var reason = ad.CanShow();
            Logger.I("RewardAdsManager ShowAd " + reason + " " + ad.GetName());
            if (reason != AdResultReason.eReady)
            {
                mFailedreason[ad.PlacementId] = reason;
                continue;
            }

            // Stored before ShowAds so that a result delivered during ShowAds still reaches this
            // caller.
            mSender = sender;
            reportAdFailReason(i, EventConst.AD_TRACE);
            ad.ShowAds(HandleAdResult);

            VideoAdReportHelper.ReportVideoAdImpresstionSuccess(ad.GetName());
            Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_VIDEO_PLATFORM, "platform", string.Format("{0}_{1}_{2}", places, ad.GetName(), ad.PlacementId));
            Singleton<EventLogger>.Instance.LogEvent(EventConst.WATCH_VIDEO_SOURCE + CommonDataManager.Instance.MediaSource, "platform", ad.GetName());
            AppsFlyerLogger.trackEvent(EventConst.PLAY_VIDEO_PLATFORM, "platform", string.Format("{0}_{1}_{2}", places, ad.GetName(), ad.PlacementId));
            AdReportUtil.ReportRewardGift(ad, places);
            FacebookEventLogger.WatchAd(ad.GetName());
            return;
        }
    }

    /// <summary>
    /// Delivers the result once and then clears mSender.
    /// </summary>
    void HandleAdResult(AdResult result, string name, string placementId)
    {
        if (mSender != null)
        {
            mSender(result, name);
            mSender = null;
        }
    }

    /// <summary>
    /// Hands a network message (AppLovin's) to every ad.
    /// </summary>
    public void SendMsg(string msg)
    {
        for (int i = 0; i < rewardAdList.Count; i++)
        {
            rewardAdList[i].HandleMsg(msg);
        }
    }
}
