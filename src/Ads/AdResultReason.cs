/// <summary>
/// Whether an ad can be shown now: ready, still loading, or out of plays.
/// </summary>
public enum AdResultReason
{
    eReady,
    eIsloading,
    eNocap_incap
}
