/*
 * Wraps the MoPub Android SDK to load and show a single rewarded video ad unit and report its
 * outcome. Awake subscribes to MoPubManager events and OnDestroy unsubscribes them. Start
 * initializes the SDK, and the SDK's initialized event triggers the first load. The loaded event
 * marks the ad available and ShowRewardVideo plays it and clears that flag. Shown, reward, expiry
 * and failure events each request a fresh load. Outcomes reach the caller through the stored
 * adResultCallback only on a reward or a play failure.
 */
using ADWrapper;
using PRIROLIOCore;
using UnityEngine;

public class MopubMediation : MonoSingleton<MopubMediation>
{

    public delegate void AdResultCallback(AdResult result, string name);
    public delegate void AdReadyToStart();

    #region Private Events
    private const string AD_NAME = "MopubMediation";

    /// <summary>
    /// Only the first entry is used for init, load and show; the whole array is passed when loading
    /// plugins.
    /// </summary>
    private string[] _rewardedVideoAdUnits = {
        "YOUR_MOPUB_REWARDED_AD_UNIT_ID",
    };

    public MoPubBase.RewardedNetwork[] networksToInit = {
        MoPubBase.RewardedNetwork.Facebook,
        MoPubBase.RewardedNetwork.AdMob,
        MoPubBase.RewardedNetwork.Unity,
        MoPubBase.RewardedNetwork.Chartboost,
        MoPubBase.RewardedNetwork.Vungle
    };
    #endregion

    AdResultCallback adResultCallback;
    /// <summary>
    /// Set by the loaded event and cleared on show, load failure or expiry.
    /// </summary>
    bool isAdAvailable;

    void Awake()
    {
        // Subscribed in Awake so the handlers are in place before Start initializes the SDK and
        // its events can fire.
        AddEventListener();
    }

    void Start()
    {
        MoPubAndroid.InitializeSdk(_rewardedVideoAdUnits[0]);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
    }

    public bool IsCanShow()
    {
        return isAdAvailable;
    }

    public void ShowRewardVideo(string places, AdResultCallback adResultCallback, AdReadyToStart adReadyToStart = null)
    {
        // When nothing is loaded, a failure is reported and a load is requested, but no callback
        // is called.
        if (!IsCanShow())
        {
            Debug.LogError("Please Check Ad State");
            VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_NotReady);
            LoadAd();
            return;
        }

        VideoAdReportHelper.ReportVideoAdImpresstionSuccess(AD_NAME);

        Singleton<EventLogger>.Instance.LogEvent("ad_fill_rate", "action", string.Format("{0}_{1}_{2}", places, AD_NAME, _rewardedVideoAdUnits[0]));
        Singleton<EventLogger>.Instance.LogEvent("play_video_platform", "platform", string.Format("{0}_{1}_{2}", places, AD_NAME, _rewardedVideoAdUnits[0]));
        AppsFlyerLogger.trackEvent("play_video_platform", "platform", string.Format("{0}_{1}_{2}", places, AD_NAME, _rewardedVideoAdUnits[0]));
        Singleton<EventLogger>.Instance.LogEvent("watch_video_" + CommonDataManager.Instance.MediaSource, "platform", string.Format("{0}_{1}_{2}", places, AD_NAME, _rewardedVideoAdUnits[0]));

        // Called before the video is requested, so the caller can react before playback starts.
        if (adReadyToStart != null)
        {
            adReadyToStart();
        }

        // A null argument keeps the callback from an earlier show in place.
        if (adResultCallback != null)
        {
            this.adResultCallback = adResultCallback;
        }

        MoPubAndroid.ShowRewardedVideo(_rewardedVideoAdUnits[0]);
        // Cleared right after showing, so a second show has to wait for the next loaded event.
        isAdAvailable = false;
    }

    void HandleAdResult(AdResult adResult)
    {
        Singleton<EventLogger>.Instance.LogEvent("play_video_platform_result", "PLATFORM", string.Format("Show_{0}_{1}", AD_NAME, _rewardedVideoAdUnits[0]));

        // The callback is not cleared after use, so it also receives later results until it is
        // replaced.
        if (adResultCallback != null)
        {
            adResultCallback(adResult, AD_NAME);
        }
    }

    void LoadAd()
    {
        Debug.Log("MopubMediation Reload Ad");

        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, null, null, 99999.0, 99999.0);
    }

    private void AdFailed(string adUnitId, string action, string error)
    {
        var message = "MopubMediation Failed to " + action + " ad unit " + adUnitId;
        if (!string.IsNullOrEmpty(error))
        {
            message += ": " + error;
        }
        Debug.LogError(message);
        // Every load or play failure requests another load right away.
        LoadAd();
    }

    #region Private Event Handler
    void OnSdkInitializedEvent(string adUnitId)
    {
        Debug.Log("MopubMediation OnSdkInitializedEvent: " + adUnitId);
        // The first load happens here, after the SDK reports it is ready.
        LoadAd();
    }
    //
    // Trigger loaded events
    //
    void OnRewardedVideoLoadedEvent(string adUnitId)
    {
        isAdAvailable = true;
        Debug.Log("MopubMediation OnRewardedVideoLoadedEvent: " + adUnitId);
    }
    void OnRewardedVideoFailedEvent(string adUnitId, string error)
    {
        isAdAvailable = false;
        AdFailed(adUnitId, "load rewarded video", error);
    }
    void OnRewardedVideoExpiredEvent(string adUnitId)
    {
        Debug.Log("MopubMediation OnRewardedVideoExpiredEvent: " + adUnitId);
        isAdAvailable = false;
        LoadAd();
    }

    void OnRewardedVideoShownEvent(string adUnitId)
    {
        Debug.Log("MopubMediation OnRewardedVideoShownEvent: " + adUnitId);
        // A new load is requested as soon as the shown event arrives.
        LoadAd();
    }

    void OnRewardedVideoClickedEvent(string adUnitId)
    {
        Debug.Log("MopubMediation OnRewardedVideoClickedEvent: " + adUnitId);
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnitId, string error)
    {
        AdFailed(adUnitId, "play rewarded video", error);
        // AdFailed has already requested a reload before the caller gets the failure.
        HandleAdResult(AdResult.AD_VIDEO_FAILED);
    }
    void OnRewardedVideoReceivedRewardEvent(string adUnitId, string label, float amount)
    {
        Debug.Log("MopubMediation OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnitId + " currency:" + label + " amount:" + amount);

        LoadAd();
        // A reward is the only path that reports success, and the reload is requested first.
        HandleAdResult(AdResult.AD_VIDEO_SUCCESS);
    }

    void OnRewardedVideoClosedEvent(string adUnitId)
    {
        // Closing alone reports nothing, so a video closed without a reward leaves the caller
        // without a result.
        Debug.Log("MopubMediation OnRewardedVideoClosedEvent: " + adUnitId);

    }

    void OnRewardedVideoLeavingApplicationEvent(string adUnitId)
    {
        Debug.Log("MopubMediation OnRewardedVideoLeavingApplicationEvent: " + adUnitId);
    }
    #endregion

    void OnDestroy()
    {
        // Unsubscribing keeps the static MoPubManager events from calling into a destroyed object.
        RemoveEventListener();
    }

    void AddEventListener()
    {
        MoPubManager.OnSdkInitalizedEvent += OnSdkInitializedEvent;
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    void RemoveEventListener()
    {
        // Must mirror AddEventListener handler for handler.
        MoPubManager.OnSdkInitalizedEvent -= OnSdkInitializedEvent;
        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }
}
