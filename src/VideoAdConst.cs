/// <summary>
/// String tags for video-ad reporting, grouped as impression sources, failure reasons and ad
/// locations. Some values are shared across groups: the score impression and the score location
/// hold the same string, so the two cannot be told apart by value alone. Being static readonly,
/// each field is set once when the type initializes and cannot be reassigned later, and
/// AdNameSoloTimeoutView takes its value from a field declared above it.
/// </summary>
public class VideoAdConst {
    public static readonly string Impresstion_Double = "double";
    public static readonly string Impresstion_Timeout = "timeout";
    public static readonly string Impresstion_Score = "scoreview";
    public static readonly string Impresstion_END = "application_over";
    public static readonly string Impresstion_Urge = "BuyCoinsView";
    public static readonly string Impresstion_FreeBall = "Freeball";
    public static readonly string FAIL_Cancel = "giveup";
    public static readonly string FAIL_NativeAd = "nativead";
    public static readonly string FAIL_Interstitial = "Interstitial";
    public static readonly string FAIL_NotReady = "noadReady";
    public static readonly string FAIL_NotINTERNET = "noInternet";
    public static readonly string FAIL_IAP = "iap";
    public static readonly string FAIL_Unknown = "unknown";
    public static readonly string AD_Location_Double = "doublecoins";
    public static readonly string AD_Location_Timeout = "saveme";
    public static readonly string AD_Location_SCORE = "scoreview";
    public static readonly string AD_Location_URGE = "addcoins";
    /// <summary> The save-me dialog's placement: the same value as its location. </summary>
    public static readonly string AdNameSoloTimeoutView = AD_Location_Timeout;
}
