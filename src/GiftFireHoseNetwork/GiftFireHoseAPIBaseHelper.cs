namespace GiftFireHoseNetwork {
    /// <summary>
    /// Settings shared by the GiftFireHose calls: where ad events are posted and whether its own
    /// log lines are written.
    /// </summary>
    public static class GiftFireHoseAPIBaseHelper {
        public static bool in_debug_mode = false;
        public static string gift_fire_hose_ad_event_route = "/firehose/ad_event";
        public static string gift_fire_hose_ad_event_stream_name = "gift_ad_event";
    }
}
