/*
 * Defines the input for posting an ad event record, whose stream name defaults to the helper's ad
 * event stream. It also defines an operation preset to the helper's ad event route and POST.
 */
namespace GiftFireHoseNetwork {    
    public class GiftFireHoseAdRecordInput : GiftFireHoseAPIInput {
        public string DeliveryStreamName = GiftFireHoseAPIBaseHelper.gift_fire_hose_ad_event_stream_name;
        public string Record = null;
    }

    public class GiftFireHoseAdRecordOperation: GiftFireHoseAPIOperation {
        public GiftFireHoseAdRecordOperation() {
            route = GiftFireHoseAPIBaseHelper.gift_fire_hose_ad_event_route;
            method = GiftFireHoseConst.POST;
        }
    }
}
