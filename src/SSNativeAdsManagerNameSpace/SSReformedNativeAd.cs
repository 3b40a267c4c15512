/*
 * Platform-neutral record of one loaded native ad. It holds the display texts, images and their
 * URLs, and the placement id it came from. It also holds the key and in-key rank the manager fills
 * after loading. A Facebook ad keeps its AudienceNetwork NativeAd too.
 */
using UnityEngine;
using AudienceNetwork;

namespace SSNativeAdsManagerNameSpace {
	public sealed class SSReformedNativeAd
	{
		public SSNativeAdsPlatform platform;
		public string title;
		public string subtitle;
		public string callToAction;
		public string detail;
		public string adId;
		public Sprite coverImage;
		public string coverImageUrl;
		public Sprite iconImage;
		public string iconImageUrl;
		public string placementKey; 
		/// <summary>
		/// Index of placementId in the key's id list, or int.MaxValue when it isn't listed.
		/// </summary>
		public int placementInsidePriority;
		public string placementId;
		public string appId;
		public Sprite adChoicesImage;
		public NativeAd fbNativeAd;

		public override string ToString ()
		{
			// The summary leaves out platform, adId and the Facebook object.
			return string.Format ("[SSNativeAd: PlacementId={0}, Title={1}, Subtitle={2}, CallToAction={3}, Detail={4}, IconImageURL={5}, CoverImageURL={6}, IconImage={7}, CoverImage={8}, PlacementKey={9}, PlacementInsidePriority={10}, AppId={11}, AdChoicesImage={12}", placementId, title, subtitle, callToAction, detail, iconImageUrl, coverImageUrl, iconImage, coverImage, placementKey, placementInsidePriority, appId, adChoicesImage);
		}
	}
}
