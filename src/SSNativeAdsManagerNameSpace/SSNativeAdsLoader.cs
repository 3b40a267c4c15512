/*
 * Starts native ad loads per platform and placement id, and lets a new request for an id start
 * only when no earlier one is marked outstanding. A per-platform map records each id as task or
 * idle. For Facebook, the load goes to the Facebook manager. Its success and failure handlers log
 * a request event and mark the id idle again. On success they also pass the ad to
 * loaderDidLoadCallBack, which the manager uses to cache it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace {
	public class SSNativeAdsLoader
	{

		public SSLoaderDidLoadCallBack loaderDidLoadCallBack;

		/// <summary>
		/// Platform -&gt; placement id -&gt; download state: AD_S_Task while a request is
		/// outstanding, AD_S_Idle once a handler has run. No id is ever removed here.
		/// </summary>
		private Dictionary<SSNativeAdsPlatform, Dictionary<string, int>> requestSessionStateDic = new Dictionary<SSNativeAdsPlatform, Dictionary<string, int>>();

		public SSNativeAdsLoader()
		{}

		public void LoadNativeAds(string placementId, SSNativeAdsPlatform platform) {
			//校验是否可以请求
			Dictionary<string, int> requestStateDic = requestSessionStateDic.SafeGetValue (platform);
			// The first request on a platform creates that platform's map and loads at once.
			if (requestStateDic == null) {
				requestStateDic = new Dictionary<string, int> ();
				requestStateDic.Add(placementId, AD_S_DownloadState.AD_S_Task);
				requestSessionStateDic.Add (platform, requestStateDic);
				RealLoadNativeAds (placementId, platform);
			}
			else {
				if (requestStateDic.ContainsKey (placementId)) {
					int placementState = requestStateDic [placementId];
					// An id still marked AD_S_Task is skipped, so repeated preloads don't stack
					// requests for it.
					if (placementState == AD_S_DownloadState.AD_S_Idle) {
						requestStateDic [placementId] = AD_S_DownloadState.AD_S_Task;
						RealLoadNativeAds (placementId, platform);
					}
				}
				else {
					requestStateDic.Add(placementId, AD_S_DownloadState.AD_S_Task);
					RealLoadNativeAds (placementId, platform);
				}
			}
		}

		private void RealLoadNativeAds(string placementId, SSNativeAdsPlatform platform){
			if (platform == SSNativeAdsPlatform.Facebook) {

				MonoSingleton<SSFacebookNativeAdsManager>.Instance.LoadFBAds (placementId);
				// These handlers replace any set by an earlier call; a loaded ad carries its own id,
				// as loads of several ids overlap, and a failure is told for this call's id.
				MonoSingleton<SSFacebookNativeAdsManager>.Instance.nativeAdDidLoadCallBack = delegate(SSReformedNativeAd reformedAd) {
					//埋点
					

					//统计广告缓存成功
					string logName = MonoSingleton<SSNativeAdsManager>.Instance.platformNameList[(int)platform];

					// Success value is platform name, ad id, "success", then "-good" or "-money"
					// from the user flag. For example, name "Facebook" and id "123" for a good
					// user give "Facebook123success-good".
					string logValue = logName + reformedAd.placementId + "success";
					logValue += global::Singleton<RenveVel.CommonDataManager>.Instance.IsGoodUser ? "-good" : "-money";
					
					// Logging errors are caught and printed so the state reset and the callback
					// below still run.
					try{
						global::Singleton<EventLogger>.Instance.LogEvent("native_ad_request", "idinfo", logValue);
						AppsFlyerLogger.trackEvent("native_ad_request", "idinfo", logValue);
					}
					catch(System.Exception ex){
						UnityEngine.Debug.LogError(ex.LogMessage());
					}

					//记录结束状态
					Dictionary<string, int> requestStateDic = requestSessionStateDic.SafeGetValue (platform);
					if (requestStateDic != null && requestStateDic.ContainsKey (reformedAd.placementId)) {
						// Marking idle is what allows the next LoadNativeAds for this id to
						// request again.
						requestStateDic [reformedAd.placementId] = AD_S_DownloadState.AD_S_Idle;
					}

					//加载完成
					if (loaderDidLoadCallBack != null) {
						loaderDidLoadCallBack (reformedAd);
					}
				};
				MonoSingleton<SSFacebookNativeAdsManager>.Instance.nativeAdFailedLoadCallBack = delegate (string error) {
					//埋点
					string logName = MonoSingleton<SSNativeAdsManager>.Instance.platformNameList[(int)platform];
					// The failure value uses the id of the latest call and the error text in place
					// of "success".
					string logValue = logName + placementId + error;
					logValue += global::Singleton<RenveVel.CommonDataManager>.Instance.IsGoodUser ? "-good" : "-money";

					try{
						global::Singleton<EventLogger>.Instance.LogEvent("native_ad_request", "idinfo", logValue);
						AppsFlyerLogger.trackEvent("native_ad_request", "idinfo", logValue);
					}
					catch(System.Exception ex){
						Debug.LogError(ex.LogMessage());
					}

					//记录结束状态
					Dictionary<string, int> requestStateDic = requestSessionStateDic.SafeGetValue (platform);
					if (requestStateDic != null && requestStateDic.ContainsKey (placementId)) {
						requestStateDic [placementId] = AD_S_DownloadState.AD_S_Idle;
					}
				};
			}
		}

		private void Log(string s){
			Logger.I (s, "SSNativeAdsLoader");
		}
	}
}
