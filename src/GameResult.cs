/// <summary> The result of a game against the AI. </summary>
public enum GameResult
{
	Draw,
	Lost,
	Win
}
