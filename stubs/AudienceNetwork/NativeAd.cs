// Stand-in for the Audience Network SDK's NativeAd: loads on the next frame with empty texts; its images load
// as blank sprites. Registered on a view after loading, it logs its impression on the next frame.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Headless;
using UnityEngine.UI;

namespace AudienceNetwork
{
    public class NativeAd : IDisposable
    {
        public FBAdCallback NativeAdDidLoad;
        public FBAdErrorCallback NativeAdDidFailWithError;
        public FBAdCallback NativeAdWillLogImpression;
        public FBAdCallback NativeAdDidClick;

        public string Title = string.Empty;
        public string Subtitle = string.Empty;
        public string SocialContext = string.Empty;
        public string CallToAction = string.Empty;
        public string IconImageURL = string.Empty;
        public string CoverImageURL = string.Empty;
        public string AdChoicesImageURL = string.Empty;
        public string AdChoicesText = string.Empty;
        public string AdChoicesLinkURL = string.Empty;
        public Sprite IconImage;
        public Sprite CoverImage;
        public Sprite AdChoicesImage;

        private readonly string placementId;
        private bool loaded;
        private bool disposed;

        public string PlacementId
        {
            get { return placementId; }
        }

        public NativeAd(string placementId)
        {
            this.placementId = placementId;
            Debug.Log("AudienceNetwork NativeAd " + placementId);
        }

        public void LoadAd()
        {
            Debug.Log("AudienceNetwork NativeAd LoadAd " + placementId);
            Player.Later(() =>
            {
                if (disposed) return;
                // The load succeeds with Title and the other texts left empty, while the SDK fills
                // them from the ad it fetched.
                loaded = true;
                if (NativeAdDidLoad != null) NativeAdDidLoad();
            });
        }

        // Puts a NativeAdHandler on the view, as the SDK does to track it.
        public void RegisterGameObjectForImpression(GameObject gameObject, Button[] clickableButtons)
        {
            Debug.Log("AudienceNetwork NativeAd RegisterGameObjectForImpression " + gameObject.name);
            gameObject.AddComponent<NativeAdHandler>();
            if (!loaded)
            {
                return;
            }
            Player.Later(() =>
            {
                if (disposed) return;
                if (NativeAdWillLogImpression != null) NativeAdWillLogImpression();
            });
        }

        public IEnumerator LoadIconImage(string url)
        {
            Debug.Log("AudienceNetwork NativeAd LoadIconImage " + placementId);
            // The url is ignored here and in the other two image loaders, and a sprite comes from
            // Resources at once, unlike the SDK, which downloads the image.
            IconImage = Resources.Load<Sprite>("AudienceNetwork/IconImage");
            yield return null;
        }

        public IEnumerator LoadCoverImage(string url)
        {
            Debug.Log("AudienceNetwork NativeAd LoadCoverImage " + placementId);
            CoverImage = Resources.Load<Sprite>("AudienceNetwork/CoverImage");
            yield return null;
        }

        public IEnumerator LoadAdChoicesImage(string url)
        {
            Debug.Log("AudienceNetwork NativeAd LoadAdChoicesImage " + placementId);
            AdChoicesImage = Resources.Load<Sprite>("AudienceNetwork/AdChoicesImage");
            yield return null;
        }

        public void Dispose()
        {
            Debug.Log("AudienceNetwork NativeAd Dispose " + placementId);
            disposed = true;
        }
    }
}
