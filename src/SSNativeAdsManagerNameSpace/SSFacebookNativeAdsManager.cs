/*
 * Loads Facebook Audience Network native ads for a placement id and hands them to the rest of the
 * ad code as SSReformedNativeAd objects. LoadFBAds attaches load, error, impression and click
 * handlers before requesting the ad. Once the metadata arrives, a coroutine downloads the icon,
 * cover and AdChoices images in turn and reports success only if all three arrive. Until
 * RegisterFBAd binds the ad to a real view, each ad is registered on a placeholder GameObject kept
 * in nativeAdCacheDic. RegisterFBAd then destroys that placeholder and drops the entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

namespace SSNativeAdsManagerNameSpace
{
    public class SSFacebookNativeAdsManager : MonoSingleton<SSFacebookNativeAdsManager>
    {
        public SSNativeAdDidLoadCallBack nativeAdDidLoadCallBack;
        public SSNativeAdFailedLoadCallBack nativeAdFailedLoadCallBack;

        // strong reference native ad in order to hold method invoke from c++
        Dictionary<NativeAd, GameObject> nativeAdCacheDic;
        public SSFacebookNativeAdsManager() : base()
        {
            nativeAdCacheDic = new Dictionary<NativeAd, GameObject> ();
        }

        #region public func

        public void LoadFBAds(string placementId)
        {
            Log (">>>>>>>>>Request of FB native ad: " + placementId);

            // Placeholder child of this manager's object, used for impression registration until
            // the ad is shown in a real view.
            GameObject go = new GameObject ();
            go.name = "HandlerHolder";
            go.transform.SetParent(gameObject.transform);

            NativeAd fbNativeAd = new NativeAd (placementId);
			// Registered with no clickable buttons, so the placeholder only holds the ad and
			// cannot take clicks.
			fbNativeAd.RegisterGameObjectForImpression (go, new Button[0]);
			nativeAdCacheDic.SafeAdd(fbNativeAd, go);

			// All handlers are assigned before LoadAd so none of the ad's callbacks can be missed.
			fbNativeAd.NativeAdDidFailWithError = (string error) => {
				Log (">>>>>>>>>Response of FB native ad meta load error: " + error);
				if (nativeAdFailedLoadCallBack != null)
				{
					nativeAdFailedLoadCallBack(error);
				}
			};

			fbNativeAd.NativeAdDidLoad = () => {
                Log (">>>>>>>>>Response of FB native ad meta load success");
                // A metadata load alone does not report success; that waits until the images
                // finish in LoadAdImages.
                StartCoroutine(LoadAdImages(fbNativeAd));
			};

			fbNativeAd.NativeAdWillLogImpression = () => {
                Log (">>>>>>>>>Response of FB native ad logged impression");

                // The event key combines the platform, the placement id and the user type, e.g.
                // "Facebook-<placementId>-good" or "Facebook-<placementId>-money", and is sent to
                // three reporters.
                string key = "Facebook-" + placementId;
                key += Singleton<RenveVel.CommonDataManager>.Instance.IsGoodUser ? "-good" : "-money";
                global::Singleton<EventLogger>.Instance.LogEvent("native_ad_impression", "idinfo", key);
                AppsFlyerLogger.trackEvent("native_ad_impression", "idinfo", key);
                AdReportUtil.ReportNativeGift("NATIVE_AD_IMPRESSION", placementId);
			};

			fbNativeAd.NativeAdDidClick = () => {
                Log (">>>>>>>>>Native ad is clicked.");
                if (MonoSingleton<SSNativeAdsManager>.Instance.NativeAdDidClickCallBack != null) {
                    MonoSingleton<SSNativeAdsManager>.Instance.NativeAdDidClickCallBack (placementId, SSNativeAdsPlatform.Facebook);
                }

			};
            fbNativeAd.LoadAd ();
        }

        /// <summary>
        /// Copies the ad's text fields into a new reformed ad, then loads each image in sequence,
        /// with each yield waiting for the previous download.
        /// </summary>
        IEnumerator LoadAdImages(NativeAd fbNativeAd) {
            SSReformedNativeAd reformedAd = new SSReformedNativeAd ();
            reformedAd.placementId = fbNativeAd.PlacementId;
            reformedAd.platform = SSNativeAdsPlatform.Facebook;
            reformedAd.title = fbNativeAd.Title;
            reformedAd.subtitle = fbNativeAd.Subtitle;
            reformedAd.callToAction = fbNativeAd.CallToAction;
            reformedAd.iconImageUrl = fbNativeAd.IconImageURL;
            reformedAd.coverImageUrl = fbNativeAd.CoverImageURL;
            reformedAd.fbNativeAd = fbNativeAd;

            yield return fbNativeAd.LoadIconImage (fbNativeAd.IconImageURL);
            reformedAd.iconImage = fbNativeAd.IconImage;
            Log ("icon load finished");
            yield return fbNativeAd.LoadCoverImage (fbNativeAd.CoverImageURL);
            reformedAd.coverImage = fbNativeAd.CoverImage;
            Log ("cover load finished");
            yield return fbNativeAd.LoadAdChoicesImage (fbNativeAd.AdChoicesImageURL);
            reformedAd.adChoicesImage = fbNativeAd.AdChoicesImage;
            Log ("adChoice load finished");
            // If any of the three images is missing, the whole ad is reported as failed, even
            // though its metadata loaded.
            if (fbNativeAd.IconImage != null && fbNativeAd.CoverImage != null && fbNativeAd.AdChoicesImage != null) {
                Log ("Native ad successfully load images");
                if (nativeAdDidLoadCallBack != null)
                {
                    nativeAdDidLoadCallBack(reformedAd);
                }
            } 
            else 
			{
                string msg = "Native ad failed to load images";
				Log (msg);
				if (nativeAdFailedLoadCallBack != null)
				{
					nativeAdFailedLoadCallBack(msg);
				}
			}
        }

        /// <summary>
        /// Moves impression tracking from the placeholder to the view that will show the ad, with
        /// the given buttons as click targets.
        /// </summary>
        public void RegisterFBAd(SSReformedNativeAd reformedAd, GameObject go, Button[] clickableButtons) {
            NativeAd fbAd = reformedAd.fbNativeAd;
            // If the target view already has a NativeAdHandler, its removeFromParent is called
            // before the ad is registered on the view.
            NativeAdHandler handler = go.GetComponent<NativeAdHandler> ();
            if(handler){
                handler.removeFromParent ();
            }
            fbAd.RegisterGameObjectForImpression (go, clickableButtons);

            // Looks up the placeholder before removing its entry; the placeholder is then
            // destroyed because the ad is now registered on go.
            GameObject cachedGo = nativeAdCacheDic.SafeGetValue(fbAd, null);
			nativeAdCacheDic.SafeRemove(fbAd);
            GameObject.Destroy (cachedGo);
        }
        #endregion

        void Log(string s)
        {
            Debug.Log ("【SSFacebook】 " + s);
        }
    }
}
