using System.Collections.Generic;

/// <summary>
/// The interstitial placements, in the order InterstitialAdsManager tries them, each with the
/// number of times it may be shown.
/// </summary>
public class InterstitialAdConfig
{
    /// <summary>
    /// Seconds after start-up during which the trace reports "in queue reset time".
    /// </summary>
    public float QueueResetInterval = 60f;

    private readonly AdBase.PlacementConfig chartboost = new AdBase.PlacementConfig("YOUR_CHARTBOOST_APP_ID:YOUR_CHARTBOOST_APP_SIGNATURE", 10);
    private readonly AdBase.PlacementConfig ironSource = new AdBase.PlacementConfig("DefaultInterstitial:YOUR_IRONSOURCE_APP_KEY", 10);
    private readonly AdBase.PlacementConfig facebook = new AdBase.PlacementConfig("YOUR_FACEBOOK_INTERSTITIAL_PLACEMENT_ID:YOUR_FACEBOOK_APP_ID", 10);

    public List<AdBase> GetList()
    {
        return new List<AdBase>
        {
            new ChartboostInterstitial { mPlacementConfig = chartboost },
            new IronSourceInterstitialAd { mPlacementConfig = ironSource },
            new FacebookInterstitial { mPlacementConfig = facebook }
        };
    }

    /// <summary>
    /// The configured count of a placement, found by its full id or by the part before the colon
    /// (the ads keep only that part as their PlacementId); 0 for an unknown id.
    /// </summary>
    public int GetPlacementCount(string placementId)
    {
        return AdConfigUtil.GetCount(new[] { chartboost, ironSource, facebook }, placementId);
    }
}
