using RenveVel;
using DorneTra;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin shop that CoinView's button opens: buys RemoteConfig's coin product through the
/// platform. A paid purchase adds the product's coins and plays the CoinsAnimationView, which
/// closes this view when the coins land.
/// </summary>
public class BuyCoinsView : MonoBehaviour
{
    [SerializeField]
    private Button _BtnBuy;
    [SerializeField]
    private Button _BtnClose;
    [SerializeField]
    private Text _PriceText;
    [SerializeField]
    private Text _CoinsText;
    // The coins the coin product gives.
    [SerializeField]
    private int productCoins = 1000;

    void Start()
    {
        _CoinsText.text = productCoins.ToString();
        RemoteConfig.Product product = CoinProduct();
        if (product != null)
        {
            _PriceText.text = product.price;
        }
        _BtnBuy.onClick.RemoveAllListeners();
        _BtnBuy.onClick.AddListener(OnClickBuy);
        _BtnClose.onClick.RemoveAllListeners();
        _BtnClose.onClick.AddListener(OnClickClose);
    }

    private RemoteConfig.Product CoinProduct()
    {
        RemoteConfig config = Singleton<UserDataManager>.Instance.UserConfig;
        return config == null ? null : config.mCoinProduct;
    }

    private void OnClickBuy()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        RemoteConfig.Product product = CoinProduct();
        if (product != null)
        {
            PlatfromHelper.Instance.PurchaseItem("coin_product", product.product_id, IAPResult);
        }
    }

    private void IAPResult(PlatfromHelper.PurchaseResult result, string productId)
    {
        // A cancel, or the answer for another product, changes nothing.
        RemoteConfig.Product product = CoinProduct();
        if (result != PlatfromHelper.PurchaseResult.ok || product == null || product.product_id != productId)
        {
            return;
        }
        CoinManager.Instance.CoinCount += productCoins;
        Singleton<EventLogger>.Instance.LogEvent(EventConst.BUY_COINS, "action", "success");
        CoinsAnimationController.ShowCoinsAnimation(gameObject, productCoins);
    }

    public void OnClickClose()
    {
        WindowUtil.CloseWindow(gameObject);
    }
}
