/*
 * Starts AppsFlyer with AppConfig.AppsFlyer, asks for conversion data to go to the object named
 * AppsFlyerTrackerCallbacks, and logs the value.
 */
using UnityEngine;

public class AppsFlyerPlugin
{
    public void Init()
    {
        AppsFlyer.init(AppConfig.AppsFlyer);
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
        Debug.Log("dev AppsFlyer  : " + AppConfig.AppsFlyer);
    }
}
