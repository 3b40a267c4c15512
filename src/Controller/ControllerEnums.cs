namespace Controller
{
	/// <summary> The side of the court a ring board stands on; the value is also a figure index. </summary>
	public enum RingBoardSide
	{
		Left,
		Right
	}

	/// <summary> Where the ball's figure stands. </summary>
	public enum FiguresPosition
	{
		Left,
		Right,
		Normal
	}

	/// <summary> The ball's effect, raised by clean goals in a row (GoalSetting). </summary>
	public enum BallEffectState
	{
		Normal,
		Bonus,
		Utilmate
	}
}
