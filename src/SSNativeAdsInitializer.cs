/*
 * Builds the native-ad placement list from a remote JSON config and hands it to
 * SSNativeAdsManager, doing all of its work in the constructor. Facebook placements are read from
 * the config's "fb" section when it is enabled, giving one model for each known placement key
 * found there. When any model exists, the manager is configured, given Facebook as its only
 * priority platform, and asked to preload one ad for each of the four keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using SSNativeAdsManagerNameSpace;
using UnityEngine;

public class SSNativeAdsInitializer
{
    public SSNativeAdsInitializer()
    {
        var remoteConfig = Singleton<RenveVel.CommonDataManager>.Instance.NativeAdConfig;
        Log("Native ad remote config: " + remoteConfig);

        List<SSPlacementModel> placementModels = new List<SSPlacementModel>();
        // These fixed keys decide both which config entries are read and which placements are
        // preloaded.
        List<string> placementKeys = new List<string>
        {
            "big_win",
            "so_game_result",
            "so_in_game",
            "so_home"
        };
        // A null or empty config leaves placementModels empty, so the manager is not touched at
        // all.
        if (!string.IsNullOrEmpty(remoteConfig))
        {
            var json = LitJson.JsonMapper.ToObject(remoteConfig);
            if (json.Keys.Contains("fb"))
            {
                var fbConfig = json["fb"];
                // The "enable" value is cast to bool, so it has to hold a JSON boolean.
                if ((bool) fbConfig["enable"])
                {
                    var platform = SSNativeAdsPlatform.Facebook;
                    var placementIdsByKey = fbConfig["placement"];
                    
                    // Only the four fixed keys are looked up; other keys in the config are
                    // ignored, and list order follows placementKeys.
                    foreach (var placementKey in placementKeys)
                    {
                        if(placementIdsByKey.ContainsKey(placementKey))
                        {
                            var placementIdsText = placementIdsByKey[placementKey].ToString();
                            // The ids are comma-separated, so "id1,id2" gives ["id1", "id2"].
                            // Spaces are not trimmed: "id1, id2" keeps " id2".
                            var placementIds = new List<string>(placementIdsText.Split(','));
                            var placementModel = new SSPlacementModel(placementKey, placementIds, SSNativeAdsLoadImageOption.All, platform);
                            placementModels.Add(placementModel);
                        }
                    }
                }
            }
        }
        if (placementModels.Count > 0)
        {
            MonoSingleton<SSNativeAdsManager>.Instance.ConfigurePlacementModels(placementModels);
            MonoSingleton<SSNativeAdsManager>.Instance.SetPriority(new List<SSNativeAdsPlatform>() { SSNativeAdsPlatform.Facebook});
            // Preloading runs for all four keys, including any that got no model because the
            // config lacked them.
            foreach (var placementKey in placementKeys)
            {
                MonoSingleton<SSNativeAdsManager>.Instance.PreloadNativeAds(placementKey, 1);
            }
        }
    }

    private void Log(string message)
    {
        Logger.I("【SSNativeAdsInitializer】" + message);
    }
}
