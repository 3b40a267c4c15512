/// <summary>
/// Plain data for one adventure entry: ID, target, time limit, type, texts and two color strings.
/// </summary>
public class TAdventureSetting
{
    public int ID;
    public double TargetValue;
    public double TimeLimit;
    public int Type;
    public string Name;
    public string Desc;
    public string ActiveColor;
    public string IdleColor;
}
