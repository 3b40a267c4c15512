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

/// <summary> The PvP views' names; START_GAME is only sent, and nothing listens to it. </summary>
public static class BSKNotification
{
	public const uint NOTIFICATION_GOAL = NotificationConst.GOAL;
	public const uint NOTIFICATION_TIME_OUT = NotificationConst.TIME_OUT;
	public const uint NOTIFICATION_COMPLETE_SHOOTING = NotificationConst.CHECK_TIME_OUT;
	public const uint NOTIFICATION_CONTINUE_TO_PLAY = NotificationConst.CONTINUE_TO_PLAY;
	public const uint NOTIFICATION_BALL_UNLOCK = NotificationConst.UNLOCK_NEW_BALL;
	public const uint NOTIFICATION_FREE_CHEST_WINDOW_CLOSE = NotificationConst.FREE_CHEST_FINISHED;
	public const uint NOTIFICATION_SAVE_ME_DIALOG_DESTROY = NotificationConst.Background_Destroy;
	public const uint NOTIFICATION_START_GAME = 58u;
}

/// <summary>
/// The adventure and event views' names. A level's clock running out is the check time-out
/// (CHECK_TIME_OUT, which hides the star), and a level won makes the boards and the ball explode
/// (EXPLODE), as the guide's end does.
/// </summary>
public static class NotificationDefine
{
	public const uint AddScore = NotificationConst.BG_UPDATE;
	public const uint OnFailed = NotificationConst.TIME_OUT;
	public const uint OnContinueToPlay = NotificationConst.CONTINUE_TO_PLAY;
	public const uint UnlockSkin = NotificationConst.UNLOCK_NEW_BALL;
	public const uint EVENT_UPDATE_NAME = NotificationConst.REFRESH_LEADERBOARD;
	public const uint EVENT_UPDATE_DATA = NotificationConst.REFRESH_EVENTBOARD;
	public const uint LevelCompleted = NotificationConst.EXPLODE;
	public const uint OnAttemptsRunOut = NotificationConst.CHECK_TIME_OUT;
}

/// <summary> The adventure mode's names: a goal on the hoop and on the backboard, the explosion, the back key. </summary>
public enum KEY
{
	WITH_HOOP = (int)NotificationConst.BG_UPDATE,
	WITH_BACKBOARD = (int)NotificationConst.REFRESH_STAR,
	DESTROY_ALL_BALLS = (int)NotificationConst.DELAY_DESTROY,
	WITH_EXPLODE = (int)NotificationConst.EXPLODE,
	ESCAPE = (int)NotificationConst.ESCAPE
}

/// <summary> The event guide's name: its end. </summary>
public enum GameNotifyEvent
{
	GameTutorialFinish = (int)NotificationConst.EVENT_GUIDE_FINISH
}
