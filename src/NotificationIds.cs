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
