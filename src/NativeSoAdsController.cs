/*
 * Shows one preloaded native ad inside a UI container. The container is hidden on wake. Rendering
 * runs at Start unless AutoRenderAfterStart is off. It fetches an ad for PlacementKey from the
 * native ads manager, fills the icon and title, and logs a registration event to two loggers. It
 * then registers this object and its button with the manager so clicks are handled. With no ad
 * available, the container stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using SSNativeAdsManagerNameSpace;

public class NativeSoAdsController : MonoBehaviour
{
    [SerializeField] private GameObject container;
    [SerializeField] private Button clickButton;
    [SerializeField] private Image image;
    [SerializeField] private Text text;

    public string PlacementKey;
    public string DisplayPlace;
    public bool AutoRenderAfterStart = true;

    private void Awake()
    {
        container.SetActive (false);
    }

    // Use this for initialization
    private void Start ()
    {
        if (AutoRenderAfterStart) {
            this.RenderAdsWithPlacement ();
        }
    }

    public void RenderAdsWithPlacement() {
        // A null or empty key renders nothing and leaves the container as it was.
        if (PlacementKey == null || PlacementKey.Length == 0) {
            return;
        }
        var nativeAd = MonoSingleton<SSNativeAdsManager>.Instance.FetchPreloadAdAtPlacement(PlacementKey);
        if (nativeAd != null) {
            container.SetActive (true);
            this.FillAdsData (nativeAd);
            string eventValue = nativeAd.platform.ToString ()
		    + "-" + nativeAd.placementId + "-" + nativeAd.placementKey + DisplayPlace;
		    Singleton<EventLogger>.Instance.LogEvent("native_ad_register", "adinfo", eventValue);
		    AppsFlyerLogger.trackEvent("native_ad_register", "adinfo", eventValue);
            MonoSingleton<SSNativeAdsManager>.Instance.RegisterNativeAd(nativeAd, this.gameObject, new Button[] {clickButton});
        }
    }

    private void FillAdsData(SSReformedNativeAd nativeAd) {
        image.sprite = nativeAd.iconImage;
        text.text = nativeAd.title;
    }

}
