/*
 * Wraps the Google Mobile Ads rewarded-video singleton as one ad source for the rewarded-ad
 * manager. Init requests the first ad and hooks the SDK events onto the shared singleton. A load
 * event marks this source ready with RewardAdsManager, and ShowAds stores the caller's result and
 * start callbacks before showing. The reward and close events go through the main-thread
 * dispatcher into HandleShowResult, which hands the first result to the stored callback, clears
 * it, and schedules a reload while plays remain. Failed loads retry through StartLoadAd, whose
 * retry counter is reset by the load handler.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using Torvevio;
using Torvevio.Addtions;
using UnityEngine;

public sealed class AdmobAds : AdBase
{
    public const string Name = "ADMOB_MEDIATION";
    /// <summary>
    /// SDK singleton, assigned in Init; until then CanShow sees null and reports the source as
    /// still loading.
    /// </summary>
    private RewardBasedVideoAd rewardBasedVideo;
    /// <summary>
    /// Set after the first subscription, so calling Init again does not attach each handler a
    /// second time to the shared singleton.
    /// </summary>
    private bool rewardBasedEventHandlersSet;
    /// <summary>
    /// Result callback for the ad being shown, set in ShowAds and cleared after its first use, so
    /// later events from the same show report nothing to the caller.
    /// </summary>
    private HandleResult mResult;
    private OnAdStarted onAdStarted;
    private float loadTime;
    /// <summary>
    /// Counts failed reload runs since the last successful load; HandleRewardBasedVideoLoaded puts
    /// it back to 0.
    /// </summary>
    private int retrytime;

    /// <summary>
    /// When AppConfig.Debug is set, the requests built in Init and StartLoadAd also register this
    /// device as a test device.
    /// </summary>
    private bool isDebug = AppConfig.Debug;
    private int maxRetryTime = 3;

    public override AdId GetId()
    {
        return AdId.ADMOB;
    }

    public override String GetName()
    {
        return Name;
    }

    public override void Init()
    {
        PlacementId = mPlacementConfig.PlacementId;
        PlayCount = mPlacementConfig.Count;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        if (isDebug)
        {
            AdRequest request = new AdRequest.Builder()
                .AddKeyword("game")
                .AddTestDevice(GetTestDevice())
                .Build();
            rewardBasedVideo.LoadAd(request, PlacementId);
        }
        else
        {
            AdRequest request = new AdRequest.Builder()
                .AddKeyword("game")
                .Build();
            rewardBasedVideo.LoadAd(request, PlacementId);
        }
        loadTime = Time.time;
        if (!rewardBasedEventHandlersSet)
        {
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            rewardBasedEventHandlersSet = true;
        }
        // Drops any callback left over from an earlier show, so the next result cannot go to an
        // old caller.
        mResult = null;
    }

    /// <summary>
    /// Reads the Android secure-settings "android_id" value through the Java bridge, hashes it with
    /// Md5Sum, and uppercases the hex digits to form the test-device id.
    /// </summary>
    public static string GetTestDevice()
    {
        var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        var resolver = activity.Call<AndroidJavaObject>("getContentResolver");
        var secure = new AndroidJavaObject("android.provider.Settings$Secure");
        var deviceId = secure.CallStatic<string>("getString", resolver, "android_id");
        return Md5Sum(deviceId).ToUpper();
    }

    private static string Md5Sum(string text)
    {
        var utf8 = new UTF8Encoding();
        var bytes = utf8.GetBytes(text);
        // hash bytes
        var md5 = new MD5CryptoServiceProvider();
        var hashBytes = md5.ComputeHash(bytes);
        // Convert the hash bytes to a string (base 16)
        var hashString = string.Empty;
        // Each byte becomes two lowercase hex digits, and PadLeft restores the leading zero that
        // Convert drops: byte 0x0A gives "a", then "0a". The 16 MD5 bytes therefore already make
        // 32 characters before the final PadLeft.
        for (var i = 0; i < hashBytes.Length; i++)
        {
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }
        return hashString.PadLeft(32, '0');
    }
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        Logger.I("Admob OnAdLoaded !!!!");
        // A successful load zeroes the retry count, so a later failure gets the full set of
        // retries, and then offers this source to the manager.
        retrytime = 0;
        Singleton<RewardAdsManager>.Instance.AddReadyAd(this);
    }
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Logger.I("Admob OnAdFailedToLoad!!!!  " + args.Message);
        // The retry is enqueued through the main-thread dispatcher, which runs StartLoadAd as a
        // coroutine that waits ReloadInterval before reloading.
        UnityMainThreadDispatcher.Instance().Enqueue(StartLoadAd());
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        Logger.I("admob OnAdOpening!!!!");
    }
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        Logger.I("admob OnAdStarted!!!!");
        // The start callback comes from ShowAds and is null when the caller passed none.
        if (this.onAdStarted != null)
        {
            onAdStarted();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Logger.I("admob OnAdRewarded!!!!");
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            HandleShowResult(AdResult.AD_VIDEO_SUCCESS);
        });
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        Logger.I("admob OnAdClosed!!!!");
        // On close the next ad is requested at once. This request never adds the test device, even
        // when isDebug is set.
        AdRequest request = new AdRequest.Builder()
            .AddKeyword("game")
            .Build();
        rewardBasedVideo.LoadAd(request, PlacementId);
        loadTime = Time.time;
        // Closing reports a cancel, so a viewer who closes early is not rewarded; when the reward
        // event fired first, this call reports nothing because mResult has already been cleared.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            HandleShowResult(AdResult.AD_VIDEO_CANCEL);
        });
    }

    /// <summary>
    /// Waits ReloadInterval, then reloads unless an ad is loaded; retrytime counts the runs that
    /// found no ad loaded since one last loaded, and from the third (maxRetryTime) they load no more.
    /// </summary>
    private IEnumerator StartLoadAd()
    {

        yield return new WaitForSeconds(ReloadInterval);
        // Because && short-circuits, a run that finds an ad already loaded leaves retrytime
        // unchanged.
        if (!rewardBasedVideo.IsLoaded() && ++retrytime < maxRetryTime)
        {
            if (isDebug)
            {
                AdRequest request = new AdRequest.Builder()
                    .AddKeyword("game")
                    .AddTestDevice(GetTestDevice())
                    .Build();
                rewardBasedVideo.LoadAd(request, PlacementId);
            }
            else
            {
                AdRequest request = new AdRequest.Builder()
                    .AddKeyword("game")
                    .Build();
                rewardBasedVideo.LoadAd(request, PlacementId);
            }
            loadTime = Time.time;
        }
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        // Only logs an analytics event labelled like "Show_ADMOB_MEDIATION_<placement>"; no result
        // reaches the caller from here.
        Singleton<EventLogger>.Instance.LogEvent("play_video_platform_result", "leave",
            String.Format("{0}_{1}_{2}","Show", GetName(), PlacementId));
    }

    public override AdResultReason CanShow()
    {
        if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            return AdResultReason.eReady;
        }
        return AdResultReason.eIsloading;
    }

    public override void ShowAds(HandleResult result, OnAdStarted onAdStarted = null)
    {
        // The callbacks are stored before Show so that events raised by the show find them. The
        // source is then taken off the ready list and one play is spent.
        this.mResult = result;
        this.onAdStarted = onAdStarted;
        rewardBasedVideo.Show();
        Singleton<RewardAdsManager>.Instance.RemoveReadyAd();
        ReducePlayCount();
    }

    private void HandleShowResult(AdResult adResult)
    {
        if (mResult != null)
        {
            mResult(adResult, GetName(), PlacementId);
            mResult = null;
        }
        Logger.I("reload ad count: " + PlayCount);

        // A reload is scheduled only while plays remain; at PlayCount 0 this path starts no
        // StartLoadAd.
        if (PlayCount > 0)
        {
            GameController.Instance.StartCoroutine(StartLoadAd());
        }
    }
}
