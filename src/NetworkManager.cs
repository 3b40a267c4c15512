/*
 * Wraps BestHTTP in one shared client that sends requests to a game server's user, score, event
 * and leaderboard endpoints and reports each result through OnSuccess and OnFail callbacks. Each
 * API method builds a URI from BaseUriBuilder, may encode and sign a JSON body, registers the
 * request under a tag in _HttpRequests, and sends it. The completion lambda runs
 * HandleTextCallback, which passes the response text to onSuccess or routes the failure through
 * HandleFailRequest, and then calls removeRequest to drop the tag. Init must run once before any
 * API call, and the returned tags let a caller cancel through AbortRequest or AbortAll.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BestHTTP;
using JetBrains.Annotations;
using Jalsarix.Logger;
using Jalsarix.Network;

public class NetworkManager : INetworkService
{
    static object syncRoot = new object();
    /// <summary>
    /// volatile makes the finished object visible to other threads, so the unlocked check in
    /// Instance never sees a half-built instance.
    /// </summary>
    private static volatile NetworkManager instance;
    private ILogger logger;
    private IJsonEncoder jsonEncoder;
    /// <summary>
    /// Read once when the singleton is built; BaseUriBuilder uses it to pick the debug or the
    /// official server address for every request.
    /// </summary>
    private bool isDebug = AppConfig.Debug;
    /// <summary>
    /// Maps each tag to its live request. A tag holds at most one request: AddRequest aborts the
    /// old one first, and removeRequest drops an entry only once its request has ended.
    /// </summary>
    private Dictionary<string,HTTPRequest> _HttpRequests = new Dictionary<string, HTTPRequest>();

	/// <summary>
	/// Double-checked creation: the outer check avoids taking the lock on every read, and the inner
	/// check stops two threads that both saw null from each building an instance.
	/// </summary>
	public static NetworkManager Instance
	{
		get
		{
			if (instance == null) 
			{
				lock (syncRoot) 
				{
					if (instance == null) 
						instance = new NetworkManager();
				}
			}

			return instance;
		}
	}
    
    /// <summary>
    /// Private, so Instance is the only way to get the object.
    /// </summary>
    private NetworkManager()
    {
        
    }
    /// <summary>
    /// Sets BestHTTP's global limits, which apply to every request made through HTTPManager, and
    /// creates the logger and the JSON encoder. Every API method with a non-empty userId uses one
    /// of them before sending, so calling one before Init throws a NullReferenceException.
    /// </summary>
    public void Init()
    {
        HTTPManager.Setup();
        HTTPManager.MaxConnectionPerServer = Jalsarix.Network.NetworkConst.MaxConnectionPerServer;
        HTTPManager.RequestTimeout = Jalsarix.Network.NetworkConst.RequestTimeout;
        HTTPManager.ConnectTimeout = Jalsarix.Network.NetworkConst.ConnectionTimeout;
        logger = new DefaultLogger();
        logger.Level = Loglevels.Info;
        this.jsonEncoder = new LitJsonEncoder();
    }
    
    /// <summary>
    /// Aborts every tracked request, then empties the map in one step after the loop, because
    /// removing entries inside the foreach would break the enumeration.
    /// </summary>
    public void AbortAll()
    {
        foreach (var request in this._HttpRequests.Values)
        {
            request.Abort();
        }
        this._HttpRequests.Clear();
    }

    /// <summary>
    /// An unknown tag is ignored. Otherwise the request is aborted and its entry removed at once,
    /// so a later request can reuse the tag.
    /// </summary>
    public void AbortRequest(string tag)
    {
        HTTPRequest request;
        _HttpRequests.TryGetValue(tag, out request);
        if (request != null)
        {
            request.Abort();
            _HttpRequests.Remove(tag);
        }
    }

    /// <summary>
    /// Starting a request under a busy tag cancels the earlier one, and Add would throw on a
    /// duplicate key otherwise. For example, a second PostClassicScore sent before the first one
    /// ends aborts the first.
    /// </summary>
    private void AddRequest(string tag, HTTPRequest request)
    {
        if (_HttpRequests.ContainsKey(tag))
        {
            AbortRequest(tag);
        }

        _HttpRequests.Add(tag, request);
    }

    /// <summary>
    /// Success needs both a Finished state and a successful response; the callback gets only the
    /// text, and the response is disposed when the using block ends. On failure the error is first
    /// logged through DefaultFailHandler and then, if a failCallback was given, reported to it, so
    /// HandleFailRequest runs twice.
    /// </summary>
    private void HandleTextCallback(HTTPRequest request, HTTPResponse response, OnSuccess successCallback, OnFail failCallback)
    {
        using (response)
        {
            if (request.State == HTTPRequestStates.Finished && response.IsSuccess)
            {
                string result = response.DataAsText;
                logger.I("Network Response", result);
                if (successCallback != null)
                {
                    successCallback(result);
                }
            }
            else
            {
                HandleFailRequest(request, response, DefaultFailHandler);
                if(failCallback != null)
                {
				    HandleFailRequest(request, response, failCallback);
                }
            }
        }
    }

    /// <summary>
    /// Turns a failed request into an ErrorState and a message. Transport states (error, abort and
    /// the two timeouts) are reported at once. The HTTP status code is read only when the state is
    /// something else and a response exists.
    /// </summary>
    private void HandleFailRequest(HTTPRequest request, HTTPResponse response, OnFail failCallback)
    {
        string msg = string.Empty;
        ErrorState errorState = ErrorState.Unknown;
        switch (request.State)
        {
            // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
            case HTTPRequestStates.Error:
                errorState = ErrorState.Error;
                msg = "Request Finished with Error! " + (request.Exception != null ? request.Exception.Message : "No Exception");
                break;

            // The request aborted, initiated by the user.
            case HTTPRequestStates.Aborted:
                errorState = ErrorState.Aborted;
                msg = "Request Aborted!";
                break;

            // Connecting to the server is timed out.
            case HTTPRequestStates.ConnectionTimedOut:
                errorState = ErrorState.ConnectionTimedOut;
                msg = "Connection Timed Out!";
                break;

            // The request didn't finished in the given time.
            case HTTPRequestStates.TimedOut:
                errorState = ErrorState.TimedOut;
                msg = "Processing the request Timed Out!";
                break;
            default:
                errorState = ErrorState.Unknown;
                msg = "Unknown Error";
                break;
        }
        // Either a transport failure was found or there is no response to read a status from. In
        // both cases the request URI is appended to the message and nothing more is checked.
        if (errorState != ErrorState.Unknown || response == null)
        {
            if (failCallback != null) {
                msg = msg + request.CurrentUri;
                failCallback(errorState, msg);
            }
            return;
        }

        // Reached for a finished request whose response did not succeed. Codes 955, 956 and 957
        // map to their own ErrorStates; any other code is logged and reported as Unknown.
        switch (response.StatusCode)
        {
            case 955:
                errorState = ErrorState.RequestParamError;
                msg = "game event request param error!";
                break;
            case 956:
                errorState = ErrorState.BonusAlreadyGotError;
                msg = "You can't get same bonus again!";
                break;
            case 957:
                errorState = ErrorState.NotQualifiedError;
                msg = "You are not qualified to get this bonus!";
                break;
            default:
                Logger.E("response error: " + response.StatusCode);
                errorState = ErrorState.Unknown;
                msg = "Unknown Error";
                break;
        }

        if (failCallback != null)
        {
            msg = msg + request.CurrentUri;
            failCallback(errorState, msg);
        }
    }

    /// <summary>
    /// HandleTextCallback always passes this handler on failure, so every failed request is logged
    /// at error level even when the caller gave no onFail.
    /// </summary>
    private void DefaultFailHandler(ErrorState state, string failMsg)
    {
        logger.E("Network Error", failMsg);
    }

    void removeRequest(string tag)
    {
        HTTPRequest request;
        _HttpRequests.TryGetValue(tag, out request);
        // Only a request that has ended is forgotten: a newer one under the same tag stays.
        if (request != null && request.State >= HTTPRequestStates.Finished)
        {
            _HttpRequests.Remove(tag);
        }
    }

    /// <summary>
    /// A fresh builder on each access, so the Path, Query and Sign calls for one request never
    /// carry over to the next.
    /// </summary>
    UriBuilder BaseUriBuilder
    {
        get { return new UriBuilder(isDebug ? Jalsarix.Network.NetworkConst.Debug_ServerAddress : Jalsarix.Network.NetworkConst.Official_ServerAddress); }
    }

    #region api

    /// <summary>
    /// With a null or empty userId this returns the tag at once: nothing is sent and no callback
    /// ever runs.
    /// </summary>
    public string UploadUserName(string userId, string newName, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "UploadUserName";
        if (string.IsNullOrEmpty(userId)) return TAG;

        UserInfoPostData userInfo = new UserInfoPostData(newName);
        string body = jsonEncoder.Encode(userInfo);
        logger.I("Network body", body);
        // The body's digest is added to the URI through Sign. The JSON
        // sent must be the exact same string.
        Uri uri = BaseUriBuilder.Path("/user/" + userId).Sign(body).Uri;
        logger.I("Network url:", uri.ToString());
        // A PUT whose completion lambda captures TAG, so it clears the same slot that AddRequest
        // filled.
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp)=>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            // The tag is dropped only after the callbacks have run; a request the callback started
            // again under the same tag keeps its entry.
            removeRequest(TAG);

        });
        // The bytes sent are the UTF-8 form of the same string that was passed to Sign.
        request.RawData = Encoding.UTF8.GetBytes(body);
        request.AddHeader("Content-Type", "application/json");
        // Registered before Send, so the map already holds the request when its completion runs
        // removeRequest.
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// Same flow as UploadUserName with a body built from the token and the platform; this body is
    /// not logged.
    /// </summary>
    public string BindSNSService(string userId, string snsplatform, string authToken, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "BindSNSService";
        if (string.IsNullOrEmpty(userId)) return TAG;
        SnsBindPostData snsInfo = new SnsBindPostData(authToken, snsplatform);
        string body = jsonEncoder.Encode(snsInfo);
        Uri uri = BaseUriBuilder.Path("/user/" + userId).Sign(body).Uri;
        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp)=>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });
        request.RawData = Encoding.UTF8.GetBytes(body);
        request.AddHeader("Content-Type", "application/json");
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// Unlike the other API methods, a null onSuccess is rejected with ArgumentNullException. The
    /// check comes before the userId check, so it fires even when nothing would be sent.
    /// </summary>
    public string GameEvent(string userId, [NotNull]OnSuccess onSuccess, OnFail onFail = null)
    {
        if (onSuccess == null) throw new ArgumentNullException("onSuccess");

        string TAG = "GameEvent";
        if (string.IsNullOrEmpty(userId)) return TAG;

        // There is no body, so nothing is signed; the client name and version go in headers
        // instead of in a body.
        Uri uri = BaseUriBuilder.Path("/tbc/game_event/event_feeds/" + userId).Uri;
        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, (req, resp) =>
        {
            HandleTextCallback(req, resp, responseText => {
                if (onSuccess!=null) 
                    onSuccess(responseText);
            }, onFail);
            removeRequest(TAG);
        });
        request.AddHeader(NetworkConst.KEY_CLIENT_NAME, NetworkConst.ClientName);
        request.AddHeader(NetworkConst.KEY_CLIENT_VERSION, NetworkConst.ClientVersion);
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// The tag includes eventId, so leaderboards for different events run side by side while a
    /// repeat call for the same event replaces the pending one. For example, eventId "7" gives the
    /// tag "Leaderboard7".
    /// </summary>
    public string Leaderboard(string userId, string eventId, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "Leaderboard" + eventId;
        if (string.IsNullOrEmpty(userId)) return TAG;

        Uri uri = BaseUriBuilder.Path("/tbc/game_event/leader_board/" + userId).Query("event_id", eventId).Uri;

        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, (req, resp) =>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });
        request.AddHeader(NetworkConst.KEY_CLIENT_NAME, NetworkConst.ClientName);
        request.AddHeader(NetworkConst.KEY_CLIENT_VERSION, NetworkConst.ClientVersion);
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// scoreSequence must not be null, since its recordList is read before any request is built. As
    /// in Leaderboard, the tag carries eventId.
    /// </summary>
    public string PostEventData(string userId, string eventId, int score, GoalTimeModel scoreSequence, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "PostEventData"+eventId;
        if (string.IsNullOrEmpty(userId)) return TAG;
        EventScorePostData scoreInfo = new EventScorePostData(eventId,score);
        scoreInfo.score_sequence = scoreSequence.recordList;
        string json = jsonEncoder.Encode(scoreInfo);
        logger.I("Network body", json);
        Uri uri = BaseUriBuilder.Path("/tbc/game_event/update_score/" + userId).Sign(json).Uri;
        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp) =>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });
        
        request.RawData = Encoding.UTF8.GetBytes(json);
        request.AddHeader("Content-Type", "application/json");
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// Same flow as PostEventData without an event id, so only one classic score upload is tracked
    /// at a time.
    /// </summary>
    public string PostClassicScore(string userId, int score, GoalTimeModel scoreSequence, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "PostClassicScore";
        if (string.IsNullOrEmpty(userId)) return TAG;
        ClassicScorePostData scoreInfo = new ClassicScorePostData(score);
        scoreInfo.score_sequence = scoreSequence.recordList;
        string json = jsonEncoder.Encode(scoreInfo);
        logger.I("Network body", json);
        Uri uri = BaseUriBuilder.Path("/tbc/leader_board/update_highest_score/" + userId).Sign(json).Uri;
        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp) =>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });
        
        request.RawData = Encoding.UTF8.GetBytes(json);
        request.AddHeader("Content-Type", "application/json");
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// Builds the body by hand with LitJson instead of jsonEncoder, adding the client name, the
    /// client version, a timestamp and an action name next to the caller's data.
    /// </summary>
    public string PostAppFlyerInfo(string userId, LitJson.JsonData appFlyerData, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "PostAppFlyerInfo";
        if (string.IsNullOrEmpty(userId)) return TAG;
        LitJson.JsonData jsonData = new LitJson.JsonData();
        jsonData["client_name"] = NetworkConst.ClientName;
        jsonData["client_version"] = NetworkConst.ClientVersion;
        // The timestamp is in UTC milliseconds and is part of the body passed to Sign, so every
        // call produces a different URI.
        jsonData["timestamp"] = TimeUtils.GetCurrentUTCMilliSeconds();
        jsonData["appsflyer_info"] = appFlyerData;
        jsonData["action"] = "update_appsflyer_info";
        string json = jsonData.ToJson();
        logger.I("Network body", json);
        Uri uri = BaseUriBuilder.Path("/user/" + userId).Sign(json).Uri;
        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp) =>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });        
        request.RawData = Encoding.UTF8.GetBytes(json);
        request.AddHeader("Content-Type", "application/json");
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    /// <summary>
    /// Same body layout as PostAppFlyerInfo, with the action update_user and the category nested
    /// under user. It sends a PUT to the same /user/ path as UploadUserName, BindSNSService and
    /// PostAppFlyerInfo, under its own tag.
    /// </summary>
    public string UpdateUserInfo(string userId, string category, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "UpdateUserInfo";
        if (string.IsNullOrEmpty(userId)) return TAG;
        LitJson.JsonData jsonData = new LitJson.JsonData();
        jsonData["client_name"] = NetworkConst.ClientName;
        jsonData["client_version"] = NetworkConst.ClientVersion;
        jsonData["timestamp"] = TimeUtils.GetCurrentUTCMilliSeconds();
        jsonData["action"] = "update_user";
        jsonData["user"] = new LitJson.JsonData();
        jsonData["user"]["category"] = category;
        string json = jsonData.ToJson();
        logger.I("UpdateUserInfo Network body ", json);
        Uri uri = BaseUriBuilder.Path("/user/" + userId).Sign(json).Uri;
        logger.I("UpdateUserInfo Network url:", uri.ToString());
        var request = new HTTPRequest(uri, HTTPMethods.Put, (req, resp) =>
        {
            HandleTextCallback(req, resp, onSuccess, onFail);
            removeRequest(TAG);
        });        
        request.RawData = Encoding.UTF8.GetBytes(json);
        request.AddHeader("Content-Type", "application/json");
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }
    
    /// <summary>
    /// A GET like GameEvent, with client headers and no body, but here onSuccess may be null.
    /// </summary>
    public string ClassicLeaderboard(string userId, OnSuccess onSuccess, OnFail onFail = null)
    {
        string TAG = "ClassicLeaderboard";
        if (string.IsNullOrEmpty(userId)) return TAG;

        Uri uri = BaseUriBuilder.Path("/tbc/leader_board/highest_score/" + userId).Uri;

        logger.I("Network url:", uri.ToString());
        var request = new HTTPRequest(uri, (req, resp) =>
        {
            HandleTextCallback(req, resp, responseText => {
                if (onSuccess!=null) 
                    onSuccess(responseText);
            }, onFail);
            removeRequest(TAG);
        });
        request.AddHeader(NetworkConst.KEY_CLIENT_NAME, NetworkConst.ClientName);
        request.AddHeader(NetworkConst.KEY_CLIENT_VERSION, NetworkConst.ClientVersion);
        this.AddRequest(TAG, request);
        request.Send();
        return TAG;
    }

    #endregion
}
