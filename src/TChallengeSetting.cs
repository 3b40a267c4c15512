/// <summary>
/// Table row for one challenge level: its index, the margins over the AI that earn the three
/// stars, and the name and description formats.
/// </summary>
public class TChallengeSetting
{
    public int index;
    public int level;
    public int goal1;
    public int goal2;
    public int goal3;
    public string name;
    public string desc;
}
