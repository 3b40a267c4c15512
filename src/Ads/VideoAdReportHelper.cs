/// <summary>
/// Reports the rewarded video funnel: a chance to show a video, a video shown, and a video that
/// could not be shown or was given up. Arguments are VideoAdConst tags or the ad's name.
/// </summary>
public static class VideoAdReportHelper
{
    public static void ReportVideoImpresstionChance(string place)
    {
        Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_VIDEO_CHANCE, "action", place);
    }

    public static void ReportVideoAdImpresstionSuccess(string adName)
    {
        Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_VIDEO_SUCCESS, "action", adName);
    }

    public static void ReportVideoAdImpresstionFail(string reason)
    {
        Singleton<EventLogger>.Instance.LogEvent(EventConst.PLAY_VIDEO_FAIL, "action", reason);
    }
}
