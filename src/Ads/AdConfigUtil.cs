/// <summary>
/// Lookup shared by the ad configs.
/// </summary>
public static class AdConfigUtil
{
    /// <summary>
    /// The count of the config whose id, or whose id's part before the first colon, equals
    /// placementId; 0 when none does.
    /// </summary>
    public static int GetCount(AdBase.PlacementConfig[] configs, string placementId)
    {
        foreach (var config in configs)
        {
            if (config.PlacementId == placementId || config.PlacementId.Split(':')[0] == placementId)
            {
                return config.Count;
            }
        }
        return 0;
    }
}
