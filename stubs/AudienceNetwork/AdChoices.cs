// Stand-in for the Audience Network SDK's AdChoices: the AdChoices badge of a native ad view.
using UnityEngine;

namespace AudienceNetwork
{
    public class AdChoices : MonoBehaviour
    {
        public void SetNativeAd(NativeAd nativeAd)
        {
            Debug.Log("AudienceNetwork AdChoices SetNativeAd " + nativeAd.PlacementId);
        }
    }
}
