/*
 * Plays a coin reward effect. It shows the gained amount as "x" plus the number, enables an
 * animator, and spawns twelve coin images under the chest that burst outward and then fly to the
 * coin icon. When each coin's DOTween sequence finishes its flight, it closes any parent
 * BuyCoinsView and this window, then sends a COIN_CHANGE notification.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class CoinsAnimationView : MonoBehaviour
{

    [SerializeField]
    private Animator increasedCoinAnimator;
    [SerializeField]
    private GameObject coinItem;
    [SerializeField]
    private GameObject chest;
    [SerializeField]
    private Image coinImg;
    [SerializeField]
    Text _IncreasedCoins;

    private GameObject timeOutBuyCoinsView;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void IncreaseCoins(int number)
    {
        _IncreasedCoins.text = "x" + number;
        coinFlyAnimation();
    }

    /// <summary>
    /// Same as the one-argument overload, and also keeps the window passed in by
    /// CoinsAnimationController.
    /// </summary>
    public void IncreaseCoins(GameObject window, int number)
    {
        _IncreasedCoins.text = "x" + number;
        coinFlyAnimation();

        timeOutBuyCoinsView = window;
    }

    void coinFlyAnimation()
    {
        increasedCoinAnimator.enabled = true;
        float x = 0;
        float y = 0;
        // Each coin scatters to a random point with x and y between -150 and 150 around the chest.
        float limit = 150;

        Sequence sequence;

        for (int i = 0; i < 12; i++)
        {
            x = Random.Range(-limit, limit);
            y = Random.Range(-limit, limit);

            GameObject coinObject = Object.Instantiate(coinItem, Vector3.zero, Quaternion.Euler(Vector3.zero), chest.transform);
            Image coin = coinObject.GetComponent<Image>();
            // Coins start fully transparent and fade in while they scatter.
            coin.color = new Color(1, 1, 1, 0);
            coinObject.transform.localPosition = coin.gameObject.transform.localPosition;

            sequence = DOTween.Sequence();
            // Passing true runs the sequence on unscaled time, so it still plays when
            // Time.timeScale is 0.
            sequence.SetUpdate(UpdateType.Normal, true);
            // A random start delay of up to 0.25 s staggers the coins; each then reaches its
            // scatter point in 0.15 s.
            sequence.Append(coinObject.transform.DOLocalMove(new Vector3(x, y, 0), 0.15f).SetDelay(Random.Range(0F, 0.25f)));
            sequence.Join(coin.DOFade(1, 0.25f));
            // After a 0.25 s pause the coin flies to coinImg's local position in 0.5 s, and the
            // callback then closes the windows.
            sequence.Append(coinObject.transform.DOLocalMove(coinImg.transform.localPosition, 0.5f).SetDelay(0.25f)).AppendCallback(
                delegate
                {
                    // Looked up from this object's parents, so the buy window is closed only when
                    // the animation sits inside one.
                    var buyCoinView = this.gameObject.GetComponentInParent<BuyCoinsView>();
                    if (buyCoinView)
                    {
                        buyCoinView.OnClickClose();
                    }
                    WindowUtil.CloseWindow(this.gameObject);
                }).OnComplete(delegate
                {
                    // Also sent once per coin, after its callback; this notification (the one
                    // CoinView listens for) refreshes the displayed balance.
                    Singleton<NotificationController>.Instance.SendNotification(
                        NotificationConst.COIN_CHANGE, new object[0]);
                });
        }
    }
}
