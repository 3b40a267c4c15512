/*
 * Picks and shows one interstitial ad from a configured list, tried in order, and keeps listeners
 * informed of ad readiness. Init builds the list from InterstitialAdConfig and sets up each ad.
 * ShowAd then walks the list and shows the first ad whose play count and own CanShow both report
 * eReady. Reasons for every skipped ad are kept in mFailedreason, so the trace logged at show time
 * can explain why earlier entries were passed over. The pending result callback waits in mSender
 * until HandleAdResult delivers it, and a separate ready counter drives READY and LOADING
 * notifications to registered listeners.
 */
using System;
using System.Collections.Generic;
using ADWrapper;
using RenveVel;
using PRIROLIOCore;
using BSKUI;
using Random = UnityEngine.Random;
using System.Text;

public class InterstitialAdsManager : Singleton<InterstitialAdsManager>
{
    public delegate void SendResult(AdResult result, string name);
    public delegate void StateUpdate(ADState state);
    public delegate void WillStart();

    /// <summary>
    /// Placement ids that have been shown at least once, each stored only once.
    /// </summary>
    private List<string> mShowPlacements;

    private event StateUpdate StateUpdateEvent;

    /// <summary>
    /// Count of loaded ads reported through AddReadyAd and RemoveReadyAd; it never drops below
    /// zero.
    /// </summary>
    private int ReadyAdCount;
    /// <summary>
    /// Result callback of the most recent show; it is replaced on each show and cleared once
    /// delivered.
    /// </summary>
    private SendResult mSender;
    private float queryTime;
    private AdId mCurrentId;

    private InterstitialAdConfig adConfig;
    private List<AdBase> interstitialAdList = new List<AdBase>();
    /// <summary>
    /// Latest non-ready reason per placement id, overwritten on each pass through the list.
    /// </summary>
    private Dictionary<string, AdResultReason> mFailedreason;
    private bool hasInited = false;
    private bool isInitializing = false;

    private float QUERY_TIME_INTERVAL = 1f;

    private string mCurPlacementId = string.Empty;

    public AdId CurrentId
    {
        get { return mCurrentId; }
    }

    public void Init()
    {
        // Repeat calls are ignored once setup has run or while it is still running.
        if (hasInited || isInitializing)
        {
            return;
        }

        isInitializing = true;
        adConfig = new InterstitialAdConfig();
        // Ad order from the config is the priority order used by TryPlayAd and queryAdStatus.
        interstitialAdList = adConfig.GetList();
        mShowPlacements = new List<string>();
        mFailedreason = new Dictionary<string, AdResultReason>();
        for (int i = 0; i < interstitialAdList.Count; i++)
        {
            interstitialAdList[i].Init();
            // Needs GameController.Instance to exist, so Init must run after it is created.
            interstitialAdList[i].RegisterGameobject(GameController.Instance.gameObject);
        }
        hasInited = true;
        isInitializing = false;

        Logger.I("InterstitialAdsManager 初始化完成");
    }


    public void AddReadyAd()
    {
        ReadyAdCount += 1;

        // READY is raised on every addition, not only the first.
        if (StateUpdateEvent != null)
        {
            StateUpdateEvent(ADState.Interstitial_READY);
        }

        Logger.I("InterstitialAdsManager AddReadyAd");
    }

    public void RemoveReadyAd()
    {
        ReadyAdCount = Math.Max(0, ReadyAdCount - 1);

        // LOADING fires only when the count reaches zero. With two ready ads, the first removal
        // fires nothing and the second fires LOADING. Further removals keep the count at zero and
        // fire LOADING again.
        if (ReadyAdCount <= 0)
        {
            if (StateUpdateEvent != null)
            {
                StateUpdateEvent(ADState.Interstitial_LOADING);
            }
        }

        Logger.I("InterstitialAdsManager RemoveReadyAd");
    }

    public void RegisterAdStateUpCallback(StateUpdate callback)
    {
        StateUpdateEvent += callback;
    }

    public void UnregisterAdStateUpCallback(StateUpdate callback)
    {
        StateUpdateEvent -= callback;
    }

    public bool IsCanShow()
    {
        return false;
    }


    /// <summary>
    /// Uses the same selection as TryPlayAd but shows nothing. It records the ready ad's id and
    /// placement, and stores each skipped ad's reason for the trace.
    /// </summary>
    private bool queryAdStatus(bool force)
    {
        // The first ad in list order that passes wins, and later ads are not checked.
        foreach (var ad in interstitialAdList)
        {
            var playCountReason = CheckPlayCount(ad);
            // force bypasses the play-count check but not the ad's own CanShow.
            if (force || playCountReason == AdResultReason.eReady)
            {
                var reason = ad.CanShow();
                if (reason == AdResultReason.eReady)
                {
                    mCurrentId = ad.GetId();
                    mCurPlacementId = ad.PlacementId;
                    Logger.I("RewardAdsManager ad ready  : " + ad.PlacementId);
                    return true;
                }
                else
                {
                    mFailedreason[ad.PlacementId] = reason;
                    Logger.I("RewardAdsManager ad not ready  : " + ad.PlacementId);  
                }
            } else {
                mFailedreason[ad.PlacementId] = playCountReason;
            }
        }
        return false;
    }

