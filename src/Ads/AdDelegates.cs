/// <summary>
/// An ad's result: the result, the ad's name and its placement id.
/// </summary>
public delegate void HandleResult(AdResult result, string name, string placementId);

/// <summary>
/// Called when a shown ad starts playing.
/// </summary>
public delegate void OnAdStarted();

/// <summary>
/// The result of a rewarded item's video and the name of the ad that played.
/// </summary>
public delegate void OnRewardItemPlayed(AdResult result, string name);
