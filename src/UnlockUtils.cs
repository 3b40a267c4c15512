/// <summary>
/// Decides whether PvP mode is unlocked. PvPModeUnlockCondition picks the unlock rule from the user
/// config or a built-in default, and SatisfyCondition checks it against the solo play count or best
/// score held in CommonDataManager. Once unlocked, the PvPUnLocked flag cuts later checks short,
/// and the call that first sets it logs an unlock_pvp event and sets FirstChooseAfterUnlock.
/// </summary>
public class UnlockUtils
{
	// 解锁相关
	private const string PVP_MODE                         = "pvp";
	private const string SOLO_CONDITION			          = "solo";
	private const string SCORE_CONDITION		          = "score";

	public static RemoteConfig.UnlockCondition PvPModeUnlockCondition()
	{
		// No user config, or a null or empty ModeUnlocks list, falls through to the default rule.
		// A non-empty list with no active pvp entry returns null instead, so callers must handle
		// null.
		if (Singleton<RenveVel.UserDataManager>.Instance.UserConfig != null)
		{
			RemoteConfig.UnlockCondition[] modeUnlocks = Singleton<RenveVel.UserDataManager>.Instance.UserConfig.ModeUnlocks;
			if (modeUnlocks != null && modeUnlocks.Length > 0)
			{
				for (int i = 0, n = modeUnlocks.Length; i < n; i++)
				{
					RemoteConfig.UnlockCondition unlock = modeUnlocks[i];
					if (unlock != null && unlock.active && unlock.target == PVP_MODE)
					{
						return unlock;
					}
				}
				return null;
			}
		}

		return DefaultUnlockCondition();
	}

    private static RemoteConfig.UnlockCondition DefaultUnlockCondition()
    {
        // Without config, PvP unlocks after 8 solo plays.
        return new RemoteConfig.UnlockCondition()
        {
            active = true,
            target = PVP_MODE,
            condition = SOLO_CONDITION,
            limit = 8,
            desc = "{0} of 8",
            toast = "Play 8 classic modes to unlock"
        };
    }

	public static UnlockResult SatisfyCondition(RemoteConfig.UnlockCondition condition)
	{
		if (condition == null)
		{
            throw new UnityEngine.MissingComponentException("UnlockCondition is null");
		}

		switch (condition.condition)
		{
			case SOLO_CONDITION: return SatisfySoloCountCondition(condition.limit);
			case SCORE_CONDITION: return SatisfyBestScoreCondition(condition.limit);
			// A null condition throws too.
			default: throw new UnityEngine.MissingComponentException("解锁条件不存在!");
		}
	}

	private static UnlockResult SatisfySoloCountCondition(int limit)
	{
		if (Singleton<RenveVel.CommonDataManager>.Instance.PvPUnLocked)
		{
			return UnlockResult.unlock;
		}

		UnlockResult unlockResult = new UnlockResult();
		unlockResult.CurrentValue = Singleton<RenveVel.CommonDataManager>.Instance.SoloPlayCount;
		unlockResult.TargetValue = limit;
		// Reaching the limit unlocks: 8 solo plays against a limit of 8 is unlocked, 7 is not.
		unlockResult.Unlocked = unlockResult.CurrentValue >= unlockResult.TargetValue;
		// The flag is written either way, but this point is only reached while it is false, so
		// ReportUnlock runs once each time the flag goes from false to true.
		Singleton<RenveVel.CommonDataManager>.Instance.PvPUnLocked = unlockResult.Unlocked;
		if (unlockResult.Unlocked)
		{
			ReportUnlock(PVP_MODE);
		}
		return unlockResult;
	}

	private static UnlockResult SatisfyBestScoreCondition(int limit)
	{
		if (Singleton<RenveVel.CommonDataManager>.Instance.PvPUnLocked)
		{
			return UnlockResult.unlock;
		}

		UnlockResult unlockResult = new UnlockResult();
		unlockResult.CurrentValue = Singleton<RenveVel.CommonDataManager>.Instance.BestScore;
		unlockResult.TargetValue = limit;
		unlockResult.Unlocked = unlockResult.CurrentValue >= unlockResult.TargetValue;
		Singleton<RenveVel.CommonDataManager>.Instance.PvPUnLocked = unlockResult.Unlocked;
		if (unlockResult.Unlocked)
		{
			ReportUnlock(PVP_MODE);
		}
		return unlockResult;
	}

	private static void ReportUnlock(string unlockMode)
	{
		switch (unlockMode)
		{
			case PVP_MODE:
				Singleton<EventLogger>.Instance.LogEvent("unlock_pvp", "action", "unlock");
				Singleton<RenveVel.CommonDataManager>.Instance.FirstChooseAfterUnlock = true;
				break;
		}
	}
}
