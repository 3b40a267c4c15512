using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace
{
    /// <summary>
    /// Native ad networks. The values index SSNativeAdsManager.platformNameList, so the order must
    /// match it; Count is the number of networks and means "none".
    /// </summary>
    public enum SSNativeAdsPlatform
    {
        Facebook,
        Mobvista,
        Weinis,
        MoPub,
        AdMob,
        YeahMobi,
        Count
    }

    /// <summary>
    /// Which images of a native ad to load. Options of one placement id are merged with |.
    /// </summary>
    [System.Flags]
    public enum SSNativeAdsLoadImageOption
    {
        None = 0,
        All = 1
    }

    /// <summary>
    /// Load state of one placement id in SSNativeAdsLoader: idle, or a request running.
    /// </summary>
    public static class AD_S_DownloadState
    {
        public const int AD_S_Idle = 0;
        public const int AD_S_Task = 1;
    }

    public delegate void SSNativeAdDidLoadCallBack(SSReformedNativeAd reformedAd);

    public delegate void SSNativeAdFailedLoadCallBack(string error);

    public delegate void SSLoaderDidLoadCallBack(SSReformedNativeAd reformedAd);

    public delegate void SSNativeAdDidClickCallBack(string placementId, SSNativeAdsPlatform platform);

    /// <summary>
    /// Receives the networks that still need loading for a placement key.
    /// </summary>
    public delegate void DemandLoadingPlatformsBlock(List<SSNativeAdsPlatform> platforms);
}
