// Stand-in for the AppsFlyer Unity plugin's AppsFlyer class: each call writes one log line.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each method only writes a log line, whereas the plugin sends its data to AppsFlyer.
/// </summary>
public static class AppsFlyer
{
    public static void init(string devKey)
    {
        Debug.Log("AppsFlyer init " + devKey);
    }

    public static void loadConversionData(string callbackObject)
    {
        Debug.Log("AppsFlyer loadConversionData " + callbackObject);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        List<string> pairs = new List<string>();
        foreach (KeyValuePair<string, string> pair in eventValues)
        {
            pairs.Add(pair.Key + "=" + pair.Value);
        }
        Debug.Log("AppsFlyer event " + eventName + " " + string.Join(", ", pairs));
    }
}
