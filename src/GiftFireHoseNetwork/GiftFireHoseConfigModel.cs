/*
 * Holds app, user and attribution settings plus a debug flag. The attribution and country fields
 * start as empty strings, while app_name, app_version and user_id start null.
 */
namespace GiftFireHoseNetwork {    
    public class GiftFireHoseConfigModel {
        public string app_name;
        public string app_version;
        public string user_id;
        public string af_status = string.Empty;
        public string media_source = string.Empty;
        public string af_channel = string.Empty;
        public string campaign_id = string.Empty;
        public string af_siteid = string.Empty;
        public string country_code = string.Empty;
        public bool in_debug_mode;
    }
}
