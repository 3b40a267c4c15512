/*
 * Packs event parameters into string dictionaries and sends them with AppsFlyer.trackRichEvent.
 */
using System.Collections.Generic;

public sealed class AppsFlyerLogger
{
    public static void TrackingInAppEvents(string eventName, double product, int number)
    {
        Dictionary<string, string> value = new Dictionary<string, string>();
        value.Add("af_currency", "USD");
        // double.ToString follows the current culture, so a revenue of 1.99 can go out as 1,99 on
        // devices where a comma marks decimals.
        value.Add("af_revenue", product.ToString());
        value.Add("af_quantity", number.ToString());
        AppsFlyer.trackRichEvent(eventName, value);
    }

    public static void trackEvent(string eventName, string action, string values)
    {
        Dictionary<string, string> value = new Dictionary<string, string>();
        value.Add(action, values);
        AppsFlyer.trackRichEvent(eventName, value);
    }
}
