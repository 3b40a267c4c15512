using LitJson;

/// <summary>
/// The player's config that the platform's sign-up answers with: user, store products, mode
/// unlock rules, the PvP AI setting and the native ad placements. JSON keys are snake_case, as the
/// nested field names are.
/// </summary>
public class RemoteConfig
{
    public class UserInfo
    {
        public string user_id;
        public string user_name;
        public string country_code;
    }

    public class Product
    {
        public string product_id;
        /// <summary> With the currency sign in front, e.g. "$4.99". </summary>
        public string price;
    }

    public class UnlockCondition
    {
        public bool active;
        /// <summary> The mode it unlocks, e.g. "pvp". </summary>
        public string target;
        /// <summary> "solo" (classic games played) or "score" (best score). </summary>
        public string condition;
        public int limit;
        /// <summary> Progress format, {0} = current value. </summary>
        public string desc;
        public string toast;
    }

    public class AISettings
    {
        public bool is_random_level;
        public int[] random_range;
        public bool is_dynamic_level;
        public int dynamic_start_level;
        public int level;
    }

    public UserInfo user;
    public Product[] mProducts;
    public Product[] mNoAdProducts;
    public Product mCoinProduct;
    public bool IsLadyUser;
    public UnlockCondition[] ModeUnlocks;
    public AISettings AISetting;
    /// <summary> The native ad config as JSON text, {"fb":{"enable":true,"placement":{key:"id1,id2"}}}; empty if the answer has none. </summary>
    public string NativeAdConfig;

    public static RemoteConfig fromJson(string json)
    {
        JsonData data = JsonMapper.ToObject(json);
        RemoteConfig config = new RemoteConfig();
        config.user = Read<UserInfo>(data, "user");
        config.mProducts = Read<Product[]>(data, "products");
        config.mNoAdProducts = Read<Product[]>(data, "no_ad_products");
        config.mCoinProduct = Read<Product>(data, "coin_product");
        config.IsLadyUser = data.ContainsKey("is_lady_user") && (bool)data["is_lady_user"];
        config.ModeUnlocks = Read<UnlockCondition[]>(data, "mode_unlocks");
        config.AISetting = Read<AISettings>(data, "ai_setting");
        config.NativeAdConfig = data.ContainsKey("native_ad_config") && data["native_ad_config"] != null ? data["native_ad_config"].ToJson() : string.Empty;
        return config;
    }

    // A key the config leaves out keeps the field's default.
    private static T Read<T>(JsonData data, string key)
    {
        if (!data.ContainsKey(key) || data[key] == null)
        {
            return default(T);
        }
        return JsonMapper.ToObject<T>(data[key].ToJson());
    }
}
