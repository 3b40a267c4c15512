/// <summary>
/// Holds analytics event names as string constants, loosely grouped by the comments beside them
/// (launch, ads, video, scores, modes, results, network, unlocks, in-game events), plus five uint
/// notification ids taken from NotificationConst. The strings are handed over as event names, for
/// example START_ENTER_EVENT to EventLogger.LogEvent together with an action parameter. What gets
/// recorded is therefore the string value, not the field name. The class holds no state; every
/// member is a compile-time constant.
/// </summary>
public class EventConst
{
    // app启动事件
    public const string OPEN_GAME = "open_game";
    // 首次点击
    public const string FIRST_CLICK = "first_click";
    // 打开游戏界面
    public const string ENTER_GAME = "enter_game";
    // 选择球队
    public const string CHOOSE_TEAM = "choose_team";

    //插屏相关
    public const string INTERSTITIAL_AD_SHOW = "interstitial_ad_show";
    /// <summary>
    /// Kept apart from INTERSTITIAL_AD_SHOW, so showing an interstitial and acting on it are
    /// recorded under different names.
    /// </summary>
    public const string INTERSTITIAL_AD_ACTION = "interstitial_ad_action";
    public const string NATIVE_AD_SHOW = "native_ad_show";
    /// <summary>
    /// The field says ADS but the value says ad, so match recorded names against the value text
    /// rather than the field.
    /// </summary>
    public const string NATIVE_ADS_REGISTER = "native_ad_register";
    public const string NATIVE_AD_IMPRESSION = "native_ad_impression";
    /// <summary>
    /// A request, its receipt and a successful load are three distinct names: native_ad_request,
    /// native_ad_received and native_ad_load.
    /// </summary>
    public const string NATIVE_AD_LOAD_SUCCESS = "native_ad_load";
    public const string NATIVE_AD_LOAD_REQUEST = "native_ad_request";
    public const string NATIVE_AD_LOAD_RECEIVED = "native_ad_received";
    public const string NATIVE_ADS_ACTION = "native_ad_action";
    //视屏相关
    public const string WATCH_VIDEO = "watch_video";
    /// <summary>
    /// BUY_ALL_SKINS and BUY_NO_ADS are separate names, even though the all-skins purchase also
    /// sets the no-ads flag in UserDataManager.
    /// </summary>
    public const string SHOW_SKIN_PAGE = "show_skins_page";
    public const string BUY_ALL_SKINS = "buy_all_skins";
    public const string BUY_NO_ADS = "buy_no_ads";
    public const string PLAY_VIDEO_TOTAL = "play_video_total";
    public const string PLAY_VIDEO_MAPS = "play_video_maps";
    public const string PLAY_VIDEO_PLATFORM = "play_video_platform";
    public const string PLAY_VIDEO_PLATFORM_RESULT = "play_video_platform_result";
    public const string PLAY_NATIVE_PLATFORM_RESULT = "play_native_platform_result";

    // level end on score
    public const string CLASSIC_SCORE = "classic_score";
    public const string PVP_SCORE = "pvp_score";
    public const string CHALLENGE_SCORE = "challenge_score";
    public const string ADVENTURE_SCORE = "adventure_score";
    // Result 弹出成功事件
    public const string SCORE_SHOW = "show_score_page";
    public const string EVENT_SCORE = "event_score";

    // PVP解锁相关
    // challege 唯一标示
    public const string FIRST_SOLO = "solo_first_time";
    // 完成第一句solo
    public const string FIRST_SOLO_RESULT = "first_result_solo";
    // pvp 首次点击
    public const string FIRST_PVP = "pvp_first_time";
    // 完成第一句pvp
    public const string FIRST_PVP_RESULT = "first_result_pvp";
    // 首次选择模式
    public const string FIRST_CHOOSE = "choose_mode_first_time";
    // 解锁pvp后首次进入
    public const string FIRST_CHOOSE_AFTER_UNLOCK = "mode_after_unlock";
    // 模式进入事件
    public const string PLAY_GAME = "play_game_mode";
    /// <summary>
    /// Its value play_game differs from PLAY_GAME's play_game_mode, so the two are always counted
    /// as separate events.
    /// </summary>
    public const string PLAY_GAME_IOS = "play_game";
    //result相关
    public const string RESULT_PVP = "pvp_result";
    /// <summary>
    /// In this group field names and values differ (challenge results are recorded as
    /// solo_challenge_result), so trace recorded data by value.
    /// </summary>
    public const string RESULT_CHALLENGE = "solo_challenge_result";
    public const string RESULT_ADVENTURE = "adventure_result";

