using LitJson;

namespace GiftFireHoseNetwork {
    /// <summary>
    /// One call of the GiftFireHose service: subclasses set the route and the HTTP method. The
    /// service is outside this build, so a call is written to the log instead of being posted.
    /// </summary>
    public class GiftFireHoseAPIOperation {
        public string route;
        public string method;

        public void Send(GiftFireHoseAPIInput input) {
            UnityEngine.Debug.Log("GiftFireHose " + method + " " + route + " " + JsonMapper.ToJson(input));
        }
    }
}
