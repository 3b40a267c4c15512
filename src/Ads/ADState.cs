/// <summary>
/// Interstitial availability reported to InterstitialAdsManager's state listeners.
/// </summary>
public enum ADState
{
    Interstitial_LOADING,
    Interstitial_READY
}
