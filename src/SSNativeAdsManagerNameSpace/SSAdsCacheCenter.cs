/*
 * Keeps a per-placement cache of native ads from several ad platforms and decides which platforms
 * should still be asked for more ads. Platform rank lives in priorityIndicator, where a lower
 * value means a higher rank and a value equal to the platform count means the platform is
 * disabled. Each placement has a primary list, capped by its capacity, and an unbounded secondary
 * list for overflow. SaveNativeAdToCache admits ads, GetNativeAdsFromCache hands them out and
 * refills the primary list from the secondary one, and ClearCachedAds drops one platform's ads.
 * Both save and fetch end by passing GetDemandLoadingPlatforms' answer to the caller's block.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace SSNativeAdsManagerNameSpace
{
    public sealed class SSAdsCacheCenter
    {
        /// <summary>
        /// priority indicator: quick access to priority of certain platform
        /// e.g. AdMob priority has value 1, Fb priority has value 2
        /// then priorityIndicator[SSNativeAdsPlatform.AdMob] is 1
        /// which means you can got the priority of AdMob in one hop
        /// </summary>
        List<int> priorityIndicator = new List<int> ();

        /// <summary>
        /// cache capacity dictionary: quick access to cache capacity of certain placement
        /// e.g. placement key - home has cache capacity value 4;
        /// then cacheCapacityDic["home"] is 4, 
        /// which means you can got cache capacity of "home" in one hop;
        /// </summary>
        Dictionary<string, int> primaryCacheCapacityDic = new Dictionary<string, int>();

        /// <summary>
        /// cache dictionary: quick access to cached ads of certain placement
        /// e.g. placement key - home has cached ads with five elements and 
        /// it should be like AdMob - AdMob - AdMob - Facebook - AdMob
        /// then cacheAdsSetDic["home"] will be a list of ads
        /// </summary>
        Dictionary<string, List<SSReformedNativeAd>> primaryCachedAdsDic = new Dictionary<string, List<SSReformedNativeAd>>();
        /// <summary>
        /// Overflow store per placement: ads that lost a primary slot or could not enter a full
        /// primary list wait here, kept sorted, until a fetch frees primary slots.
        /// </summary>
        Dictionary<string, List<SSReformedNativeAd>> secondaryCachedAdsDic = new Dictionary<string, List<SSReformedNativeAd>>();

        /// <summary>
        /// Every platform starts with priority value equal to the platform count, which
        /// GetAllAvailablePlatforms reads as disabled until SetPriority assigns it a real rank.
        /// </summary>
        public SSAdsCacheCenter() : base()
        {
            int total = (int)SSNativeAdsPlatform.Count;
            for (int i = 0; i < total; i++) {
                priorityIndicator.Add (total);
            }
        }

        #region load config part
        /// <summary>
        /// Sets the priority.
        /// The index of array indicates priority of certain platform which is value of enum SSNativeAdsPlatform
        /// e.g. {SSNativeAdsPlatform.AdMob; SSNativeAdsPlatform.Facebook; ...} -> should be {0,1,...}
        /// </summary>
        public void SetPriority(List<SSNativeAdsPlatform> priorityArray){
            // A list longer than the number of platforms is ignored as a whole, and nothing is
            // changed.
            if (priorityArray.Count > (int)SSNativeAdsPlatform.Count) {
                return;
            }

            // Platforms left out of the list keep whatever value they had before, so a platform
            // enabled by an earlier call is not disabled by a later, shorter one; if a platform
            // appears twice, its later position wins.
            for (int i = 0; i < priorityArray.Count; i++) {
                int index = (int)priorityArray [i];
                priorityIndicator [index] = i;
            }
        }

        /// <summary>
        /// Sets the primary cache capacity of certain placement
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        /// <param name="placementKey">Placement key.</param>
        public void SetPrimaryCache(int capacity, string placementKey) {
            // Overwrites any previous capacity; placements never set fall back to a capacity of 1
            // in getPrimaryCacheCapacity.
            primaryCacheCapacityDic[placementKey] = capacity;
        }
        #endregion

        /// <summary>
        /// Get all enabled platforms according to priorityIndicator
        /// </summary>
        public List<SSNativeAdsPlatform> GetAllAvailablePlatforms() {
            List<SSNativeAdsPlatform> platforms = new List<SSNativeAdsPlatform> ();
            int total = (int)SSNativeAdsPlatform.Count;
            for (int i = 0; i < total; i++) {
                SSNativeAdsPlatform platform = (SSNativeAdsPlatform)i;
                // Only ranks below the platform count mark a platform as enabled; the result is in
                // enum order, not priority order.
                if (priorityIndicator [i] < total) {
                    platforms.Add (platform);
                }
            }
            return platforms;
        }

        /// <summary>
        /// Returns the platforms worth loading for a placement: null or empty input means all
        /// enabled platforms; disabled ones are skipped; while the primary list has free room every
        /// remaining platform qualifies; once it is full, only platforms ranked strictly higher
        /// than the last, lowest-ranked cached ad qualify. Example: capacity 2 is full with
        /// [AdMob(0), Facebook(1)], so AdMob qualifies and Facebook does not.
        /// </summary>
        public List<SSNativeAdsPlatform> GetDemandLoadingPlatforms(string placementKey, List<SSNativeAdsPlatform> platforms) {
            if (platforms == null || platforms.Count == 0) {
                platforms = GetAllAvailablePlatforms ();
            }

            List<SSReformedNativeAd> cachedAds = GetPrimaryCachedAds (placementKey);

            List<SSNativeAdsPlatform> resultArray = new List<SSNativeAdsPlatform> ();
            for (int i = 0; i < platforms.Count; i++) {
                SSNativeAdsPlatform platform = platforms [i];
                bool isPlatformEnabled = GetAllAvailablePlatforms ().Contains(platform);
                if (isPlatformEnabled == false) {
                    continue;
                }
                
                int cachedCount = GetPrimaryCachedAdsCount (placementKey);
                int cacheCapacity = getPrimaryCacheCapacity(placementKey);
                if (cachedCount < cacheCapacity) {
                    resultArray.Add (platform);
                    continue;
                }

                int platformPriority = priorityIndicator [(int)platform];
                // The primary list is kept sorted best-first, so its last element is the weakest
                // ad that a new one would have to beat.
                SSReformedNativeAd lastPriorityNativeAd = cachedAds [cachedAds.Count - 1];
                int lastPriority = priorityIndicator [(int)lastPriorityNativeAd.platform];
                if (platformPriority < lastPriority) {
                    resultArray.Add (platform);
                }
            }


            return resultArray;
        }

        /// <summary>
        /// Places a new ad in the primary list if there is room; otherwise it is compared with the
        /// weakest primary ad, first by platform rank and then, on a tie, by
        /// placementInsidePriority. The winner stays primary and the loser goes to the secondary
        /// list. Example: capacity 2, cache [AdMob(0), Facebook(1)], a new AdMob ad wins, so
        /// Facebook moves to secondary and the primary list becomes [AdMob, AdMob].
        /// </summary>
        public void SaveNativeAdToCache(SSReformedNativeAd nativeAd, DemandLoadingPlatformsBlock resultBlock) {
            string placementKey = nativeAd.placementKey;
            SSNativeAdsPlatform platform = nativeAd.platform;

            // Both getters return copies, so the edits below only take effect once they are
            // written back to the dictionaries.
            List<SSReformedNativeAd> cachedAds = GetPrimaryCachedAds (placementKey);
            List<SSReformedNativeAd> secondaryCachedAds = GetSecondaryCachedAds (placementKey);

            int cachedCount = GetPrimaryCachedAdsCount (placementKey);
            int cacheCapacity = getPrimaryCacheCapacity(placementKey);
            if (cachedCount < cacheCapacity) {
                cachedAds.Add (nativeAd);
            } else {
                int platformPriority = priorityIndicator [(int)platform];
                SSReformedNativeAd lastPriorityNativeAd = cachedAds [cachedAds.Count - 1];
                int lastPriority = priorityIndicator [(int)lastPriorityNativeAd.platform];
                bool newAdWins = false;
                if (platformPriority < lastPriority) {
                    newAdWins = true;
                } else if (platformPriority == lastPriority) {
                    // A tie on inside priority leaves newAdWins false, so an equal ad never
                    // displaces one already cached.
                    int newAdInsidePriority = nativeAd.placementInsidePriority;
                    int lastInsidePriority = lastPriorityNativeAd.placementInsidePriority;
                    newAdWins = newAdInsidePriority < lastInsidePriority;
                }

                if (newAdWins) {
                    secondaryCachedAds.Add (lastPriorityNativeAd);
                    cachedAds.Remove (lastPriorityNativeAd);
                    cachedAds.Add (nativeAd);
                } else {
                    secondaryCachedAds.Add (nativeAd);
                }
            }

            // Re-sorting by platform rank and then by inside priority restores the invariant that
            // the last primary element is the weakest; OrderBy is stable, so equal ads keep their
            // insertion order.
            cachedAds = cachedAds.OrderBy (a => priorityIndicator[(int)a.platform]).ThenBy(a => a.placementInsidePriority).ToList<SSReformedNativeAd> ();
            secondaryCachedAds = secondaryCachedAds.OrderBy (a => priorityIndicator[(int)a.platform]).ThenBy(a => a.placementInsidePriority).ToList<SSReformedNativeAd> ();

            // Writes the working copies back, since the lists fetched above were detached copies.
            primaryCachedAdsDic [placementKey] = cachedAds;
            secondaryCachedAdsDic [placementKey] = secondaryCachedAds;

            Log ("Save one native ad to cache with placementKey: " + nativeAd.placementKey + " with placementId: " + nativeAd.placementId);
            // Only the new ad's own platform is checked, so the block learns whether that platform
            // is still worth loading.
            resultBlock (GetDemandLoadingPlatforms (placementKey, new List<SSNativeAdsPlatform> { platform }));
        }

        /// <summary>
        /// Removes up to fetchCount ads from the front (best end) of the primary list and returns
        /// them, then tops the primary list up to capacity from the front of the secondary list.
        /// Example: capacity 4, primary holds 4 and secondary holds 2, fetchCount 3 returns 3 ads,
        /// leaving 1 primary; 3 slots are free but only 2 secondary ads exist, so the primary list
        /// ends with 3.
        /// </summary>
        public List<SSReformedNativeAd> GetNativeAdsFromCache(int fetchCount, string placementKey, DemandLoadingPlatformsBlock resultBlock) {
            List<SSReformedNativeAd> cachedAds = GetPrimaryCachedAds (placementKey);
            List<SSReformedNativeAd> secondaryCachedAds = GetSecondaryCachedAds (placementKey);

            // Asking for more than is cached returns only what is there; zero or an empty cache
            // returns an empty list.
            int fetchingCount = Math.Min (fetchCount, cachedAds.Count);
            List<SSReformedNativeAd> allFetchedAds = cachedAds.GetRange (0, fetchingCount);
            cachedAds.RemoveRange (0, fetchingCount);

            int cacheCapacity = getPrimaryCacheCapacity(placementKey);
		
            int leftSlots = Math.Max(Math.Max (cacheCapacity - cachedAds.Count, 0), 0);
            if (leftSlots > 0) {
                // Limits the refill to the secondary ads that actually exist, so GetRange stays in
                // bounds.
                leftSlots = Math.Min (leftSlots, secondaryCachedAds.Count);
                List<SSReformedNativeAd> allFetchSecondaryAds = secondaryCachedAds.GetRange (0, leftSlots);
                cachedAds.AddRange (allFetchSecondaryAds);
                secondaryCachedAds.RemoveRange (0, leftSlots);
            }

            primaryCachedAdsDic [placementKey] = cachedAds;
            secondaryCachedAdsDic [placementKey] = secondaryCachedAds;

            // Passes null so every enabled platform is reconsidered, since a fetch may have freed
            // room.
            resultBlock (GetDemandLoadingPlatforms (placementKey, null));

            return allFetchedAds;
        }

        /// <summary>
        /// Rebuilds both dictionaries with the given platform's ads removed from every placement;
        /// placement keys stay even when their lists become empty.
        /// </summary>
        public void ClearCachedAds(SSNativeAdsPlatform platform) {
            Dictionary<string, List<SSReformedNativeAd>> primaryShrinkedDic = new Dictionary<string, List<SSReformedNativeAd>> ();
            foreach (var element in primaryCachedAdsDic)
            {
                string key = element.Key;
                List<SSReformedNativeAd> currentPrimaryAds = primaryCachedAdsDic[key];
                // Removal is done on a copy so the list being enumerated is not changed during the
                // foreach.
                List<SSReformedNativeAd> shrinkedPrimaryCache = new List<SSReformedNativeAd> (currentPrimaryAds);
                foreach (SSReformedNativeAd ad in currentPrimaryAds) {
                    if (platform == ad.platform) {
                        shrinkedPrimaryCache.Remove (ad);
                    }
                }
                primaryShrinkedDic [key] = new List<SSReformedNativeAd> (shrinkedPrimaryCache);
            }
            primaryCachedAdsDic = new Dictionary<string, List<SSReformedNativeAd>> (primaryShrinkedDic);

            Dictionary<string, List<SSReformedNativeAd>> secondaryShrinkedDic = new Dictionary<string, List<SSReformedNativeAd>> ();
            foreach (var element in secondaryCachedAdsDic)
            {
                string key = element.Key;
                List<SSReformedNativeAd> currentSecondaryAds = secondaryCachedAdsDic[key];
                List<SSReformedNativeAd> shrinkedSecondaryCache = new List<SSReformedNativeAd> (currentSecondaryAds);
                foreach (SSReformedNativeAd ad in currentSecondaryAds) {
                    if (platform == ad.platform) {
                        shrinkedSecondaryCache.Remove (ad);
                    }
                }
                secondaryShrinkedDic [key] = shrinkedSecondaryCache;
            }
            secondaryCachedAdsDic = new Dictionary<string, List<SSReformedNativeAd>> (secondaryShrinkedDic);
        }

        #region private func
        private int GetPrimaryCachedAdsCount(string placementKey) {
            List<SSReformedNativeAd> cachedAds = GetPrimaryCachedAds (placementKey);
            return cachedAds.Count;
        }

        /// <summary>
        /// A placement with no configured capacity is treated as holding one ad.
        /// </summary>
        private int getPrimaryCacheCapacity(string placementKey) {
            int cacheCapacity = 1;
            if (primaryCacheCapacityDic.ContainsKey (placementKey)) {
                cacheCapacity = primaryCacheCapacityDic [placementKey];
            }
            return cacheCapacity;
        }

        /// <summary>
        /// Returns a new list, so callers can modify it without touching the stored cache.
        /// </summary>
        private List<SSReformedNativeAd> GetPrimaryCachedAds(string placementKey) {
            List<SSReformedNativeAd> cachedAds = new List<SSReformedNativeAd> ();
            if (primaryCachedAdsDic.ContainsKey (placementKey)) {
                cachedAds.AddRange (primaryCachedAdsDic [placementKey]);
            }
            return cachedAds;
        }

        private List<SSReformedNativeAd> GetSecondaryCachedAds(string placementKey) {
            List<SSReformedNativeAd> cachedAds = new List<SSReformedNativeAd> ();
            if (secondaryCachedAdsDic.ContainsKey (placementKey)) {
                cachedAds.AddRange (secondaryCachedAdsDic [placementKey]);
            }
            return cachedAds;
        }
        #endregion

        void Log(string message) {
            Debug.Log ("【SSAdsCacheCenter】 " + message);
        }
    }
}
