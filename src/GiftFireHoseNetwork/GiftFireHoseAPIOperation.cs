using System.Text;
using BestHTTP;
using Jalsarix.Network;
using LitJson;

namespace GiftFireHoseNetwork {
    /// <summary>
    /// One call of the GiftFireHose service: subclasses set the route and the HTTP method. The
    /// input's JSON is sent to the route on the game's server (the server_address setting).
    /// </summary>
    public class GiftFireHoseAPIOperation {
        public string route;
        public string method;

        public void Send(GiftFireHoseAPIInput input) {
            System.Uri uri = new System.Uri(NetworkConst.Official_ServerAddress.TrimEnd('/') + route);
            HTTPRequest request = new HTTPRequest(uri, method == GiftFireHoseConst.POST ? HTTPMethods.Post : HTTPMethods.Get, OnFinished);
            request.RawData = Encoding.UTF8.GetBytes(JsonMapper.ToJson(input));
            request.AddHeader("Content-Type", "application/json");
            request.Send();
        }

        private void OnFinished(HTTPRequest request, HTTPResponse response) {
            GiftFireHoseLogger.log("GiftFireHose " + method + " " + route + ": " + (response != null ? response.StatusCode.ToString() : request.State.ToString()));
        }
    }
}
