/// <summary>
/// Event keys and values of the save-me and time-out reports.
/// </summary>
public static class EventLogConst
{
    public const string WATCH_VIDEO = "watch_video";
    public const string ACTION = "action";
    public const string TIME_OUT = "time_out";
    public const string DASH = "-";
    public const string INTERSTITIAL_AD_SHOW = "interstitial_ad_show";
    public const string SAVE_ME = "save_me";
    public const string DISPLAY = "display";
    public const string SCORE_WHEN_GIVEUP = "score_when_giveup";
}
