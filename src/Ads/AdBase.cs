using UnityEngine;

/// <summary>
/// One ad network placement. The manager that owns it gives it a PlacementConfig, then calls Init;
/// the subclass copies the config into PlacementId and PlayCount and starts loading.
/// </summary>
public abstract class AdBase
{
    /// <summary>
    /// The configured id of a placement ("appId:signature" style for some networks) and how many
    /// times it may be shown.
    /// </summary>
    public class PlacementConfig
    {
        public string PlacementId;
        public int Count;

        public PlacementConfig(string placementId, int count)
        {
            PlacementId = placementId;
            Count = count;
        }
    }

    public PlacementConfig mPlacementConfig;
    public string PlacementId = string.Empty;
    public string AdsId = string.Empty;
    public int PlayCount;
    /// <summary>
    /// Seconds to wait before a failed or finished ad is loaded again.
    /// </summary>
    public int ReloadInterval = 30;

    public abstract AdId GetId();

    public abstract string GetName();

    public abstract void Init();

    public abstract AdResultReason CanShow();

    public abstract void ShowAds(HandleResult result, OnAdStarted onAdStarted = null);

    /// <summary>
    /// Only networks that answer through messages to a GameObject need it.
    /// </summary>
    public virtual void RegisterGameobject(GameObject go)
    {
    }

    public virtual void HandleMsg(string ev)
    {
    }

    /// <summary>
    /// One show used up; never goes below zero.
    /// </summary>
    public void ReducePlayCount()
    {
        if (PlayCount > 0)
        {
            PlayCount -= 1;
        }
    }
}
