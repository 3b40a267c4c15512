/// <summary> The kinds of event game (EventSetting's icons come in the same order). </summary>
public static class EventType
{
    public const int CrazyHoops = 0;
    public const int Classic = 1;
    public const int StarEater = 2;
    public const int Combo = 3;
}