    private bool isInQueueResetTime()
    {
        // True while game time since startup is below QueueResetInterval. With an interval of 30
        // and Time.time 12, 12 - 30 < 0 gives true.
        return UnityEngine.Time.time - adConfig.QueueResetInterval < 0;
    }

    private AdResultReason CheckPlayCount(AdBase ad)
    {
        AdResultReason ret;
        // An ad with zero or negative PlayCount is reported as eNocap_incap and is skipped unless
        // forced.
        if (ad.PlayCount > 0)
            ret = AdResultReason.eReady;
        else
            ret = AdResultReason.eNocap_incap;
        return ret;
    }

    /// <summary>
    /// Logs a trace for the ad at index and then for every earlier ad, going down to index 0. For
    /// example, index 2 outside the reset window gives
    /// "2/n/k/&lt;count&gt;-1/&lt;reason&gt;/&lt;count&gt;-0/&lt;reason&gt;/&lt;count&gt;". An
    /// earlier ad with no reason stored in mFailedreason logs "error". An index at or past the list
    /// end logs nothing.
    /// </summary>
    private void reportAdFailReason(int index, string eventName, bool force = false)
    {
        if (index >= interstitialAdList.Count)
        {
            return;
        }
        
        var sb = new StringBuilder();
        string placementId = interstitialAdList[index].PlacementId;
        var inQueueTime = isInQueueResetTime() ? "y" : "n";
        sb.Append(string.Format("{0}/{1}/k/{2}", index.ToString(), inQueueTime, adConfig.GetPlacementCount(placementId)));
        // Walks downward, so the trace lists the nearest skipped ad first.
        for (var i = index-1; i >= 0; i--)
        {
            placementId = interstitialAdList[i].PlacementId;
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

    public void ShowAd(string places, SendResult sender = null, WillStart willStartCallback = null)
    {
        // When no ad qualifies, nothing is shown and sender is never called.
        TryPlayAd(places, sender, willStartCallback);
    }

    private bool TryPlayAd(string places, SendResult sender, WillStart willStartCallback, bool force=false)
    {
        // Before Init the list is empty, so the loop does nothing and never touches the
        // collections that Init creates.
        for (int i = 0; i < interstitialAdList.Count; i++)
        {
            var ad = interstitialAdList[i];
            Logger.I("IsPlayed check " + ad.GetName());

            var playCountReason = CheckPlayCount(ad);
            Logger.I("IsPlayed reason1 " + playCountReason + ad.GetName());
            if (force || playCountReason == AdResultReason.eReady)
            {
                var reason = ad.CanShow();
                Logger.I("IsPlayed reason2 "+ reason + ad.GetName());
                if (reason == AdResultReason.eReady)
                {
                    // Stored before ShowAds so that HandleAdResult, passed as the result handler,
                    // can deliver it.
                    mSender = sender;

                    if (!mShowPlacements.Contains(ad.PlacementId))
                    {
                        mShowPlacements.Add(ad.PlacementId);
                    }

                    // The trace is logged before showing. By now every earlier ad has a reason
                    // stored during this same pass.
                    reportAdFailReason(i, "interstitial_ad_trace");

                    Logger.I("ymym ad show  : " + interstitialAdList[i].GetName() + "    " + interstitialAdList[i].PlacementId);
                    // willStartCallback is wrapped so that a null callback is skipped when the ad
                    // calls back.
                    ad.ShowAds(HandleAdResult, () =>
                    {
                        if (willStartCallback != null)
                        {
                            willStartCallback();
                        }
                    });
                    // The show counter and event logs are updated right after ShowAds is called,
                    // not when the ad finishes.
                    CommonDataManager.Instance.AdverisementShowCount += 1;

                    Singleton<EventLogger>.Instance.LogEvent("play_ins_platform", "platform", string.Format("{0}_{1}_{2}", places, ad.GetName(), ad.PlacementId));
                    Singleton<EventLogger>.Instance.LogEvent("watch_video_" + CommonDataManager.Instance.MediaSource, "platform", ad.GetName());
                    AppsFlyerLogger.trackEvent("play_ins_platform", "platform", string.Format("{0}_{1}_{2}", places, ad.GetName(), ad.PlacementId));

                    AdReportUtil.ReportInterstitalGift(ad, places);
                    FacebookEventLogger.WatchAd(ad.GetName());
                
                    return true;
                }
                // Reached only when CanShow gave something other than eReady.
                mFailedreason[ad.PlacementId] = reason;
            }
            else
            {
                mFailedreason[ad.PlacementId] = playCountReason;
            }
        }

        return false;
    }


    void HandleAdResult(AdResult result, string name, string placementId)
    {
        if (mSender != null)
        {
            mSender(result, name);
            // Nulled after one call, so a repeated result for the same show is not delivered
            // twice.
            mSender = null;
        }

        // CurrentId is reset after each result, whether or not a sender was waiting.
        mCurrentId = AdId.INVAILD_ID;
    }

    public void SendMsg(string msg)
    {
        for (int i = 0; i < interstitialAdList.Count; i++)
        {
            // Every ad in the list receives the message, in list order.
            interstitialAdList[i].HandleMsg(msg);
        }
    }
}
