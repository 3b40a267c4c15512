using System.Collections.Generic;

/// <summary>
/// The rewarded video placements, in the order RewardAdsManager tries them, each with the number of
/// times it may be shown. The twin of InterstitialAdConfig.
/// </summary>
public class RewardAdConfig
{
    /// <summary>
    /// Seconds after start-up during which the trace reports "in queue reset time".
    /// </summary>
    public float QueueResetInterval = 60f;

    private readonly AdBase.PlacementConfig admob = new AdBase.PlacementConfig("YOUR_ADMOB_REWARDED_AD_UNIT_ID", 10);
    private readonly AdBase.PlacementConfig appLovin = new AdBase.PlacementConfig("YOUR_APPLOVIN_SDK_KEY", 10);
    private readonly AdBase.PlacementConfig chartboost = new AdBase.PlacementConfig("YOUR_CHARTBOOST_APP_ID:YOUR_CHARTBOOST_APP_SIGNATURE", 10);
    private readonly AdBase.PlacementConfig facebook = new AdBase.PlacementConfig("YOUR_FACEBOOK_REWARDED_PLACEMENT_ID", 10);
    private readonly AdBase.PlacementConfig ironSource = new AdBase.PlacementConfig("DefaultRewardedVideo:YOUR_IRONSOURCE_APP_KEY", 10);

    public List<AdBase> GetList()
    {
        return new List<AdBase>
        {
            new AdmobAds { mPlacementConfig = admob },
            new AppLovinAds { mPlacementConfig = appLovin },
            new ChartboostAd { mPlacementConfig = chartboost },
            new FacebookAds { mPlacementConfig = facebook },
            new IronSourceAds { mPlacementConfig = ironSource }
        };
    }

    public int GetPlacementCount(string placementId)
    {
        return AdConfigUtil.GetCount(new[] { admob, appLovin, chartboost, facebook, ironSource }, placementId);
    }
}
