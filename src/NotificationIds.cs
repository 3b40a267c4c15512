/// <summary>
/// Other names for the notification ids of NotificationConst, as the views of each mode name them.
/// The ids stay in NotificationConst's single space.
/// </summary>
public enum EventId
{
	InitFinish = (int)NotificationConst.LOGIN_COMPLETE,
	TryToConnectNetwork = (int)NotificationConst.RECONNECT
}

public static class NotificationId
{
	public const uint UnlockSkinDialogClosed = NotificationConst.UNLOCK_NEXT;
	public const uint OnUnLockGoldBallDialogClosed = NotificationConst.ACQUIRE_BALL;
}

public enum EventEnum
{
	Play_Speak_AI = (int)NotificationConst.AI_SHOOT,
	GoalAnimation = (int)NotificationConst.AI_IfDetectBarrier,
	ResetPlayer = (int)NotificationConst.AI_IfDetectGoal,
	/// <summary> Starts the PvP music; the one id here that NotificationConst does not hold. </summary>
	Play_Bgm_PVP = 51
}

/// <summary> The classic mode's names for the ids; the two last are only sent, and nothing listens to them. </summary>
public enum MessageType
{
	ClassicSingleP_Goal = NotificationConst.GOAL,
	GameTimeUp = NotificationConst.TIME_OUT,
	ClassicSingleP_TimeOutEnd = (int)NotificationConst.CHECK_TIME_OUT,
	ContinueToPlay = (int)NotificationConst.CONTINUE_TO_PLAY,
	UnlockNewABall = (int)NotificationConst.UNLOCK_NEW_BALL,
	SaveMeDialogForDestory = (int)NotificationConst.Background_Destroy,
	PlayerWatchedAOfferVideo = 52,
	GameOverAnimComplete = 53
}

/// <summary>
/// The save-me dialog's names: a watched video continues the game (CONTINUE_TO_PLAY), giving up
/// ends it, which the mode's view takes as its time-out (TIME_OUT) and opens the result.
/// </summary>
public enum MsgType
{
	AddLifeSuccess = (int)NotificationConst.CONTINUE_TO_PLAY,
	ShowResultView = NotificationConst.TIME_OUT
}
