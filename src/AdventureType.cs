/// <summary>
/// The kinds of adventure level (TAdventureSetting.Type). The level views switch on the first
/// eight names; the other names are the ones other files give the three timed kinds (LongTime,
/// Star, Basketful): the ones that count a whole-level time limit, show it in their description
/// and hide the per-shot time block.
/// </summary>
public static class AdventureType
{
    public const int CountLimit = 1;
    public const int DarkNight = 2;
    public const int LongTime = 3;
    public const int TapPlay = 4;
    public const int Combo = 5;
    public const int FromDowntown = 6;
    public const int Star = 7;
    public const int Basketful = 8;

    public const int BLOCK_NUMBER = LongTime;
    public const int STAR = Star;
    public const int BREAK_RING = Basketful;

    public const int MilestoneScore = LongTime;
    public const int ScoreByTimes = Basketful;
    public const int ScoreByTimesInverter = Star;
}
