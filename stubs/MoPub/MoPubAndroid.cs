// Stand-in for the MoPub SDK's MoPubAndroid: the SDK reports itself initialized, and a requested rewarded video
// loaded, on the next frame; shown, the video shows, rewards and closes on the next frame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

public class MoPubAndroid : MoPubBase
{
    private static readonly HashSet<string> loadedAdUnits = new HashSet<string>();

    /// <summary> Off: a shown video plays to its end. A test sets it: a shown video fails to play. </summary>
    public static bool VideoFails;

    public static void InitializeSdk(string anyAdUnitId)
    {
        Debug.Log("MoPub InitializeSdk " + anyAdUnitId);
        Player.Later(() => MoPubManager.RaiseSdkInitialized(anyAdUnitId));
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        Debug.Log("MoPub LoadRewardedVideoPluginsForAdUnits " + string.Join(",", adUnitIds));
    }

    public static void RequestRewardedVideo(string adUnitId, List<object> mediationSettings = null, string keywords = null,
        string userDataKeywords = null, double latitude = 99999, double longitude = 99999, string customerId = null)
    {
        Debug.Log("MoPub RequestRewardedVideo " + adUnitId);
        Player.Later(() =>
        {
            loadedAdUnits.Add(adUnitId);
            MoPubManager.RaiseRewardedVideoLoaded(adUnitId);
        });
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        Debug.Log("MoPub ShowRewardedVideo " + adUnitId);
        if (!loadedAdUnits.Remove(adUnitId))
        {
            Player.Later(() => MoPubManager.RaiseRewardedVideoFailedToPlay(adUnitId, "no ad loaded"));
            return;
        }
        if (VideoFails)
        {
            Player.Later(() => MoPubManager.RaiseRewardedVideoFailedToPlay(adUnitId, "video playback error"));
            return;
        }
        Player.Later(() =>
        {
            MoPubManager.RaiseRewardedVideoShown(adUnitId);
            MoPubManager.RaiseRewardedVideoReceivedReward(adUnitId, "", 0f);
            MoPubManager.RaiseRewardedVideoClosed(adUnitId);
        });
    }
}
