// Stand-in for the Facebook Unity SDK (Facebook.Unity.FB): each call writes one log line.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Every call here only writes a log line, while the SDK sends app events and purchases to
    /// Facebook.
    /// </summary>
    public static class FB
    {
        public static void Init(string appId)
        {
            Debug.Log("Facebook init " + appId);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook event " + logEvent + " " + valueToSum + " " + Text(parameters));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("Facebook purchase " + logPurchase + " " + currency + " " + Text(parameters));
        }

        private static string Text(Dictionary<string, object> parameters)
        {
            List<string> pairs = new List<string>();
            if (parameters != null)
            {
                foreach (KeyValuePair<string, object> pair in parameters)
                {
                    pairs.Add(pair.Key + "=" + pair.Value);
                }
            }
            return string.Join(", ", pairs);
        }
    }
}
