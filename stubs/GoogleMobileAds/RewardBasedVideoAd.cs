// Stand-in for the Google Mobile Ads plugin's RewardBasedVideoAd: a request loads on the next frame; shown, the
// ad opens, starts, rewards and closes on the next frame (closed early by a test's setting: no reward).
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool loaded;

        /// <summary> Off: every request fills. A test sets it: requests answer that no ad was found. </summary>
        public static bool NoFill;
        /// <summary> Off: a shown video is watched to its end. A test sets it: the viewer closes it early, unrewarded. </summary>
        public static bool ClosedEarly;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            Debug.Log("GoogleMobileAds RewardBasedVideoAd LoadAd " + adUnitId);
            Player.Later(() =>
            {
                if (NoFill)
                {
                    if (OnAdFailedToLoad != null) OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }
                loaded = true;
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            Debug.Log("GoogleMobileAds RewardBasedVideoAd IsLoaded " + loaded);
            return loaded;
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds RewardBasedVideoAd Show");
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Player.Later(() =>
            {
                if (OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
                if (OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
                if (OnAdRewarded != null && !ClosedEarly) OnAdRewarded(this, new Reward());
                if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
            });
        }
    }
}
