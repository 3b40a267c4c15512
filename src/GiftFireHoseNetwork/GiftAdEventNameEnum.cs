namespace GiftFireHoseNetwork {
    /// <summary>
    /// Ad event names; ToString() is the name that is sent.
    /// </summary>
    public enum GiftAdEventNameEnum {
        video_imp,
        interstitial_imp,
        ad_imp,
        ad_click,
    }
}
