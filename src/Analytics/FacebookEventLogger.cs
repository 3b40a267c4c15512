/*
 * Sends purchases, passed levels and watched ads to Facebook app events through FB, building a new
 * parameter dictionary on each call.
 */
using System.Collections.Generic;
using Facebook.Unity;

public static class FacebookEventLogger
{
    public static void LogPurchase(string productId, float price, string currency, int quantity)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("fb_content_id", productId);
        parameters.Add("fb_num_items", quantity);
        // Price and currency are LogPurchase's own arguments, while the product id and quantity go
        // in the parameters under Facebook's standard keys.
        FB.LogPurchase(price, currency, parameters);
    }

    public static void PassLevel(string level)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("fb_level", level);
        FB.LogAppEvent("fb_mobile_level_achieved", null, parameters);
    }

    public static void WatchAd(string adName)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("ad_name", adName);
        FB.LogAppEvent("watch_ad", null, parameters);
    }
}
