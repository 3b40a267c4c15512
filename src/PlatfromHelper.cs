/*
 * Bridges game code to a native platform helper for sign-up, purchases, attribution reports,
 * feedback, rating and device ID. Awake keeps one instance alive across scenes and calls init,
 * which resets the sign-up state and asks the helper to initialise and sign up; a reconnect
 * notification runs init again. Results come back through the public callback methods.
 * signUpCallback copies the remote config into shared singleton managers, sets the state to 1 and
 * broadcasts InitFinish; signErrorCallback sets it to -1 and starts the ad managers directly.
 * PurchaseItem stores the result delegate, product id and key, which the purchase callbacks read
 * later.
 */
using System;
using UnityEngine;
using Facebook.Unity;
using PRIROLIOCore;
using RenveVel;

public class PlatfromHelper : MonoBehaviour
{
    /// <summary>
    /// Set only by the first Awake; stays null until then.
    /// </summary>
    private static volatile PlatfromHelper _Instance;
    public static PlatfromHelper Instance
    {
        get
        {
            return _Instance;
        }
    }

    public const float UPDATETIME = 5f;
    public enum PurchaseResult
    {
        cancel = 0,
        ok = 1,
    };
    /// <summary>
    /// Given to PurchaseItem and later called with ok or cancel plus the stored product id.
    /// </summary>
    public delegate void SendResult(PurchaseResult result, string Id);
    /// <summary>
    /// This and the next two fields hold one pending purchase, and each PurchaseItem call
    /// overwrites them, so a callback always reports the most recent request.
    /// </summary>
    private SendResult mSendResult;
    private string mId;
    private string mProductKey;

    /// <summary>
    /// Assigned in init to the AndroidHelper singleton; every forwarding method checks it for null
    /// first.
    /// </summary>
    private IHelperBase mHelperBase;
    private float updateTime = 1f;

    private void pu(PurchaseResult result, string Id)
    {
    }

