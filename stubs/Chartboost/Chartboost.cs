// Stand-in for the Chartboost SDK's Chartboost: a cached ad is ready on the next frame; a rewarded video shows,
// completes and closes; an interstitial shows and closes. Events arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;

namespace ChartboostSDK
{
    public class Chartboost : MonoBehaviour
    {
        public static event Action<bool> didInitialize;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
        public static event Action<CBLocation> didDismissRewardedVideo;
        public static event Action<CBLocation> didCloseRewardedVideo;
        public static event Action<CBLocation> didClickRewardedVideo;
        public static event Action<CBLocation> didCacheRewardedVideo;
        public static event Action<CBLocation, int> didCompleteRewardedVideo;
        public static event Action<CBLocation> didDisplayRewardedVideo;
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;
        public static event Action<CBLocation> didCacheInterstitial;
        public static event Func<CBLocation, bool> shouldDisplayInterstitial;
        public static event Action<CBLocation> didDisplayInterstitial;

        /// <summary> Off: every rewarded video request fills. A test sets it: they answer that no ad was found. </summary>
        public static bool NoFill;

        private static Chartboost _instance;
        private static bool initialized;
        private static bool initializing;
        private static readonly HashSet<CBLocation> cachedRewardedVideos = new HashSet<CBLocation>();
        private static readonly HashSet<CBLocation> cachedInterstitials = new HashSet<CBLocation>();

        // The SDK's own object, made on first use and kept through scene loads.
        public static Chartboost instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject("Chartboost");
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<Chartboost>();
                }
                return _instance;
            }
        }

        internal static void StartInit()
        {
            if (initialized || initializing)
            {
                return;
            }
            initializing = true;
            // Initialization here always succeeds on the next frame, whereas the SDK can report
            // didInitialize(false).
            Player.Later(() =>
            {
                initializing = false;
                initialized = true;
                Debug.Log("Chartboost didInitialize true");
                if (didInitialize != null) didInitialize(true);
            });
        }

        public static bool isInitialized()
        {
            Debug.Log("Chartboost isInitialized " + initialized);
            return initialized;
        }

        public static void cacheRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost cacheRewardedVideo " + location);
            Player.Later(() =>
            {
                if (NoFill)
                {
                    if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
                    return;
                }
                cachedRewardedVideos.Add(location);
                if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
            });
        }

        public static bool hasRewardedVideo(CBLocation location)
        {
            bool has = cachedRewardedVideos.Contains(location);
            Debug.Log("Chartboost hasRewardedVideo " + location + " " + has);
            return has;
        }

        public static void showRewardedVideo(CBLocation location)
        {
            Debug.Log("Chartboost showRewardedVideo " + location);
            if (!cachedRewardedVideos.Remove(location))
            {
                return;
            }
            // The video ends by itself, with display, complete and close all on the next frame,
            // and didDismiss and didClick are never raised, unlike the SDK, which raises them on
            // user actions.
            Player.Later(() =>
            {
                if (didDisplayRewardedVideo != null) didDisplayRewardedVideo(location);
                // The reward here is always 1, not the amount the SDK reports for the location.
                if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, 1);
                if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
            });
        }

        public static void cacheInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost cacheInterstitial " + location);
            // Interstitials here always cache, because NoFill affects only rewarded videos, and
            // didFailToLoadInterstitial is never raised, unlike the SDK.
            Player.Later(() =>
            {
                cachedInterstitials.Add(location);
                if (didCacheInterstitial != null) didCacheInterstitial(location);
            });
        }

        public static bool hasInterstitial(CBLocation location)
        {
            bool has = cachedInterstitials.Contains(location);
            Debug.Log("Chartboost hasInterstitial " + location + " " + has);
            return has;
        }

        public static void showInterstitial(CBLocation location)
        {
            Debug.Log("Chartboost showInterstitial " + location);
            if (!cachedInterstitials.Contains(location))
            {
                return;
            }
            Player.Later(() =>
            {
                // The game may refuse the display; the ad then stays cached.
                if (shouldDisplayInterstitial != null && !shouldDisplayInterstitial(location))
                {
                    return;
                }
                cachedInterstitials.Remove(location);
                if (didDisplayInterstitial != null) didDisplayInterstitial(location);
                if (didCloseInterstitial != null) didCloseInterstitial(location);
            });
        }
    }
}
