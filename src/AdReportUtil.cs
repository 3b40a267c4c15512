/*
 * Sends ad impression and click events, plus launch and channel events, to the GiftFireHoseTrack
 * singleton, reading user and attribution data from CommonDataManager. Every method except
 * ReportAppsFlyer returns early when the user id is empty. InitGiftFireTrack builds a
 * GiftFireHoseConfigModel, passes it to the tracker's Config, and then sends the first-launch
 * event. Rewarded and interstitial reports map the ad's AdId to a platform enum, while native
 * reports always use fb.
 */
using RenveVel;
using GiftFireHoseNetwork;

public class AdReportUtil
{
    /// <summary>
    /// UTC second of the last rewarded impression that was reported; 0 until the first one goes
    /// out.
    /// </summary>
    private static long LastReportTime = 0L;

    public static void ReportRewardGift(AdBase adBase, string place)
    {
        // An empty user id drops the report without recording a time.
        if (Singleton<CommonDataManager>.Instance.UserId == string.Empty) return;
        var currentUTSeconds = TimeUtils.GetCurrentUTCSeconds();
        // Limits rewarded impressions to one per UTC second. With calls at seconds 100, 100 and
        // 101, the second call is dropped and the third is reported.
        if (LastReportTime == currentUTSeconds)
        {
            return;
        }
        LastReportTime = currentUTSeconds;
        ReportAdEvent(GiftAdEventNameEnum.video_imp, adBase, place);
    }

    /// <summary>
    /// Unlike rewarded impressions, interstitial impressions are not throttled, so repeated calls
    /// within the same second are each reported.
    /// </summary>
    public static void ReportInterstitalGift(AdBase adBase, string place)
    {
        if (Singleton<CommonDataManager>.Instance.UserId == string.Empty) return;
        ReportAdEvent(GiftAdEventNameEnum.interstitial_imp, adBase, place);
    }

    /// <summary>
    /// The native path takes the placement id as a parameter instead of from an AdBase, and the
    /// platform is always fb.
    /// </summary>
    public static void ReportNativeGift(string place, string PlacementId)
    {
        if (Singleton<CommonDataManager>.Instance.UserId == string.Empty) return;
        MonoSingleton<GiftFireHoseTrack>.Instance.TrackAdEvent(GiftAdEventNameEnum.ad_imp, GiftAdPlatformNameEnum.fb, place, PlacementId);
        if (AppConfig.Debug) DebugTools.Log("Log: " + GiftAdEventNameEnum.ad_imp + " place : " + place + " : " + PlacementId);
    }

    public static void ReportNativeGiftClicked(string place, string PlacementId)
    {
        if (Singleton<CommonDataManager>.Instance.UserId == string.Empty) return;
        MonoSingleton<GiftFireHoseTrack>.Instance.TrackAdEvent(GiftAdEventNameEnum.ad_click, GiftAdPlatformNameEnum.fb, place, PlacementId);
        if (AppConfig.Debug) DebugTools.Log("Log: " + GiftAdEventNameEnum.ad_click + " place : " + place + " : " + PlacementId);
    }

    /// <summary>
    /// Config runs before TrackFirstLaunchEvent, so the first-launch event is sent after the config
    /// model has been handed over. With an empty user id, neither step happens.
    /// </summary>
    public static void InitGiftFireTrack()
    {
        if (Singleton<CommonDataManager>.Instance.UserId == string.Empty) return;
        GiftFireHoseConfigModel giftFireHoseConfigModel = new GiftFireHoseConfigModel();
        giftFireHoseConfigModel.app_name = AppConfig.AppName;
        giftFireHoseConfigModel.app_version = UnityEngine.Application.version;
        giftFireHoseConfigModel.user_id = Singleton<CommonDataManager>.Instance.UserId;
        giftFireHoseConfigModel.af_status = Singleton<CommonDataManager>.Instance.AppFlyer;
        giftFireHoseConfigModel.media_source = Singleton<CommonDataManager>.Instance.MediaSource;
        giftFireHoseConfigModel.af_channel = Singleton<CommonDataManager>.Instance.afChannel;
        giftFireHoseConfigModel.campaign_id = Singleton<CommonDataManager>.Instance.campaignId;
        giftFireHoseConfigModel.af_siteid = Singleton<CommonDataManager>.Instance.AfSiteId;
        giftFireHoseConfigModel.country_code = Singleton<CommonDataManager>.Instance.UserCountry;
        giftFireHoseConfigModel.in_debug_mode = AppConfig.Debug;
        MonoSingleton<GiftFireHoseTrack>.Instance.Config(giftFireHoseConfigModel);
        MonoSingleton<GiftFireHoseTrack>.Instance.TrackFirstLaunchEvent();
    }

    /// <summary>
    /// This method has no user id check, so it calls TrackChannelConfirmEvent whatever the user
    /// state.
    /// </summary>
    public static void ReportAppsFlyer() => MonoSingleton<GiftFireHoseTrack>.Instance.TrackChannelConfirmEvent();

    /// <summary>
    /// Resolves the platform from adBase.GetId() and sends the event with adBase.PlacementId. In
    /// debug builds the mapping is computed a second time for the log line.
    /// </summary>
    private static void ReportAdEvent(GiftAdEventNameEnum adEventNameEnum, AdBase adBase, string place)
    {
        MonoSingleton<GiftFireHoseTrack>.Instance.TrackAdEvent(adEventNameEnum, GetReportGiftEnum(adBase.GetId()), place, adBase.PlacementId);
        if (AppConfig.Debug) DebugTools.Log("Log: " + adEventNameEnum + " : " + GetReportGiftEnum(adBase.GetId()) + " : " + place);
    }

    private static GiftAdPlatformNameEnum GetReportGiftEnum(AdId ad)
    {
        // Any AdId not listed in the switch falls back to mv.
        var adPlatformNameEnum = GiftAdPlatformNameEnum.mv;
        switch (ad)
        {
            case AdId.UNITY_VIDEO:
                adPlatformNameEnum = GiftAdPlatformNameEnum.unity;
                break;
            case AdId.VUNGLE:
                adPlatformNameEnum = GiftAdPlatformNameEnum.vungle;
                break;
            case AdId.FACEBOOK_ADS:
            case AdId.FACEBOOK_INTERSTITAL:
            case AdId.FACE_BOOK_NATIVE:
                adPlatformNameEnum = GiftAdPlatformNameEnum.fb;
                break;
            case AdId.APPLOVING:
                adPlatformNameEnum = GiftAdPlatformNameEnum.applovin;
                break;
            case AdId.ADMOB:
            case AdId.ADMOB_INTERSTITIAL:
                adPlatformNameEnum = GiftAdPlatformNameEnum.admob;
                break;
            case AdId.IRONSOURCE:
            case AdId.IRONSOURCE_INTERSTITIAL:
                adPlatformNameEnum = GiftAdPlatformNameEnum.iron;
                break;
            case AdId.CHARTBOOST_VIDEO:
            case AdId.CHARTBOOST_INTERSTITIAL:
                adPlatformNameEnum = GiftAdPlatformNameEnum.chartboost;
                break;
        }
        return adPlatformNameEnum;
    }
}