    void Awake()
    {
        // The first instance wins; later copies destroy themselves and return before subscribing
        // to reconnect.
        if (_Instance == null)
        {
            _Instance = this;
            // Persists the object found by the name Platform_oc, not necessarily this component's
            // own gameObject.
            DontDestroyOnLoad(GameObject.Find("Platform_oc"));

            updateTime = 0;

            init();
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        NotificationController.Instance.AddNotificationListener( (uint)EventId.TryToConnectNetwork , Reconnect);
    }

    void OnDestroy()
    {
        NotificationController.Instance.RemoveEventListener((uint)EventId.TryToConnectNetwork , Reconnect);
    }

    void Start()
    {
    }

    void Update()
    {
    }


    private void init()
    {
        // 0 means sign-up pending; signUpCallback sets 1 and signErrorCallback sets -1, so each
        // init or reconnect starts from pending.
        Singleton<CommonDataManager>.Instance.RemoteCallbackState = 0;
        Debug.Log("sign init");
        mHelperBase = Singleton<AndroidHelper>.Instance;
        if (mHelperBase != null)
        {
            mHelperBase.init();
            mHelperBase.signUp();
        }
    }



    public void signUpCallback(string result)
    {
        Debug.Log("signUpCallback  : " + result);
        try {
            RemoteConfig remoteConfig = RemoteConfig.fromJson(result);
            Singleton<UserDataManager>.Instance.UserConfig = remoteConfig;

            // A UserId that is already set is kept; the server value only fills an empty one.
            if (Singleton<CommonDataManager>.Instance.UserId == string.Empty)
            {
                Singleton<CommonDataManager>.Instance.UserId = remoteConfig.user.user_id;
            }

            Singleton<CommonDataManager>.Instance.UserName = remoteConfig.user.user_name;

            Singleton<CommonDataManager>.Instance.UserCountry = remoteConfig.user.country_code;
            Singleton<CommonDataManager>.Instance.NativeAdConfig = remoteConfig.NativeAdConfig;
            Debug.Log("ymym UserCountry : " + Singleton<CommonDataManager>.Instance.UserCountry);

            Singleton<EventLogger>.Instance.SignIn(Singleton<CommonDataManager>.Instance.UserId);

            // Set before InitFinish is sent, and the catch below checks it, so a failure after
            // this point does not also run the error path.
            Singleton<CommonDataManager>.Instance.RemoteCallbackState = 1;
            NotificationController.Instance.SendNotification((uint)(EventId.InitFinish));
            AdReportUtil.InitGiftFireTrack();


        } catch (Exception e) {
            // A reply that cannot be read is a failed sign-up: the start goes on without it.
            Debug.LogError(e.StackTrace);
            if (Singleton<CommonDataManager>.Instance.RemoteCallbackState != 1) signErrorCallback(result);
        }
        
    }


    /// <summary>
    /// Fallback start: marks the state -1 and initialises the ad managers, swallowing any exception
    /// they throw.
    /// </summary>
    public void signErrorCallback(string result) {
        try {
            Singleton<CommonDataManager>.Instance.RemoteCallbackState = -1;

            Debug.Log("signErrorCallback  : " + result);

            Singleton<RewardAdsManager>.Instance.Init(GameController.Instance.gameObject);
            Singleton<InterstitialAdsManager>.Instance.Init();
            Singleton<BannerAdsManager>.Instance.Init(GameController.Instance.gameObject);
        }catch (Exception) {
            
        }
    }

    public void signUp()
    {
        if (mHelperBase != null)
        {
            mHelperBase.signUp();
        }
    }

    public void reportAppFlyer(string mediaSource)
    {
        if (mHelperBase != null)
        {
            mHelperBase.reportAppFlyer(mediaSource);
        }
    }

    /// <summary>
    /// The price string is computed once for the log and again for the helper call.
    /// </summary>
    public void PurchaseItem(string productKey, string productId, SendResult pSendResult)
    {
        Logger.I("ProductPrice: " + ProductPriceStr(productKey, productId), "Logger");
        mSendResult = pSendResult;
        mId = productId;
        mProductKey = productKey;
        if (mHelperBase != null)
        {
            mHelperBase.purchaseItem(productKey, productId, ProductPriceStr(productKey, productId));
        }
    }

    /// <summary>
    /// Finds the price for a product in the list chosen by productKey; an unknown key or an id with
    /// no match gives an empty string.
    /// </summary>
    private string ProductPriceStr(string productKey, string productId)
    {
        string price = string.Empty;
        switch (productKey)
        {
            case "limited_product":
                var products = Singleton<UserDataManager>.Instance.UserConfig.mProducts;
                foreach (var item in products)
                {
                    if (item.product_id == productId)
                    {
                        price = item.price;
                        break;
                    }
                }
                return "$4.99";
            case "noad_product":
                var noAdProduct = Singleton<UserDataManager>.Instance.UserConfig.mNoAdProducts;
                foreach (var item in noAdProduct)
                {
                    if (item.product_id == productId)
                    {
                        price = item.price;
                        break;
                    }
                }
                break;
            case "coin_product":
                var coinProduct = Singleton<UserDataManager>.Instance.UserConfig.mCoinProduct;
                // The coin entry is a single product, compared directly rather than searched.
                if (coinProduct.product_id == productId)
                {
                    price = coinProduct.price;
                }
                break;
            default:
                break;
        }

        return price;
    }

    public void purchaseCallback(string result)
    {
        Debug.Log("purchaseCallback : " + result);
        try
        {
            // ok is reported only for a non-null result, but the event and revenue logging below
            // run either way.
            if (result != null)
            {
                mSendResult(PurchaseResult.ok, mId);
            }

            Singleton<EventLogger>.Instance.LogEvent("buy_iap_" + Singleton<CommonDataManager>.Instance.MediaSource, "platform", mId);

            // Strips the first character before parsing: "$1.99" becomes "1.99" and then 1.99; an
            // empty or unparsable price leaves 0.
            string temp = ProductPriceStr(mProductKey, mId);
            float priceCount = 0;
            if (!string.IsNullOrEmpty(temp))
            {
                string price = temp.Substring(1);
                float.TryParse(price, out priceCount);
            }

            // Currency is fixed to USD and quantity to 1.
            FacebookEventLogger.LogPurchase(mId, priceCount, "USD", 1);

        }catch(Exception e)
        {
            Debug.LogError(e.StackTrace);
        }
    }


    public void PurchaseErrorCallback(string result)
    {
        Debug.Log("PurchaseErrorCallback : " + result);
        // Reports cancel for the product stored by the last PurchaseItem.
        mSendResult(PurchaseResult.cancel, mId);
    }

    /// <summary>
    /// Only logs; the stored purchase delegate is not called.
    /// </summary>
    public void PurchaseSyncErrorCallback(string result)
    {
        Debug.Log("PurchaseSyncErrorCallback: " + result);
    }

    public void feedback()
    {
        if (mHelperBase != null)
        {
            mHelperBase.feedback();
        }
    }

    /// <summary>
    /// Casts the helper to AndroidHelper for the Google Play rating call.
    /// </summary>
    public void rateUs()
    {
        if (mHelperBase != null)
        {
            (mHelperBase as AndroidHelper).rateUsOnGooglePlay();
        }

    }

    /// <summary>
    /// Rerunning init resets the state to pending and signs up again.
    /// </summary>
    void Reconnect(Notification notific) {
        init();
    }



    /// <summary>
    /// Returns an empty string when no helper is set.
    /// </summary>
    public string getDeviceId()
    {
        string deviceId = string.Empty;
        if (mHelperBase != null)
        {
            deviceId = mHelperBase.getDeviceId();
        }
        return deviceId;
    }
}
