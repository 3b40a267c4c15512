using UnityEngine;

/// <summary>
/// The Android side of IHelperBase: every call goes to the static methods of the platform plugin
/// (a Java class in the app), which answers through UnitySendMessage to "Platform_oc".
/// </summary>
public class AndroidHelper : Singleton<AndroidHelper>, IHelperBase
{
    private const string PLUGIN_CLASS = "com.localplatform.plugin.PlatformPlugin";

    private AndroidJavaClass mPlugin;

    private AndroidJavaClass Plugin
    {
        get
        {
            if (mPlugin == null)
            {
                mPlugin = new AndroidJavaClass(PLUGIN_CLASS);
            }
            return mPlugin;
        }
    }

    public void init()
    {
        Plugin.CallStatic("init");
    }

    public void signUp()
    {
        Plugin.CallStatic("signUp");
    }

    public void purchaseItem(string productKey, string productId, string price)
    {
        Plugin.CallStatic("purchaseItem", productKey, productId, price);
    }

    public void feedback()
    {
        Plugin.CallStatic("feedback");
    }

    public void reportAppFlyer(string mediaSource)
    {
        Plugin.CallStatic("reportAppFlyer", mediaSource);
    }

    public string getDeviceId()
    {
        return Plugin.CallStatic<string>("getDeviceId");
    }

    public string getChannelName()
    {
        return Plugin.CallStatic<string>("getChannelName");
    }

    public void rateUsOnGooglePlay()
    {
        Plugin.CallStatic("rateUsOnGooglePlay");
    }
}
