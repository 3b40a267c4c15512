// Stand-in for the Audience Network SDK's RewardedVideoAd: loads on the next frame; shown, it logs its
// impression, completes and closes on the next frame (closed early by a test's setting: no completion).
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace AudienceNetwork
{
    public class RewardedVideoAd : IDisposable
    {
        public FBAdCallback RewardedVideoAdDidLoad;
        public FBAdErrorCallback RewardedVideoAdDidFailWithError;
        public FBAdCallback RewardedVideoAdDidFail;
        public FBAdCallback RewardedVideoAdWillLogImpression;
        public FBAdCallback RewardedVideoAdDidClose;
        public FBAdCallback RewardedVideoAdComplete;

        private readonly string placementId;
        private bool loaded;
        private bool disposed;

        /// <summary> Off: every request fills. A test sets it: requests answer that no ad was found. </summary>
        public static bool NoFill;
        /// <summary> Off: a shown video is watched to its end. A test sets it: the viewer closes it early, uncompleted. </summary>
        public static bool ClosedEarly;

        public RewardedVideoAd(string placementId)
        {
            this.placementId = placementId;
            Debug.Log("AudienceNetwork RewardedVideoAd " + placementId);
        }

        public void Register(GameObject gameObject)
        {
            Debug.Log("AudienceNetwork RewardedVideoAd Register " + gameObject.name);
        }

        public void LoadAd()
        {
            Debug.Log("AudienceNetwork RewardedVideoAd LoadAd " + placementId);
            Player.Later(() =>
            {
                if (disposed) return;
                if (NoFill)
                {
                    if (RewardedVideoAdDidFailWithError != null) RewardedVideoAdDidFailWithError("No fill");
                    return;
                }
                loaded = true;
                if (RewardedVideoAdDidLoad != null) RewardedVideoAdDidLoad();
            });
        }

        public bool Show()
        {
            Debug.Log("AudienceNetwork RewardedVideoAd Show " + placementId);
            if (!loaded || disposed)
            {
                return false;
            }
            loaded = false;
            Player.Later(() =>
            {
                if (disposed) return;
                if (RewardedVideoAdWillLogImpression != null) RewardedVideoAdWillLogImpression();
                if (RewardedVideoAdComplete != null && !ClosedEarly) RewardedVideoAdComplete();
                if (RewardedVideoAdDidClose != null) RewardedVideoAdDidClose();
            });
            return true;
        }

        public void Dispose()
        {
            Debug.Log("AudienceNetwork RewardedVideoAd Dispose " + placementId);
            disposed = true;
        }
    }
}
