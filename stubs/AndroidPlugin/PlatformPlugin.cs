// Stand-in for the Android platform plugin (Java class com.localplatform.plugin.PlatformPlugin) that AndroidHelper reaches through AndroidJavaClass: it answers through SendMessage to "Platform_oc" on the next frame (the sign-up half a second later; without the network, signErrorCallback), as UnitySendMessage would.
using System;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.Headless;

namespace com.localplatform.plugin
{
    public static class PlatformPlugin
    {
        private const string RECEIVER = "Platform_oc";
        // Copied beside the stubs assembly, under its own folder name, by Stubs.csproj.
        private const string CONFIG_FILE = "AndroidPlugin/signup_config.json";
        private const string USER_ID_FILE = "platform_user_id";
        /// <summary> The sign-up is a round trip to the platform's server: it answers half a second later. A test may set it. </summary>
        public static int SignUpFrames = 30;

        /// <summary> Off: every purchase answers unpaid. Only a test sets it, to make purchases pay. </summary>
        public static bool PurchasesPay;

        public static void init()
        {
            Debug.Log("PlatformPlugin: init");
        }

        /// <summary> Answers signUpCallback with the shipped config, its user id set to this data folder's id; offline, signErrorCallback. </summary>
        public static void signUp()
        {
            string folder = Path.GetDirectoryName(typeof(PlatformPlugin).Assembly.Location);
            JsonData config = JsonMapper.ToObject(File.ReadAllText(Path.Combine(folder, CONFIG_FILE)));
            config["user"]["user_id"] = getDeviceId();
            Answer("signUpCallback", config.ToJson(), SignUpFrames, "signErrorCallback");
        }

        public static void purchaseItem(string productKey, string productId, string price)
        {
            Debug.Log("PlatformPlugin: purchase " + productKey + " " + productId + " " + price);
            Answer(PurchasesPay ? "purchaseCallback" : "PurchaseErrorCallback", productId);
        }

        public static void feedback()
        {
            Debug.Log("PlatformPlugin: feedback");
        }

        public static void rateUsOnGooglePlay()
        {
            Debug.Log("PlatformPlugin: rate us on Google Play");
        }

        public static void reportAppFlyer(string mediaSource)
        {
            Debug.Log("PlatformPlugin: media source " + mediaSource);
        }

        public static string getChannelName()
        {
            return "default";
        }

        /// <summary> Made once per data folder and kept in a file there. </summary>
        public static string getDeviceId()
        {
            string path = Path.Combine(Application.persistentDataPath, USER_ID_FILE);
            if (!File.Exists(path))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(path, Guid.NewGuid().ToString("N"));
            }
            return File.ReadAllText(path).Trim();
        }

        /// <summary> A round trip to the platform's server (offlineMethod given) fails without the network: offlineMethod is answered. </summary>
        private static void Answer(string method, string message, int frames = 1, string offlineMethod = null)
        {
            Player.Later(() =>
            {
                if (frames > 1)
                {
                    Answer(method, message, frames - 1, offlineMethod);
                    return;
                }
                if (offlineMethod != null && Application.internetReachability == NetworkReachability.NotReachable)
                {
                    method = offlineMethod;
                    message = "network unreachable";
                }
                GameObject receiver = GameObject.Find(RECEIVER);
                if (receiver != null)
                {
                    receiver.SendMessage(method, message);
                }
            });
        }
    }
}
