/// <summary>
/// Empty type with only a parameterless constructor and no other members.
/// </summary>
public class ChallengeItemViewModel
{
	public ChallengeItemViewModel ()
	{
	}
}
