// Stand-in for the Google Analytics Unity plugin's GoogleAnalyticsV4 tracker: each call writes one log line.
using UnityEngine;

public class GoogleAnalyticsV4
{
    /// <summary>
    /// This instance always exists, while the plugin's instance is set only when its component
    /// wakes in a scene.
    /// </summary>
    private static readonly GoogleAnalyticsV4 tracker = new GoogleAnalyticsV4();

    public static GoogleAnalyticsV4 instance
    {
        get { return tracker; }
    }

    public void StartSession()
    {
        Debug.Log("GA start session");
    }

    public void StopSession()
    {
        Debug.Log("GA stop session");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA event " + eventCategory + " " + eventAction + " " + eventLabel + (value != 0 ? " " + value : ""));
    }

    public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, string currencyCode)
    {
        Debug.Log("GA transaction " + transID + " " + affiliation + " " + revenue + " " + currencyCode);
    }
}
