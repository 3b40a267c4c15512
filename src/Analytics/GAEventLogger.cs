using UnityEngine;
using Jalsarix.Network;

/// <summary>
/// Google Analytics tracker. There is no Google Analytics SDK in this build, so each event is a
/// log line.
/// </summary>
public class GAEventLogger : BaseEventLogger
{
    public void Init(string key)
    {
        Debug.Log("GA init channel " + key);
    }

    public void LogEvent(string eventKey, string eventName, string value)
    {
        Debug.Log("GA event " + eventKey + " " + eventName + " " + value);
    }

    public void LogEventValue(string eventKey, string eventName, string value, int number)
    {
        Debug.Log("GA event " + eventKey + " " + eventName + " " + value + " " + number);
    }

    public void SignOut()
    {
        Debug.Log("GA sign out");
    }

    public void IAP(string iapName, double price)
    {
        Debug.Log("GA iap " + iapName + " " + price);
    }
}
