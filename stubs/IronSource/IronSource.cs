// Stand-in for the ironSource SDK's IronSource agent: a rewarded video becomes available on the next frame after
// init and after each show; an interstitial loads on the next frame. Shown, a rewarded video starts, ends, rewards
// and closes (closed early by a test's setting: it starts and closes), and an interstitial opens, shows and closes,
// on the next frame.
using UnityEngine;
using UnityEngine.Headless;

public class IronSource
{
    private static readonly IronSource agent = new IronSource();

    private bool rewardedVideoAvailable;
    private bool interstitialReady;

    /// <summary> Off: every rewarded video request fills. A test sets it: no rewarded video becomes available. </summary>
    public static bool NoFill;

    /// <summary> Off: a shown rewarded video is watched to its end. A test sets it: the viewer closes it early, unrewarded. </summary>
    public static bool ClosedEarly;

    private IronSource()
    {
    }

    public static IronSource Agent
    {
        get { return agent; }
    }

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("IronSource init " + appKey + " " + string.Join(",", adUnits));
        foreach (var unit in adUnits)
        {
            if (unit == IronSourceAdUnits.REWARDED_VIDEO)
            {
                LoadRewardedVideo();
            }
        }
    }

    private void LoadRewardedVideo()
    {
        Player.Later(() =>
        {
            if (NoFill)
            {
                return;
            }
            rewardedVideoAvailable = true;
            IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(true);
        });
    }

    public bool isRewardedVideoAvailable()
    {
        Debug.Log("IronSource isRewardedVideoAvailable " + rewardedVideoAvailable);
        return rewardedVideoAvailable;
    }

    public void showRewardedVideo(string placementName)
    {
        Debug.Log("IronSource showRewardedVideo " + placementName);
        if (!rewardedVideoAvailable)
        {
            Player.Later(() => IronSourceEvents.RaiseRewardedVideoAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        rewardedVideoAvailable = false;
        Player.Later(() =>
        {
            IronSourceEvents.RaiseRewardedVideoAvailabilityChanged(false);
            IronSourceEvents.RaiseRewardedVideoAdStarted();
            if (!ClosedEarly)
            {
                IronSourceEvents.RaiseRewardedVideoAdEnded();
                IronSourceEvents.RaiseRewardedVideoAdRewarded(new IronSourcePlacement(placementName, "reward", 1));
            }
            IronSourceEvents.RaiseRewardedVideoAdClosed();
            LoadRewardedVideo();
        });
    }

    public void loadInterstitial()
    {
        Debug.Log("IronSource loadInterstitial");
        Player.Later(() =>
        {
            interstitialReady = true;
            IronSourceEvents.RaiseInterstitialAdReady();
        });
    }

    public bool isInterstitialReady()
    {
        Debug.Log("IronSource isInterstitialReady " + interstitialReady);
        return interstitialReady;
    }

    public void showInterstitial(string placementName)
    {
        Debug.Log("IronSource showInterstitial " + placementName);
        if (!interstitialReady)
        {
            Player.Later(() => IronSourceEvents.RaiseInterstitialAdShowFailed(new IronSourceError(509, "No ads to show")));
            return;
        }
        interstitialReady = false;
        Player.Later(() =>
        {
            IronSourceEvents.RaiseInterstitialAdOpened();
            IronSourceEvents.RaiseInterstitialAdShowSucceeded();
            IronSourceEvents.RaiseInterstitialAdClosed();
        });
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("IronSource onApplicationPause " + isPaused);
    }
}
