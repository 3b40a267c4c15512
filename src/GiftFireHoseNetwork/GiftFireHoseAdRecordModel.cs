/*
 * Serializable data shapes for ad records. The income row carries app, attribution, user, timing,
 * product, price and ad placement fields. The response pairs a FailedPutCount with a list of
 * per-record results, each holding only a RecordId.
 */
using System;
using System.Collections.Generic;

namespace GiftFireHoseNetwork
{
    [Serializable]
    public class GiftFireHoseIncomeRecordModel
    {
        public string event_name;
        public string app_name;
        public string app_version;
        public string media_source;
        public string af_channel;
        public string campaign_id;
        public string af_siteid;
        public string country_code;
        public string user_id;
        public string init_time;
        /// <summary>
        /// Stay time is an int while the other time values are strings, and price is a double.
        /// </summary>
        public int stay_time;
        public string time;
        public string currency_code;
        public string product_id;
        public string product_name;
        public double price;
        public string ad_platform;
        public string placement_key;
        public string placement_id;
    }
    [Serializable]
    public class GiftFireHoseAdRecordResponseRecordModel
    {
        public string RecordId;
    }
    [Serializable]
    public class GiftFireHoseAdRecordResponseModel
    {
        public int FailedPutCount;
        public List<GiftFireHoseAdRecordResponseRecordModel> RequestResponses;
    }
}
