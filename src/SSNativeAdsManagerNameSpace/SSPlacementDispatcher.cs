/*
 * Holds the placement configuration and the bookkeeping that ties loaded ads back to placement
 * keys. Per platform, configuration maps each key to an ordered id list, and each id to the merged
 * image option of every key using it. When ids are requested for a key, the key is registered as
 * waiting on each id. When an ad for an id arrives, the waiting key that lists the id earliest is
 * removed and returned. The last key returned is remembered for when none are waiting.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace {
	public sealed class SSPlacementDispatcher
	{
		/// <summary>
		/// Platform -&gt; placement key -&gt; ids in priority order, index 0 first.
		/// ConfigurePlacementModels replaces this map wholesale.
		/// </summary>
		Dictionary<SSNativeAdsPlatform, Dictionary<string, List<string>>> platformPlacementInfoTable = new Dictionary<SSNativeAdsPlatform, Dictionary<string, List<string>>>();
		/// <summary>
		/// Platform -&gt; placement id -&gt; image options merged across keys.
		/// </summary>
		Dictionary<SSNativeAdsPlatform, Dictionary<string, SSNativeAdsLoadImageOption>> platformImageOptionTable = new Dictionary<SSNativeAdsPlatform, Dictionary<string, SSNativeAdsLoadImageOption>>();
		/// <summary>
		/// Platform -&gt; placement id -&gt; keys waiting on a load of that id. Reconfiguring
		/// doesn't reset it; only ClearCurrentQueueWithPlatform empties a platform.
		/// </summary>
		Dictionary<SSNativeAdsPlatform, Dictionary<string, List<string>>> platformPlacementRegistrationTable = new Dictionary<SSNativeAdsPlatform, Dictionary<string, List<string>>>();

		public SSPlacementDispatcher ()
		{

		}

		// 配置 Placement
		public void ConfigurePlacementModels (List<SSPlacementModel> placementModels)
		{
			// 清空 platformPlacementInfoTable
			platformPlacementInfoTable = new Dictionary<SSNativeAdsPlatform, Dictionary<string, List<string>>> ();
			// 清空 platformImageOptionTable
			platformImageOptionTable = new Dictionary<SSNativeAdsPlatform, Dictionary<string, SSNativeAdsLoadImageOption>> ();

			foreach (SSPlacementModel model in placementModels) {
				//填充 platformPlacementInfoTable
				SSNativeAdsPlatform platform = model.platform;
				Dictionary<string, List<string>> placementTable = platformPlacementInfoTable.SafeGetValue (platform);
				if (placementTable == null) {
					placementTable = new Dictionary<string, List<string>> ();
					platformPlacementInfoTable.Add (platform, placementTable);
				}
				// Dictionary.Add throws if two models share a key on one platform. The model's
				// list is stored by reference.
				placementTable.Add (model.placementKey, model.placementIdsArray);

				//填充 platformImageOptionTable
				Dictionary<string, SSNativeAdsLoadImageOption> placeId2Option = platformImageOptionTable.SafeGetValue (platform);
				if (placeId2Option == null) {
					placeId2Option = new Dictionary<string, SSNativeAdsLoadImageOption> ();
					platformImageOptionTable.Add (platform, placeId2Option);
				}
				foreach (string placementId in model.placementIdsArray) {
					//图片下载选项
					SSNativeAdsLoadImageOption imageOption = model.imageOption;
					if (placeId2Option.ContainsKey (placementId)) {
						//如果已经存在对应的选项，则对类型进行合并
						SSNativeAdsLoadImageOption existOption = placeId2Option [placementId];
						// Flags are combined with bitwise OR. For example, options 1 and 2 for the
						// same id merge to 3.
						imageOption = existOption | imageOption;
					}
					placeId2Option [placementId] = imageOption;
				}
			}
		}

		public SSNativeAdsPlatform GetPlatformWithPlacementIdStillInQueue(string placementId) {
			// Count is returned when no platform has a key waiting on this id. Otherwise the first
			// match in dictionary enumeration order wins.
			SSNativeAdsPlatform platform = SSNativeAdsPlatform.Count;
			//遍历所有的平台把队列里面还有排队的渠道找出啦
			foreach (SSNativeAdsPlatform key in platformPlacementRegistrationTable.Keys) {
				Dictionary<string, List<string>> placeId2WhichKeys = platformPlacementRegistrationTable.SafeGetValue(key);
				if (placeId2WhichKeys == null) {
					continue;
				}
				List<string> whichKeys = placeId2WhichKeys.SafeGetValue(placementId);
				if (whichKeys == null) {
					continue;
				}
				if (whichKeys.Count > 0) {
					platform = key;
					break;
				}
			}
			return platform;
		}

		public int GetPlacementInsidePriorityWithReformedAd(SSReformedNativeAd reformedAd) {
			Dictionary<string, List<string>> table = platformPlacementInfoTable.SafeGetValue (reformedAd.platform);
			if (table != null && table.ContainsKey (reformedAd.placementKey)) {
				List<string> placementIds = table [reformedAd.placementKey];
				if (placementIds.Contains (reformedAd.placementId)) {
					// Index of the id in its key's list. For example, ids [a, b, c] and ad id c
					// give 2.
					return placementIds.IndexOf (reformedAd.placementId);
				}
			}
			// int.MaxValue when the platform, key or id isn't configured.
			return int.MaxValue;
		}

		// 根据 placementKey 在某平台上拉取的 PlacementIds， 并将 PlacementKey 丢入出队队列
		public List<string> GetPlacementIdsAndEnqueueKey (string placementKey, SSNativeAdsPlatform platform) {
			Dictionary<string, List<string>> table = platformPlacementInfoTable.SafeGetValue (platform);
			// A null key or unconfigured platform gives null. A key with an empty list returns it
			// and registers nothing.
			if (placementKey != null && table != null) {
				List<string> placementIds = table.SafeGetValue (placementKey);
				if (placementIds != null && placementIds.Count > 0) {
					Dictionary<string, List<string>> placeId2WhichKeys = platformPlacementRegistrationTable.SafeGetValue (platform);
					if (placeId2WhichKeys == null) {
						placeId2WhichKeys = new Dictionary<string, List<string>> ();
						platformPlacementRegistrationTable.Add (platform, placeId2WhichKeys);
					}
					foreach (string placementId in placementIds) {
						List<string> whichKeys = placeId2WhichKeys.SafeGetValue (placementId);
						if (whichKeys == null) {
							whichKeys = new List<string> ();
							placeId2WhichKeys.Add (placementId, whichKeys);
						}
						// A key is listed once per id, so repeated requests for the same key don't
						// let it claim several arrivals.
						if (!whichKeys.Contains(placementKey)) {
							whichKeys.Add (placementKey);
						}
					}
				}
				return placementIds;
			}
			return null;
		}

		//根据某渠道拉取某 placementId 数据的情况来判断某渠道队列中最早入队的 placementKey
		Dictionary<string, string> historyPlacementKey = new Dictionary<string, string>();
		public string DequeuePlacementKeyById (string placementId, SSNativeAdsPlatform platform) {

			Dictionary<string, List<string>> platformPlacementInfo = platformPlacementInfoTable.SafeGetValue(platform);
			Dictionary<string, List<string>> placeId2WhichKeys = platformPlacementRegistrationTable.SafeGetValue (platform);

			if (placeId2WhichKeys != null && placementId != null) {
				List<string> whichKeys = placeId2WhichKeys.SafeGetValue (placementId);

				if (whichKeys != null) {
					string placementKey = null;
					if (whichKeys.Count > 0) {
						// A key that doesn't list this id, or is no longer configured, sorts as
						// index 0.
						whichKeys.Sort(delegate (string placementKey1, string placementKey2) {
							List<string> placementIds1 = platformPlacementInfo == null ? null : platformPlacementInfo.SafeGetValue(placementKey1);
							int index1 = 0;
							if (placementIds1 != null && placementIds1.Contains (placementId)) {
								index1 = placementIds1.IndexOf (placementId);
							}
							List<string> placementIds2 = platformPlacementInfo == null ? null : platformPlacementInfo.SafeGetValue(placementKey2);
							int index2 = 0;
							if (placementIds2 != null && placementIds2.Contains (placementId)) {
								index2 = placementIds2.IndexOf (placementId);
							}
							// Ascending by the id's index. For id b, key K1 with [a, b] (index 1)
							// and K2 with [b] (index 0) sort as K2, K1, so K2 is dequeued. Ties
							// may land in any order, because List.Sort is unstable.
							return index1.CompareTo (index2);
						});
						placementKey = whichKeys [0];
						//移除
						whichKeys.RemoveAt (0);

						//记录当前 placementKey，当 placementKey 已经在队列中选出，但是优先级更低，即不会被渠道请求，只有等待渠道刷新，重新补充 placementId 时，会目睹到下一个位置最高优先级的 placementKey
						historyPlacementKey [platform + "-" + placementId] = placementKey;
					}else{
						//此时 placementKey 即为上一次填充对应 placementId 的 placementKey
						placementKey = historyPlacementKey.SafeGetValue (platform + "-" + placementId);
					}
					// When the queue is empty, the last key dequeued for this id on this platform
					// is reused, or null when none was.
					return placementKey;
				}
			}

			// Null when the platform has no registrations, the id is null, or the id was never
			// requested.
			return null;
		}

		//此 platform 广告渠道请求队列清空，当广告渠道被关闭或频率较低、禁用时，根据具体情况判断
		public void ClearCurrentQueueWithPlatform(SSNativeAdsPlatform platform) {
			//清除之前的 placement 登记
			platformPlacementRegistrationTable.SafeRemove (platform);
			//重置为空对象
			platformPlacementRegistrationTable.Add(platform, new Dictionary<string, List<string>>());
		}

		public SSNativeAdsLoadImageOption ImageOptionByPlacementId(string placementId, SSNativeAdsPlatform platform) {
			Dictionary<string, SSNativeAdsLoadImageOption> placeId2Option = platformImageOptionTable.SafeGetValue (platform);
			if (placeId2Option == null) {
				return SSNativeAdsLoadImageOption.None;
			}
			// None when the platform or id has no stored option.
			SSNativeAdsLoadImageOption option = placeId2Option.SafeGetValue (placementId, SSNativeAdsLoadImageOption.None);
			return option;
		}
	}
}
