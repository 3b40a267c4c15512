/// <summary>
/// The game mode named in event reports.
/// </summary>
public static class GameEventType
{
    public const string SOLO = "solo";
}
