/// <summary>
/// Holds the string keys for four ball skins as constants.
/// </summary>
public class BallSkinNameConst{
	public const string BATMAN = "batman";
	public const string POKE_BALL = "poke_ball";
	public const string SPINNER_BALL = "spinner";
	public const string METEOR_BALL = "meteor";
}
