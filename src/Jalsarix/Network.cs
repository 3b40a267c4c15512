using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalsarix.Network
{
    /// <summary>
    /// The server calls that both NetworkManager and DebugNetworkManager answer.
    /// </summary>
    public interface INetworkService
    {
        string UploadUserName(string userId, string newName, OnSuccess onSuccess, OnFail onFail = null);
        string BindSNSService(string userId, string snsplatform, string authToken, OnSuccess onSuccess, OnFail onFail = null);
        string GameEvent(string userId, OnSuccess onSuccess, OnFail onFail = null);
        string Leaderboard(string userId, string eventId, OnSuccess onSuccess, OnFail onFail = null);
        string PostEventData(string userId, string eventId, int score, GoalTimeModel scoreSequence, OnSuccess onSuccess, OnFail onFail = null);
    }

    public interface IJsonEncoder
    {
        string Encode(object obj);
        T Decode<T>(string json);
    }

    /// <summary>
    /// Why a request failed: a transport state, or one of the server's game event codes 955 to 957.
    /// </summary>
    public enum ErrorState
    {
        Unknown,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut,
        RequestParamError,
        BonusAlreadyGotError,
        NotQualifiedError
    }

    /// <summary>
    /// Common part of the JSON bodies sent to the server, the same fields the JsonData bodies in
    /// NetworkManager carry.
    /// </summary>
    public class BasePostData
    {
        /// <summary>
        /// Sent by name as the body's action.
        /// </summary>
        public enum Action
        {
            bind_sns_account,
            update_user
        }

        public string client_name = NetworkConst.ClientName;
        public string client_version = NetworkConst.ClientVersion;
        public long timestamp = TimeUtils.GetCurrentUTCMilliSeconds();
    }

    public class EventScorePostData : BasePostData
    {
        public string event_id;
        public int score;
        public List<GoalTimeRecord> score_sequence;

        public EventScorePostData(string eventId, int score)
        {
            this.event_id = eventId;
            this.score = score;
        }
    }

    public class ClassicScorePostData : BasePostData
    {
        public int score;
        public List<GoalTimeRecord> score_sequence;

        public ClassicScorePostData(int score)
        {
            this.score = score;
        }
    }

    public class EventUserInfo
    {
        public string user_name;
    }

    public static class NetworkConst
    {
        public const string KEY_CLIENT_NAME = "client_name";
        public const string KEY_CLIENT_VERSION = "client_version";

        public static readonly byte MaxConnectionPerServer = 4;
        public static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(30);
        public static readonly TimeSpan ConnectionTimeout = TimeSpan.FromSeconds(10);

        public static string ClientName
        {
            get { return AppConfig.ClientName; }
        }

        public static string ClientVersion
        {
            get { return Application.version; }
        }

        public static string Debug_ServerAddress
        {
            get { return ServerAddress; }
        }

        public static string Official_ServerAddress
        {
            get { return ServerAddress; }
        }

        /// <summary>
        /// Both addresses are the "server_address" key of the app_config section in
        /// Configs/app_config, read on each use.
        /// </summary>
        private static string ServerAddress
        {
            get
            {
                INIParser iniParser = new INIParser();
                iniParser.Open(Resources.Load("Configs/app_config") as TextAsset);
                string address = iniParser.ReadValue("app_config", "server_address", string.Empty);
                iniParser.Close();
                return address;
            }
        }
    }
}
