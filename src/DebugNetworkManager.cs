using Jalsarix.Network;
using UnityEngine;

/// <summary>
///  DebugNetworkManager
///  Function:
///  Answers network requests with local test data
/// </summary>
public class DebugNetworkManager : Singleton<DebugNetworkManager>, INetworkService
{
    /// <summary>
    /// Each method here calls onSuccess synchronously, before returning, and never calls onFail.
    /// </summary>
    public DebugNetworkManager()
    {
    }

    public string BindSNSService(string userId, string snsplatform, string authToken, OnSuccess onSuccess, OnFail onFail = null)
    {
        // No call is made and the arguments are ignored; every bind succeeds.
        onSuccess("success");
        // The returned string is just the method name, used in place of a request handle.
        return "BindSNSService";
    }

    public string GameEvent(string userId, OnSuccess onSuccess, OnFail onFail = null)
    {
        // Resources.Load returns null if the asset is missing or not a TextAsset, and reading
        // .text then throws NullReferenceException before onSuccess runs.
        TextAsset config_text = Resources.Load("Configs/EventInfoTest") as TextAsset;

        onSuccess(config_text.text);
        return "GameEvent";
    }

    /// <summary>
    /// AKA GlobalRank() Event Leaderboard(Global)
    /// </summary>
    /// <param name="userId">User identifier.</param>
    /// <param name="onSuccess">On success.</param>
    /// <param name="onFail">On fail.</param>
    public string Leaderboard(string userId, string eventId, OnSuccess onSuccess, OnFail onFail = null)
    {
        // eventId and userId are ignored; the same bundled leaderboard is returned for every
        // event.
        TextAsset config_text = Resources.Load("Configs/EventLeaderboardTest") as TextAsset;

        onSuccess(config_text.text);
        return "Leaderboard";
    }

	/// <summary>
	/// PostEventData the specified userId, eventId, score. and resetCache.
	/// for Event function
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="eventId">Event identifier.</param>
	/// <param name="score">Score.</param>
	/// <param name="scoreSequence">Score sequence.</param>
	/// <param name="onSuccess">On success.</param>
	/// <param name="onFail">On fail.</param>
	public string PostEventData(string userId, string eventId, int score, GoalTimeModel scoreSequence, OnSuccess onSuccess, OnFail onFail = null)
    {
        // The score and sequence are discarded; nothing is stored.
        onSuccess("success");
        return "PostEventData";
    }

    public string RemoteConfig(string config_name, string config_type, OnSuccess onSuccess, OnFail onFail = null)
    {
        // config_name and config_type are ignored; every config request returns the same
        // "data/json" asset.
        TextAsset config_text = Resources.Load("data/json") as TextAsset;

        onSuccess(config_text.text);
        return "RemoteConfig";
    }

    public string UploadUserName(string userId, string newName, OnSuccess onSuccess, OnFail onFail = null)
    {
        onSuccess("success");
        return "UploadUserName";
    }
}
