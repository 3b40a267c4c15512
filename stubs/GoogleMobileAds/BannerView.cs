// Stand-in for the Google Mobile Ads plugin's BannerView and AdSize: a requested banner loads on the next frame;
// shown, hidden and moved, it writes one log line each.
using System;
using UnityEngine;
using UnityEngine.Headless;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
    }

    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;

        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
            this.adUnitId = adUnitId;
            Debug.Log("GoogleMobileAds BannerView " + adUnitId + " " + adSize.Width + "x" + adSize.Height + " at (" + x + ", " + y + ")");
        }

        public void LoadAd(AdRequest request)
        {
            Debug.Log("GoogleMobileAds BannerView LoadAd " + adUnitId);
            // Always loads here, a frame later; the real SDK can fail to load.
            Player.Later(() =>
            {
                if (OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// SetPosition, Show and Hide only log here; the real banner moves, shows or hides on
        /// screen.
        /// </summary>
        public void SetPosition(int x, int y)
        {
            Debug.Log("GoogleMobileAds BannerView SetPosition (" + x + ", " + y + ")");
        }

        public void Show()
        {
            Debug.Log("GoogleMobileAds BannerView Show " + adUnitId);
        }

        public void Hide()
        {
            Debug.Log("GoogleMobileAds BannerView Hide " + adUnitId);
        }
    }
}
