// Stand-in for the MoPub SDK's MoPubManager: the static events the SDK raises; the stand-in MoPubAndroid raises
// them through the internal Raise methods.
using System;
using UnityEngine;

public class MoPubManager : MonoBehaviour
{
    public static event Action<string> OnSdkInitalizedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    /// <summary>
    /// This and the expired, clicked and leaving-application events have no Raise method, so they
    /// never fire here, unlike the SDK, which raises them on a failed load, an expired ad, a tap or
    /// leaving the app.
    /// </summary>
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    internal static void RaiseSdkInitialized(string adUnitId)
    {
        Debug.Log("MoPubManager OnSdkInitalizedEvent " + adUnitId);
        if (OnSdkInitalizedEvent != null) OnSdkInitalizedEvent(adUnitId);
    }

    internal static void RaiseRewardedVideoLoaded(string adUnitId)
    {
        Debug.Log("MoPubManager OnRewardedVideoLoadedEvent " + adUnitId);
        if (OnRewardedVideoLoadedEvent != null) OnRewardedVideoLoadedEvent(adUnitId);
    }

    internal static void RaiseRewardedVideoShown(string adUnitId)
    {
        Debug.Log("MoPubManager OnRewardedVideoShownEvent " + adUnitId);
        if (OnRewardedVideoShownEvent != null) OnRewardedVideoShownEvent(adUnitId);
    }

    internal static void RaiseRewardedVideoFailedToPlay(string adUnitId, string error)
    {
        Debug.Log("MoPubManager OnRewardedVideoFailedToPlayEvent " + adUnitId + " " + error);
        if (OnRewardedVideoFailedToPlayEvent != null) OnRewardedVideoFailedToPlayEvent(adUnitId, error);
    }

    internal static void RaiseRewardedVideoReceivedReward(string adUnitId, string label, float amount)
    {
        Debug.Log("MoPubManager OnRewardedVideoReceivedRewardEvent " + adUnitId);
        if (OnRewardedVideoReceivedRewardEvent != null) OnRewardedVideoReceivedRewardEvent(adUnitId, label, amount);
    }

    internal static void RaiseRewardedVideoClosed(string adUnitId)
    {
        Debug.Log("MoPubManager OnRewardedVideoClosedEvent " + adUnitId);
        if (OnRewardedVideoClosedEvent != null) OnRewardedVideoClosedEvent(adUnitId);
    }
}
