/*
 * Exposes the current match score state as a singleton. It reads the player's and the AI's goal
 * settings from the game controller and keeps them, then answers score, clean count and win
 * queries from them. Each query reads live values, so it reflects scoring that happened after
 * construction.
 */
using System.Collections.Generic;
using BSKCore;
using Controller;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class ScoreController :  Singleton<ScoreController>
{
    private EnvironmentConfig environmentConfig;

    private GoalSetting playerGoalSetting;

    private GoalSetting aiGoalSetting;

    private bool isDirty;

    private List<int> goalBonusState;

    /// <summary>
    /// The game controller and its goal settings must exist before the first access creates this
    /// singleton.
    /// </summary>
    public ScoreController()
    {
        environmentConfig = MonoSingleton<GameController>.Instance.EnvironmentConfig;
        playerGoalSetting = MonoSingleton<GameController>.Instance.playerGoalSetting;
        aiGoalSetting = MonoSingleton<GameController>.Instance.aiGoalSetting;
    }

    #region Dynamic Properties

    private int currentScore;

    public int CleanCount{
        get {
            return playerGoalSetting.CleanCount;
        }
    }

    public int CurrentScore{
        get{
            return playerGoalSetting.currentScore;
        }
    }

    private int opponentScore;

    public int OpponentScore{
        get{
            return aiGoalSetting.currentScore;
        }
    }

    public bool IsWin
    {
        get
        {
            // A tie is not a win: with 3 to 3 this returns false.
            return CurrentScore>OpponentScore;
        }
    }

    #endregion
}
