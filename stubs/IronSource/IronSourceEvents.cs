// Stand-in for the ironSource SDK's IronSourceEvents: the static events the SDK raises; the stand-in agent
// raises them through the internal Raise methods.
using System;
using UnityEngine;

public class IronSourceEvents : MonoBehaviour
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    /// <summary>
    /// No Raise method exists for this event, and C# lets only this class invoke it, so it never
    /// fires here; the SDK raises it when the viewer taps the video.
    /// </summary>
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
    public static event Action onRewardedVideoAdClosedEvent;

    public static event Action onInterstitialAdReadyEvent;
    /// <summary>
    /// Likewise never raised here, as is the interstitial click event below, so an interstitial
    /// load never fails and a tap is never reported, unlike the SDK.
    /// </summary>
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent;
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;

    internal static void RaiseRewardedVideoAvailabilityChanged(bool available)
    {
        Debug.Log("IronSourceEvents onRewardedVideoAvailabilityChangedEvent " + available);
        if (onRewardedVideoAvailabilityChangedEvent != null) onRewardedVideoAvailabilityChangedEvent(available);
    }

    internal static void RaiseRewardedVideoAdStarted()
    {
        Debug.Log("IronSourceEvents onRewardedVideoAdStartedEvent");
        if (onRewardedVideoAdStartedEvent != null) onRewardedVideoAdStartedEvent();
    }

    internal static void RaiseRewardedVideoAdEnded()
    {
        Debug.Log("IronSourceEvents onRewardedVideoAdEndedEvent");
        if (onRewardedVideoAdEndedEvent != null) onRewardedVideoAdEndedEvent();
    }

    internal static void RaiseRewardedVideoAdRewarded(IronSourcePlacement placement)
    {
        Debug.Log("IronSourceEvents onRewardedVideoAdRewardedEvent");
        if (onRewardedVideoAdRewardedEvent != null) onRewardedVideoAdRewardedEvent(placement);
    }

    internal static void RaiseRewardedVideoAdShowFailed(IronSourceError error)
    {
        Debug.Log("IronSourceEvents onRewardedVideoAdShowFailedEvent " + error);
        if (onRewardedVideoAdShowFailedEvent != null) onRewardedVideoAdShowFailedEvent(error);
    }

    internal static void RaiseRewardedVideoAdClosed()
    {
        Debug.Log("IronSourceEvents onRewardedVideoAdClosedEvent");
        if (onRewardedVideoAdClosedEvent != null) onRewardedVideoAdClosedEvent();
    }

    internal static void RaiseInterstitialAdReady()
    {
        Debug.Log("IronSourceEvents onInterstitialAdReadyEvent");
        if (onInterstitialAdReadyEvent != null) onInterstitialAdReadyEvent();
    }

    internal static void RaiseInterstitialAdShowSucceeded()
    {
        Debug.Log("IronSourceEvents onInterstitialAdShowSucceededEvent");
        if (onInterstitialAdShowSucceededEvent != null) onInterstitialAdShowSucceededEvent();
    }

    internal static void RaiseInterstitialAdShowFailed(IronSourceError error)
    {
        Debug.Log("IronSourceEvents onInterstitialAdShowFailedEvent " + error);
        if (onInterstitialAdShowFailedEvent != null) onInterstitialAdShowFailedEvent(error);
    }

    internal static void RaiseInterstitialAdOpened()
    {
        Debug.Log("IronSourceEvents onInterstitialAdOpenedEvent");
        if (onInterstitialAdOpenedEvent != null) onInterstitialAdOpenedEvent();
    }

    internal static void RaiseInterstitialAdClosed()
    {
        Debug.Log("IronSourceEvents onInterstitialAdClosedEvent");
        if (onInterstitialAdClosedEvent != null) onInterstitialAdClosedEvent();
    }
}
