/*
 * Rate-us dialog built on BaseDialog: showing it logs an event and displays the coin reward.
 * Confirming logs the rate, opens the platform rating flow, marks the app as rated, adds
 * RateReward to the coin count and closes the dialog.
 */
using UnityEngine;
using PRIROLIOCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using UnityEngine.UI;

public class RateUsView : BaseDialog
{
    [Header("RateUsView")]
    [SerializeField] private Text message;

    protected override void Start()
    {
        base.Start();
        EventLogger.Instance.LogEvent("rate_us", "action", "show");
        message.text = string.Format("Rate us 5 stars for {0}", CommonDataManager.Instance.RateReward.ToString());
    }

    protected override void OnClickConfirm()
    {
        base.OnClickConfirm();
        EventLogger.Instance.LogEvent("rate_us", "action", "rate");
        PlatfromHelper.Instance.rateUs();

        CommonDataManager.Instance.hasRateApp = true;
        CoinManager.Instance.CoinCount += CommonDataManager.Instance.RateReward;
        CloseDialog();
    }
}
