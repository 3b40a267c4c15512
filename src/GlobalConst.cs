/// <summary> Shared constants of the court. </summary>
public static class GlobalConst
{
    /// <summary> Which of the ball's figure images shows it: beside the left board, the right one, or alone. </summary>
    public enum BallIndex
    {
        Left,
        Right,
        Normal
    }
}
