// Stand-in for the Umeng Analytics Unity plugin (Umeng.Analytics, Umeng.GA): each call writes one log line.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        /// <summary>
        /// The real plugin sends sessions and events to Umeng's service; nothing is sent here.
        /// </summary>
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng start " + appKey + " channel " + channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Debug.Log("Umeng log enabled " + value);
        }

        public static void Event(string eventId, Dictionary<string, string> attributes)
        {
            Debug.Log("Umeng event " + eventId + " " + Text(attributes));
        }

        public static void Event(string eventId, Dictionary<string, string> attributes, int value)
        {
            Debug.Log("Umeng event " + eventId + " " + Text(attributes) + " value " + value);
        }

        private static string Text(Dictionary<string, string> attributes)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in attributes)
            {
                pairs.Add(pair.Key + "=" + pair.Value);
            }
            return string.Join(", ", pairs);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng GA start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng GA finish level " + level);
        }

        public static void ProfileSignOff()
        {
            Debug.Log("Umeng GA profile sign off");
        }
    }
}
