using RenveVel;

/// <summary>
/// The player's coins, saved on every change; each change sends COIN_CHANGE so coin views count
/// up to the new total.
/// </summary>
public class CoinManager : Singleton<CoinManager>
{
    // Saved through LocalPlayPrefs; CommonDataManager has no member for it.
    private const string COIN_COUNT_KEY = "coin_count";
    private const int BOX_REWARD = 50;

    private int coinCount;

    public void init()
    {
        coinCount = LocalPlayPrefs.Instance.GetValue(COIN_COUNT_KEY, 0);
    }

    public int CoinCount
    {
        get { return coinCount; }
        set
        {
            coinCount = value;
            LocalPlayPrefs.Instance.Save(COIN_COUNT_KEY, coinCount);
            BSKCore.NotificationController.Instance.SendNotification(NotificationConst.COIN_CHANGE);
        }
    }

    public bool HasEnoughCoin(int count)
    {
        return coinCount >= count;
    }

    /// <summary> Coins in the free chest, before any doubling. </summary>
    public int BoxReward
    {
        get { return BOX_REWARD; }
    }

    public void ConfirmBoxReward(int reward)
    {
        CoinCount += reward;
    }

    /// <summary>
    /// Shows a rewarded video at this place, else an interstitial. The callback always gets a
    /// result, a failure when no ad can show, so a caller waiting on it goes on.
    /// </summary>
    public void PlayRewardItem(string location, OnRewardItemPlayed callback)
    {
        if (Singleton<RewardAdsManager>.Instance.IsCanShow())
        {
            Singleton<RewardAdsManager>.Instance.ShowAd(location, (result, name) => callback(result, name));
        }
        else if (Singleton<InterstitialAdsManager>.Instance.IsCanShow())
        {
            Singleton<InterstitialAdsManager>.Instance.ShowAd(location, (result, name) => callback(result, name));
        }
        else
        {
            callback(AdResult.AD_VIDEO_FAILED, location);
        }
    }
}
