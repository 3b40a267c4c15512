/*
 * Displays the player's coin total in a text field and, while enabled, listens for COIN_CHANGE to
 * animate the change. Each notification stops any running count and starts a new coroutine, which
 * eases the shown number toward the total held by CoinManager, one frame per step. An optional
 * button opens the coin purchase popup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using RenveVel;
using DorneTra;
using BSKCore;

/// <summary>
/// Shows the coin count and counts it up to the new total when COIN_CHANGE arrives.
/// </summary>
public class CoinView : MonoBehaviour
{
    [SerializeField]
    private Button _CoinsButton;
    public Text CoinText;

    /// <summary>
    /// The number currently on screen, which can lag behind CoinManager's total while a count is
    /// running.
    /// </summary>
    private int currentCoin;
    private Coroutine coroutine;

    void Start()
    {
        currentCoin = CoinManager.Instance.CoinCount;
        SetCoinCountText();
        if (_CoinsButton == null) return;
        _CoinsButton.onClick.RemoveAllListeners();
        _CoinsButton.onClick.AddListener(() =>
        {
            WindowUtil.ShowPopUpWindow("BuyCoinsView", -1, false);
            SoundController.Instance.PlayButtonPress();
        });
    }
    void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.COIN_CHANGE, UpdateCoin);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.COIN_CHANGE, UpdateCoin);
    }

    private static UnityEngine.Events.UnityAction rb;
    void OnDestroy()
    {
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// Restarts the count rather than running two coroutines side by side, since both would write
    /// currentCoin.
    /// </summary>
    void UpdateCoin(Notification notific)
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(AnimateCoinNumber());
    }
    

    /// <summary>
    /// Gains of 10 or less, and any drop, skip the loop and jump straight to the total. Example:
    /// from 100 toward 200, Lerp gives 120, then 136, 148 and so on. The Max with currentCoin+1
    /// makes sure each frame moves up by at least one once the gap is small. The loop re-reads the
    /// live total, so coins added mid-count are still reached.
    /// </summary>
    IEnumerator AnimateCoinNumber()
    {
        int targetValue = CoinManager.Instance.CoinCount;
        while (CoinManager.Instance.CoinCount - currentCoin > 10)
        {
            currentCoin = Mathf.Max(currentCoin+1, (int)(Mathf.Lerp(currentCoin, targetValue, 0.2f)));
            SetCoinCountText();
            yield return null;
        }

        currentCoin = CoinManager.Instance.CoinCount;
        SetCoinCountText();
    }

    void SetCoinCountText()
    {
        CoinText.text = currentCoin.ToString();
    }
}
