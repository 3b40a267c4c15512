// Stand-in for the ironSource SDK's IronSourceAdUnits: the ad unit names given to IronSource.init.
public static class IronSourceAdUnits
{
    public static string REWARDED_VIDEO { get { return "rewardedvideo"; } }
    public static string INTERSTITIAL { get { return "interstitial"; } }
}
