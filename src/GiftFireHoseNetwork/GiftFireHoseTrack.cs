using LitJson;
using UnityEngine;

namespace GiftFireHoseNetwork {
    /// <summary>
    /// Sends the player's ad and launch events to the GiftFireHose ad event stream, each as one
    /// record carrying the app, user and attribution fields of the last Config. Events tracked
    /// before Config are dropped.
    /// </summary>
    public class GiftFireHoseTrack : MonoSingleton<GiftFireHoseTrack> {
        private const string FIRST_LAUNCH = "first_launch";
        private const string CHANNEL_CONFIRM = "channel_confirm";
        /// <summary> Unix seconds of the first launch; set once, when the first-launch event is sent. </summary>
        private const string INIT_TIME_KEY = "gift_fire_hose_init_time";

        private GiftFireHoseConfigModel mConfig;
        private long mLaunchTime;

        void Awake() {
            mLaunchTime = TimeUtils.GetCurrentUTCSeconds();
        }

        public void Config(GiftFireHoseConfigModel config) {
            mConfig = config;
            GiftFireHoseAPIBaseHelper.in_debug_mode = config.in_debug_mode;
            GiftFireHoseLogger.log("GiftFireHose config: " + config.app_name + " " + config.app_version + " user " + config.user_id);
        }

        /// <summary>
        /// Sent once per install: later calls find the stored first-launch time and send nothing.
        /// </summary>
        public void TrackFirstLaunchEvent() {
            if (mConfig == null || PlayerPrefs.HasKey(INIT_TIME_KEY)) {
                return;
            }
            PlayerPrefs.SetString(INIT_TIME_KEY, TimeUtils.GetCurrentUTCSeconds().ToString());
            PlayerPrefs.Save();
            Send(NewRecord(FIRST_LAUNCH));
        }

        /// <summary>
        /// Sent when the install's attribution (media source, channel, campaign) is known.
        /// </summary>
        public void TrackChannelConfirmEvent() {
            Send(NewRecord(CHANNEL_CONFIRM));
        }

        public void TrackAdEvent(GiftAdEventNameEnum eventName, GiftAdPlatformNameEnum platform, string place, string placementId) {
            GiftFireHoseIncomeRecordModel record = NewRecord(eventName.ToString());
            if (record == null) {
                return;
            }
            record.ad_platform = platform.ToString();
            record.placement_key = place;
            record.placement_id = placementId;
            Send(record);
        }

        private GiftFireHoseIncomeRecordModel NewRecord(string eventName) {
            if (mConfig == null) {
                GiftFireHoseLogger.log("GiftFireHose not configured, dropped " + eventName);
                return null;
            }
            long now = TimeUtils.GetCurrentUTCSeconds();
            GiftFireHoseIncomeRecordModel record = new GiftFireHoseIncomeRecordModel();
            record.event_name = eventName;
            record.app_name = mConfig.app_name;
            record.app_version = mConfig.app_version;
            record.user_id = mConfig.user_id;
            record.media_source = mConfig.media_source;
            record.af_channel = mConfig.af_channel;
            record.campaign_id = mConfig.campaign_id;
            record.af_siteid = mConfig.af_siteid;
            record.country_code = mConfig.country_code;
            record.init_time = PlayerPrefs.GetString(INIT_TIME_KEY, now.ToString());
            record.stay_time = (int)(now - mLaunchTime);
            record.time = now.ToString();
            return record;
        }

        private void Send(GiftFireHoseIncomeRecordModel record) {
            if (record == null) {
                return;
            }
            GiftFireHoseAdRecordInput input = new GiftFireHoseAdRecordInput();
            input.Record = JsonMapper.ToJson(record);
            new GiftFireHoseAdRecordOperation().Send(input);
        }
    }
}
