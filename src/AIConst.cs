/// <summary>
/// String tags for AI messages; the attack tag accompanies shoot notifications.
/// </summary>
public class AIConst {
    public static string MSG_GOAL = "goal";
    public static string MSG_ATK = "atk";
    public static string MSG_IDLE = "idle";
    public static string MSG_IFDETECTBarrier = "ifDetectBarrier";
}
