/// <summary>
/// Unlock conditions passed to BallSkinManager.CheckHadUnlockBall; each value is the unlock_type
/// of UnlockSkinCondition that BallSkinModel.IsUnlocked tests.
/// </summary>
public enum SkinUnlockType
{
    ContinuousGameDays = 1,
    Score = 2,
    GameSessions = 3,
    ComboInOneGame = 4,
    GoalNum = 5,
    UseSkinNum = 6,
    TrySkinTimes = 8
}

/// <summary>
/// The same unlock_type values, under the names the skin dialog's progress switch uses.
/// </summary>
public enum UnlockType
{
    Login = 1,
    Score = 2,
    Playback = 3,
    Combo = 4,
    Ball = 5,
    Special = 6,
    TryDifferentSkinNames = 7,
    TrySkinTimes = 8
}
