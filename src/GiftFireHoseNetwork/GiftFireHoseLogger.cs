/*
 * Writes a message to the Unity console only while GiftFireHoseAPIBaseHelper.in_debug_mode is
 * true; otherwise the call does nothing.
 */
using GiftFireHoseNetwork.Utils;

namespace GiftFireHoseNetwork {
    public class GiftFireHoseLogger : GiftFireHoseSingleton<GiftFireHoseLogger> {

        public static void log(string message) {

            if (GiftFireHoseAPIBaseHelper.in_debug_mode) 
                UnityEngine.Debug.Log(message);
        }
    }
}
