/*
 * Forwards each tracker call to Umeng Analytics, sending an event's name and value as a one-entry
 * attribute map under its key.
 */
using System.Collections.Generic;
using Jalsarix.Network;
using Umeng;

/// <summary>
/// Sends the game's events to Umeng Analytics; the key given to Init is the channel.
/// </summary>
public class UmengEventLogger : BaseEventLogger
{
    public void Init(string key)
    {
        Analytics.StartWithAppKeyAndChannelId(AppConfig.UmengId, key);
    }

    public void LogEvent(string eventKey, string eventName, string value)
    {
        Analytics.Event(eventKey, new Dictionary<string, string> { { eventName, value } });
    }

    public void LogEventValue(string eventKey, string eventName, string value, int number)
    {
        // The number goes to Umeng as the event's counted value, next to the same one-entry map.
        Analytics.Event(eventKey, new Dictionary<string, string> { { eventName, value } }, number);
    }

    public void SignOut()
    {
        GA.ProfileSignOff();
    }

    public void IAP(string iapName, double price)
    {
        // The price is formatted with the current culture's ToString and keyed by the item name
        // under the event "iap"; no currency is sent.
        Analytics.Event("iap", new Dictionary<string, string> { { iapName, price.ToString() } });
    }
}
