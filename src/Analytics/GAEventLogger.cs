using Jalsarix.Network;

/// <summary>
/// Sends the game's events to Google Analytics: an event's key is its category, its name the
/// action and its value the label; the channel given to Init starts the session.
/// </summary>
public class GAEventLogger : BaseEventLogger
{
    private string channel;

    public void Init(string key)
    {
        channel = key;
        GoogleAnalyticsV4.instance.StartSession();
    }

    public void LogEvent(string eventKey, string eventName, string value)
    {
        GoogleAnalyticsV4.instance.LogEvent(eventKey, eventName, value, 0);
    }

    public void LogEventValue(string eventKey, string eventName, string value, int number)
    {
        GoogleAnalyticsV4.instance.LogEvent(eventKey, eventName, value, number);
    }

    public void SignOut()
    {
        GoogleAnalyticsV4.instance.StopSession();
    }

    public void IAP(string iapName, double price)
    {
        GoogleAnalyticsV4.instance.LogTransaction(iapName, channel, price, 0, 0, "USD");
    }
}
