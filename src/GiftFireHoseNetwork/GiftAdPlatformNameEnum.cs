namespace GiftFireHoseNetwork {
    /// <summary>
    /// Ad network names; ToString() is the name that is sent.
    /// </summary>
    public enum GiftAdPlatformNameEnum {
        mv,
        unity,
        vungle,
        fb,
        applovin,
        admob,
        iron,
        chartboost,
    }
}
