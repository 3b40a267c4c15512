/*
 * Event data with start and deadline timestamps; isOpen tests the current time against both.
 */
using UnityEngine;

public sealed class EventConfigModel
{
    public int eventType { get; set; }
    public string eventMsg { get; set; }
}

public sealed class EventInfoModel
{
    public string event_id;
    public string title;
    public string desc;
    public string status;
    public EventConfigModel config;

    public long start_timestamp;
    public long deadline_timestamp;

    public override string ToString()
    {
        return string.Format("event_id:{0} desc:{1} title:{2} status{3}",
            event_id, desc, title, status);
    }
    public bool isOpen
    {
        get
        {
            // Integer division truncates toward zero, so a difference of -500 becomes 0 and still
            // counts as open; only a gap of 1000 or more past either bound closes it.
            long start = (TimeUtils.GetCurrentUTCMilliSeconds() - start_timestamp) / 1000;
            long end = (deadline_timestamp - TimeUtils.GetCurrentUTCMilliSeconds()) / 1000;
            return start >= 0 && end >= 0;
        }
    }
}
