/// <summary>
/// Plain data for one AI level: its number and three probabilities stored as doubles.
/// </summary>
public class TAILevelModel
{
    public int aiLevel;
    public double aiShootDetectProb;
    public double aiBarrierDetectProb;
    public double aiSmartProb;
}
