// Stand-in for the Chartboost SDK's CBExternal: starting the SDK; it reports didInitialize(true) on the next frame.
using UnityEngine;
using UnityEngine.Headless;

namespace ChartboostSDK
{
    public static class CBExternal
    {
        public static void initWithAppId(string appId, string appSignature)
        {
            Debug.Log("Chartboost initWithAppId " + appId);
            Chartboost.StartInit();
        }

        public static void setGameObjectName(string name)
        {
            Debug.Log("Chartboost setGameObjectName " + name);
        }
    }
}
