// Stand-in for the Audience Network SDK's InterstitialAd: loads on the next frame; shown, it logs its
// impression and closes on the next frame.
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace AudienceNetwork
{
    public class InterstitialAd : IDisposable
    {
        public FBAdCallback InterstitialAdDidLoad;
        public FBAdErrorCallback InterstitialAdDidFailWithError;
        public FBAdCallback InterstitialAdWillLogImpression;
        public FBAdCallback InterstitialAdDidClick;
        public FBAdCallback InterstitialAdDidClose;

        private readonly string placementId;
        private bool loaded;
        private bool disposed;

        public InterstitialAd(string placementId)
        {
            this.placementId = placementId;
            Debug.Log("AudienceNetwork InterstitialAd " + placementId);
        }

        public void Register(GameObject gameObject)
        {
            Debug.Log("AudienceNetwork InterstitialAd Register " + gameObject.name);
        }

        public void LoadAd()
        {
            Debug.Log("AudienceNetwork InterstitialAd LoadAd " + placementId);
            // The load always succeeds on the next frame and never fails, unlike the SDK, which
            // fetches an ad over the network.
            Player.Later(() =>
            {
                if (disposed) return;
                loaded = true;
                if (InterstitialAdDidLoad != null) InterstitialAdDidLoad();
            });
        }

        public bool Show()
        {
            Debug.Log("AudienceNetwork InterstitialAd Show " + placementId);
            if (!loaded || disposed)
            {
                return false;
            }
            loaded = false;
            // The ad closes by itself on the next frame, whereas the SDK keeps it up until the
            // user closes it.
            Player.Later(() =>
            {
                if (disposed) return;
                if (InterstitialAdWillLogImpression != null) InterstitialAdWillLogImpression();
                if (InterstitialAdDidClose != null) InterstitialAdDidClose();
            });
            return true;
        }

        public void Dispose()
        {
            Debug.Log("AudienceNetwork InterstitialAd Dispose " + placementId);
            disposed = true;
        }
    }
}
