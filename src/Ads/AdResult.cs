/// <summary>
/// How a shown ad ended, as reported to the caller that asked for it.
/// </summary>
public enum AdResult
{
    AD_SUCCESS,
    AD_VIDEO_SUCCESS,
    AD_VIDEO_FAILED,
    AD_VIDEO_CANCEL,
    AD_Interstitial_SUCCESS,
    AD_Interstitial_CANCEL,
    AD_NATIVE_SUCCESS
}
