/// <summary>
/// Result of an unlock check: whether it is unlocked, its current and target values, and shared
/// ready-made unlocked and locked results.
/// </summary>
public class UnlockResult
{
    public UnlockResult()
    { }
    public bool Unlocked { get; set; }
    public int CurrentValue { get; set; }
    public int TargetValue { get; set; }
    /// <summary>  直接解锁就获得的解锁结果 </summary>
    public static UnlockResult unlock = new UnlockResult { Unlocked = true };
    /// <summary> 直接锁住的解锁结果</summary>
    public static UnlockResult locked = new UnlockResult { Unlocked = false };
}