    // 完成游戏指南
    public const string GUIDE_COMPLETE = "show_guide";
    // 广告相关
    //老广告 只有成功填充率
    public const string Event_AD_FILL_RATE = "ad_fill_rate";
    //新数据
    public const string AD_PLATFORM = "ad_platform";
    //广告展示
    public const string SHOW_AD = "show_ad";
    //结束当前对局的总次数
    public const string LIFETIME_TOTAL_COUNT = "lifetime_play_games";
    /// <summary>
    /// The lifetime and daily names follow one pattern: a total, then one name each for solo, pvp,
    /// challenge and adventure.
    /// </summary>
    public const string LIFETIME_SOLO_COUNT = "lifetime_play_solo";
    public const string LIFETIME_PVP_COUNT = "lifetime_play_pvp";
    public const string LIFETIME_CHALLENGE_COUNT = "lifetime_play_challenge";
    public const string LIFETIME_ADVENTURE_COUNT = "lifetime_play_adventure";
    public const string DAILY_TOTAL_COUNT = "daily_play_games";
    public const string DAILY_SOLO_COUNT = "daily_play_solo";
    public const string DAILY_PVP_COUNT = "daily_play_pvp";
    public const string DAILY_CHALLENGE_COUNT = "daily_play_challenge";
    public const string DAILY_ADVENTURE_COUNT = "daily_play_adventure";

    //网络状态
    public const string NETWORK_STATE = "network_state";
    public const string RESULT_NETWORK_STATE = "internet_when_result";

    //聚合平台广告加载状态
    public const string FETCH_VIDEO_ADS = "fetch_video_ads";
    public const string FETCH_INTERSTITIAL_ADS = "fetch_interstital_ads";
    //加载时间
    public const string AD_LOAD_TIME = "ad_load_time";
    public const string AD_LOAD = "ad_load";
    public const string AD_FAILED = "ad_failed";

    //unlock pvp的单独事件
    public const string UNLOCK_PVP = "unlock_pvp";

    public const string EXIT_GAME = "exit_game";
    public const string PAUSE_GAME = "pause_game";
    public const string PLAY_ADVENTURE = "play_adventure";

    //广告trace
    public const string AD_TRACE = "ad_trace";
    public const string EVERY_PLAY_PER_VIDEO = "every_play_per_vedio";
    public const string INTERSTITIAL_AD_TRACE = "interstitial_ad_trace";
    public const string PULLED_AD_CONFIG = "config_request";
    public const string NEW_VIDEO_CONFIG = "new_video_config";

    public const string PLAY_VIDEO_CHANCE = "video_imp_chance";
    public const string PLAY_VIDEO_SUCCESS = "video_imp_success";
    public const string PLAY_VIDEO_FAIL = "video_imp_fail";

    public const string RETRY_REQUEST_SHOW = "show_internet_request";
    public const string RETRY_REQUEST_RESULT = "internet_retry_result";

    public const string NATIVE_ADS_SHOW_CHEST = "show_chest";
    public const string NATIVE_ADS_DOUBLE_CHEST = "double_chest_action";
    public const string SCORE_WHEN_GIVE_UP = "score_when_giveup";

    // event
    public const string START_ENTER_EVENT = "enter_event";

    public const string EVENT_RANK_IMPRESSION = "show_rank";
    public const string EVENT_PLAY_TIMES = "play_event_times";
    public const string EVENT_EVERY_SHOW = "show_event_button";
    public const string EVENT_SHOW_FAIL = "event_button_fail";

    // more events
    public const string MEDIA_SOURCE = "media_source";
    /// <summary>
    /// These two values end with an underscore, unlike the rest, so any text appended to them
    /// follows it directly.
    /// </summary>
    public const string WATCH_VIDEO_SOURCE = "watch_video_";
    public const string IAP_SOURCE = "buy_iap_";
    public const string BUY_COINS = "buy_coins";
    public const string PLAY_INTERSTITIAL_PLATFORM = "play_ins_platform";

    public const string SCORE_VIEW_REWARD = "score_view";
    /// <summary>
    /// The field name and its value differ here, so search by value when tracing a recorded save_me
    /// back to code.
    /// </summary>
    public const string TIME_OUT = "save_me";
    public const string ADD_COINS = "show_add_coins";
    public const string RATE_US = "rate_us";
    public const string ADD_COIN_SCORE_VIEW = "add_coins_scoreview";

    public const string UNLOCK_SKIN_FREE = "unlock_skin_free";
    public const string UNLOCK_SKIN_SPECIAL = "unlock_skin_special";

    public const string PLAY_BANNER_PLATFORM = "play_banner_platform";

    public const string SKIN_UNLOCK_VIEW = "skin_unlock_view";

    public const string BANNER_CLICK = "banner_click";


    /// <summary>
    /// Notification ids (uint), the same as NotificationConst's: back key, next queued skin
    /// unlock (= NotificationId.UnlockSkinDialogClosed), skin grid / current skin update.
    /// </summary>
    public const uint EVENT_ESCAPE = NotificationConst.ESCAPE;
    /// <summary>
    /// Being const, each one takes NotificationConst's value at compile time, so an EVENT_* id and
    /// its NotificationConst counterpart are the same number and can be used interchangeably.
    /// </summary>
    public const uint EVENT_NEXT_UNLOCK_BALL = NotificationConst.UNLOCK_NEXT;
    public const uint EVENT_UPDATE_GRIDVIEW = NotificationConst.UPDATESKIN;
    /// <summary>
    /// A skin unlocked (= UNLOCK_NEW_BALL), and the all-skins purchase, which also buys no-ads
    /// (= NO_ADS_BOUGHT).
    /// </summary>
    public const uint EVENT_UNLOCK_BALL = NotificationConst.UNLOCK_NEW_BALL;
    public const uint EVENT_BUY_ALL_SKIN = NotificationConst.NO_ADS_BOUGHT;
}
