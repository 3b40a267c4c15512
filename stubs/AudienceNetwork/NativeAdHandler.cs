// Stand-in for the Audience Network SDK's NativeAdHandler: the component a native ad puts on the view it is
// registered on; removeFromParent takes it off again.
using UnityEngine;

namespace AudienceNetwork
{
    public class NativeAdHandler : MonoBehaviour
    {
        public void removeFromParent()
        {
            Debug.Log("AudienceNetwork NativeAdHandler removeFromParent " + gameObject.name);
            Destroy(this);
        }
    }
}
