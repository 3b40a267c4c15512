// Stand-in for the Google Mobile Ads plugin's AdRequest and its Builder: a request carries nothing the stand-in
// needs, so the builder only logs what it is given.
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        private AdRequest()
        {
        }

        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                Debug.Log("GoogleMobileAds AdRequest.Builder AddKeyword " + keyword);
                return this;
            }

            public Builder AddTestDevice(string deviceId)
            {
                Debug.Log("GoogleMobileAds AdRequest.Builder AddTestDevice " + deviceId);
                return this;
            }

            public AdRequest Build()
            {
                Debug.Log("GoogleMobileAds AdRequest.Builder Build");
                return new AdRequest();
            }
        }
    }
}
