// Stand-in for the AppLovin plugin's AppLovin class: it answers through SendMessage("onAppLovinEventReceived", msg)
// to the object named in SetUnityAdListener, on the next frame, as the plugin does. A rewarded interstitial loads at
// once ("LOADEDREWARDED"); shown, it is rewarded ("REWARDAPPROVEDINFO") and then hidden ("HIDDENREWARDED").
using UnityEngine;
using UnityEngine.Headless;

public static class AppLovin
{
    private static string listenerName;
    private static bool rewardedReady;

    /// <summary> Off: every request fills. A test sets it: requests answer that no ad was found. </summary>
    public static bool NoFill;

    public static void SetSdkKey(string sdkKey)
    {
        Debug.Log("AppLovin SetSdkKey " + sdkKey);
    }

    public static void InitializeSdk()
    {
        Debug.Log("AppLovin InitializeSdk");
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        Debug.Log("AppLovin SetUnityAdListener " + gameObjectName);
        listenerName = gameObjectName;
    }

    public static void LoadRewardedInterstitial()
    {
        Debug.Log("AppLovin LoadRewardedInterstitial");
        Player.Later(() =>
        {
            if (NoFill)
            {
                Send("LOADREWARDEDFAILED");
                return;
            }
            rewardedReady = true;
            Send("LOADEDREWARDED");
        });
    }

    public static bool IsIncentInterstitialReady()
    {
        Debug.Log("AppLovin IsIncentInterstitialReady " + rewardedReady);
        return rewardedReady;
    }

    public static void ShowRewardedInterstitial()
    {
        Debug.Log("AppLovin ShowRewardedInterstitial");
        if (!rewardedReady)
        {
            return;
        }
        rewardedReady = false;
        Player.Later(() =>
        {
            Send("REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        });
    }

    private static void Send(string message)
    {
        if (listenerName == null)
        {
            return;
        }
        var listener = GameObject.Find(listenerName);
        if (listener != null)
        {
            listener.SendMessage("onAppLovinEventReceived", message);
        }
    }
}
