/*
 * Carries one placement configuration for the dispatcher: a key, its platform, its ids in priority
 * order, and the image option they need. The constructor stores the id list as given.
 */
using System.Collections.Generic;

namespace SSNativeAdsManagerNameSpace {
	public sealed class SSPlacementModel
	{
		public string placementKey;
		public List<string> placementIdsArray;
		public SSNativeAdsLoadImageOption imageOption;
		public SSNativeAdsPlatform platform;

		public SSPlacementModel(string placementKey, List<string> placementIdsArray, SSNativeAdsLoadImageOption imageOption, SSNativeAdsPlatform platform)
		{
			this.placementKey = placementKey;
			this.placementIdsArray = placementIdsArray;
			this.imageOption = imageOption;
			this.platform = platform;
		}
	}
}
