/*
 * Coordinates native ads through three parts built in Awake. The dispatcher maps placement keys to
 * platform ids and queues which keys await each id. The cache center holds loaded ads, and the
 * loader requests ids. Preloading or fetching requests each listed platform's ids for the key.
 * Each loaded ad is matched back to a waiting key, ranked and saved, and the callback handed to
 * the cache can request more. Placements must be configured first, since without them the
 * dispatcher returns no ids.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace  {
	public class SSNativeAdsManager : MonoSingleton<SSNativeAdsManager> {

		SSAdsCacheCenter cacheCenter;
		SSPlacementDispatcher dispatcher;
		SSNativeAdsLoader loader;
		/// <summary>
		/// The loader indexes this list by (int)platform for log names, so its order must line up
		/// with the enum's values.
		/// </summary>
		public List<string> platformNameList = new List<string> {"Facebook", "Mobvista", "Weinis", "MoPub", "AdMob", "YeahMobi"};
		public SSNativeAdDidClickCallBack NativeAdDidClickCallBack;

		void Awake()
		{
			cacheCenter = new SSAdsCacheCenter ();
			dispatcher = new SSPlacementDispatcher ();
			loader = new SSNativeAdsLoader ();
			loader.loaderDidLoadCallBack += LoaderDidLoadAd;
		}

		public void ConfigurePlacementModels(List<SSPlacementModel> placementModels) {
			dispatcher.ConfigurePlacementModels (placementModels);
		}

		public void SetPriority(List<SSNativeAdsPlatform> priorityArray) {
			cacheCenter.SetPriority (priorityArray);
		}

		/// <summary>
		/// Sets the key's cache capacity, then requests every id the dispatcher lists for the key
		/// on each platform the cache reports.
		/// </summary>
		public void PreloadNativeAds(string placementKey, int capacity) {
			//广告点确定
			cacheCenter.SetPrimaryCache (capacity, placementKey);
			List<SSNativeAdsPlatform> platforms = cacheCenter.GetAllAvailablePlatforms ();
			StartLoaderAtPlacementAndEnqueueKey (placementKey, platforms);
		}

		public SSReformedNativeAd FetchPreloadAdAtPlacement(string placementKey) {
			//拉取广告
			List<SSReformedNativeAd> nativeAds = cacheCenter.GetNativeAdsFromCache(1, placementKey, delegate(List<SSNativeAdsPlatform> platforms) {
				StartLoaderAtPlacementAndEnqueueKey(placementKey, platforms);
			});
			if (nativeAds != null && nativeAds.Count > 0) {
				return nativeAds [0];
			}
			return null;
		}

		public void RegisterNativeAd(SSReformedNativeAd reformedAd, GameObject go, Button[] clickableButtons) {
			// Only Facebook ads are registered for clicks; others are ignored.
			if (reformedAd.platform == SSNativeAdsPlatform.Facebook) {
				MonoSingleton<SSFacebookNativeAdsManager>.Instance.RegisterFBAd (reformedAd, go, clickableButtons);
			}
		}

		private void StartLoaderAtPlacementAndEnqueueKey(string placementKey, List<SSNativeAdsPlatform> platforms){
			if (platforms != null && platforms.Count > 0) {
				foreach (SSNativeAdsPlatform platform in platforms) {
					// This call also registers the key as waiting on each returned id, which is
					// how a later arrival finds its key.
					List<string> placementIdsArray = dispatcher.GetPlacementIdsAndEnqueueKey(placementKey, platform);
					if (placementIdsArray != null) {
						for (int i = 0; i < placementIdsArray.Count; i++) {
							var placementId = placementIdsArray[i];
							loader.LoadNativeAds(placementId, platform);
						}
					}
				}
			}
		}

		private void LoaderDidLoadAd(SSReformedNativeAd reformedAd) {
			//确定拉取广告所属的 PlacementKey
			string placementKey = dispatcher.DequeuePlacementKeyById(reformedAd.placementId, reformedAd.platform);
			// An ad whose id has no waiting key and no earlier key on record is dropped.
			if (placementKey != null) {
				reformedAd.placementKey = placementKey;
				//获取广告拉取时对应 PlacementKey 的优先级
				reformedAd.placementInsidePriority = dispatcher.GetPlacementInsidePriorityWithReformedAd (reformedAd);
				//保存广告至缓存
				cacheCenter.SaveNativeAdToCache (reformedAd, delegate(List<SSNativeAdsPlatform> platforms) {
					if (platforms != null && platforms.Count > 0) {
						StartLoaderAtPlacementAndEnqueueKey(placementKey, platforms);
					}
					else {
						// With no platforms from the cache, the same id is requested again on a
						// platform that still has a key queued for it. Count means none, so
						// nothing loads.
						string placementId = reformedAd.placementId;
						SSNativeAdsPlatform platform = dispatcher.GetPlatformWithPlacementIdStillInQueue(placementId);
						if (platform < SSNativeAdsPlatform.Count) {
							loader.LoadNativeAds (placementId, platform);
						}
					}
				});
			}
		}
	}
}
