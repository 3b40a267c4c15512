using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using SSNativeAdsManagerNameSpace;
using UnityEngine;

/// <summary>
/// Builds native ad placements from the remote config; only the "fb" section is read, and
/// placements are registered only when at least one listed key is present.
/// </summary>
public class SSNativeAdsInitializer
{
    public SSNativeAdsInitializer()
    {
        var remoteConfig = Singleton<RenveVel.CommonDataManager>.Instance.NativeAdConfig;
        Log("Native ad remote config: " + remoteConfig);

        List<SSPlacementModel> placementModels = new List<SSPlacementModel>();
        List<string> _keys = new List<string>
        {
            "big_win",
            "so_game_result",
            "so_in_game",
            "so_home"
        };
        // An empty or null config leaves the list empty, so nothing is configured or preloaded.
        if (!string.IsNullOrEmpty(remoteConfig))
        {
            var json = LitJson.JsonMapper.ToObject(remoteConfig);
            if (json.Keys.Contains("fb"))
            {
                var key = json["fb"];
                // The cast throws if "enable" is missing or not a boolean.
                if ((bool) key["enable"])
                {
                    var platform = SSNativeAdsPlatform.Facebook;
                    var placedOrders = key["placement"];
                    
                    // Only the four fixed keys are looked up; other keys in the config are
                    // ignored, and list order follows _keys.
                    foreach (var placement in _keys)
                    {
                        if(placedOrders.ContainsKey(placement))
                        {
                            var strPlacementIds = placedOrders[placement].ToString();
                            // A comma-separated value becomes several ids; "a,b" gives ["a","b"],
                            // and spaces around commas are kept.
                            var placements = new List<string>(strPlacementIds.Split(','));
                            var placementModel = new SSPlacementModel(placement, placements, SSNativeAdsLoadImageOption.All, platform);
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
            // Preloads every fixed key, including ones the config did not contain.
            foreach (var placement in _keys)
            {
                MonoSingleton<SSNativeAdsManager>.Instance.PreloadNativeAds(placement, 1);
            }
        }
    }

    private void Log(string message)
    {
        Logger.I("【SSNativeAdsInitializer】" + message);
    }
}
