/*
 * Scores each basket and tracks streak and goal counters. OnGoal copies the ball's collide count
 * and converted height into goalState. CalculateGoalStatus then builds an ordered status list
 * (normal, clean, long, combo, buzzer), updates counters, adds the summed score to currentScore
 * and logs it with a timestamp in GoalTimeModel. Afterwards OnGoal moves the ball between normal,
 * bonus and ultimate effect states. The last status in the list picks the popup text. Initialize
 * must run before OnGoal, since goalState and goalTimeModel start out null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 继续记录进球模型 拆分自 EnvironmentConfig
/// </summary>
[CreateAssetMenu(menuName = "Config/Goal Config")]
public class GoalSetting : ScriptableObject
{

    public EnvironmentConfig environmentConfig;

    /// <summary>
    /// Worked example: a local height of 459 gives (459 + 541) × 0.002118644 = 2.118644.
    /// </summary>
    const float Height_Convert_Coefficient = 0.002118644f;
    /// <summary>
    /// Sum of every SingleShotScore since the last ReSetData.
    /// </summary>
    public int currentScore = 0;
    /// <summary>
    /// The current run of consecutive clean goals; a non-clean goal sets it back to 0.
    /// </summary>
    public int CleanCount = 0;
    /// <summary>
    /// Highest value CleanCount has reached since the last ReSetData.
    /// </summary>
    public int MaxCleanCount
    {
        get; private set;
    }
    public int HighDropCount
    {
        get; private set;
    }
    public int TotalGoalCount
    {
        get; private set;
    }
    public int SingleShotScore
    {
        get; private set;
    }
    public bool isOnFire
    {
        get; private set;
    }
    /// <summary>
    /// When true, or when the list is null, GoalBonusState rebuilds the list by running
    /// CalculateGoalStatus in full, including its counter and score updates.
    /// </summary>
    bool isDirty = false;

    List<int> goalBonusState;

    public GoalState goalState;

    GoalTimeModel goalTimeModel;

    public GoalTimeModel GoalTimeSequence
    {
        get { return goalTimeModel; }
    }

    /// <summary>
    /// Codes rise in the order they are added. LastBonusState takes the last one, and
    /// isGoalBeyondNormal relies on the numeric order.
    /// </summary>
    const int STATE_NORMAL = 1;
    const int STATE_CLEAN = 2;
    const int STATE_LONG = 3;
    const int STATE_COMBO = 4;
    const int STATE_BUZZER = 5;

    public virtual void Initialize()
    {
        goalState = new GoalState();
        goalTimeModel = new GoalTimeModel();
    }

    /// <summary>
    /// Unity editor reset message; it replaces only goalState and leaves the counters and time log
    /// as they are.
    /// </summary>
    void Reset()
    {
        goalState = new GoalState();
    }

    public void OnGoal(Ball ball)
    {
        goalState.collideCount = ball.collideCount;
        // This goal's height: Ball measures maxHeight anew for each throw.
        goalState.maxHeight = RealBallHeight(ball.maxHeight);
        // Seeded from ScoreController; CalculateGoalStatus then adds one for a clean goal or
        // zeroes it.
        goalState.CleanCount = Singleton<ScoreController>.Instance.CleanCount;
        // Must follow the two assignments above, because it reads collideCount and maxHeight.
        CalculateGoalStatus();

        // Switches on the effect state goalState held before this goal, but tests StateCleanCount
        // after this goal updated it. That count is at least 1 exactly when this goal was clean.
        switch (goalState.ballEffect)
        {
            case global::Controller.BallEffectState.Normal:
                // Example: two clean goals in a row while in Normal raise StateCleanCount to 2,
                // and the second one enters bonus.
                if (goalState.StateCleanCount >= 2)
                {
                    //普通状态进2个球 变为variable 状态球
                    ball.EnterBonusStatus();
                }
                isOnFire = false;
                break;
            case global::Controller.BallEffectState.Bonus:
                if (goalState.StateCleanCount >= 1)
                {
                    //variable状态进一个球 变为火球特效状态
                    ball.EnterUltimateStatus();
                    isOnFire = true;
                }
                else
                {
                    //如果没进就恢复普通状态
                    ball.EnterNormalStatus();
                    isOnFire = false;
                }
                break;
            case global::Controller.BallEffectState.Utilmate:
                if (goalState.StateCleanCount == 0)
                { //火球状态 如果没进 变回普通状态
                    ball.EnterNormalStatus();
                }
                // Stays true for this goal even when a non-clean goal drops the ball back to
                // normal.
                isOnFire = true;
                break;
        }
    }

    //allcount 对应的是 lcd面板的height 1000 -> 2.118644
    float RealBallHeight(float localHeight)
    {
        // Shifts the local height by 541, then scales it to real height units.
        return (localHeight + 541f) * Height_Convert_Coefficient;
    }

    List<int> GoalBonusState(GoalState state)
    {
        if (isDirty || goalBonusState == null)
        {
            CalculateGoalStatus();
        }
        return goalBonusState;
    }
    void CalculateGoalStatus()
    {
        List<int> statuses = new List<int>(1);
        // The list always starts with STATE_NORMAL, so it is never empty and LastBonusState's
        // last-index read is valid.
        statuses.Add(STATE_NORMAL);

        //add clean status
        if (goalState.collideCount <= environmentConfig.MaxCollideCount)
        {
            statuses.Add(STATE_CLEAN);
            CleanCount++;
            goalState.CleanCount++;
            goalState.StateCleanCount++;
            MaxCleanCount = Math.Max(MaxCleanCount, CleanCount);
        }
        else
        {
            //防止单个出手 cleancount < MaxCleanCount
            CleanCount = 0;
            goalState.CleanCount = 0;
            goalState.StateCleanCount = 0;
        }

        //add long ball status
        if (goalState.maxHeight >= environmentConfig.HeightLimit)
        {
            statuses.Add(STATE_LONG);
            HighDropCount++;
        }

        //add combo status
        if (goalState.CleanCount >= environmentConfig.ComboLimit)
        {
            statuses.Add(STATE_COMBO);
        }

        //注意 放在这个位置 add buzzer status
        if (BSKCore.MonoSingleton<GameController>.Instance.IsComplete())
        {
            statuses.Add(STATE_BUZZER);
        }
        // Counters and score are updated here, and each call appends one time record.
        TotalGoalCount++;
        goalBonusState = statuses;
        SingleShotScore = GoalScore(statuses);
        currentScore += SingleShotScore;
        goalTimeModel.AddRecord(SingleShotScore);
        isDirty = false;
    }

    public int LastBonusState(GoalState state)
    {
        List<int> statuses = GoalBonusState(state);
        return statuses[statuses.Count - 1];
    }

    public void ResetGoalBonusState()
    {
        isDirty = true;
        goalBonusState = null;
        isOnFire = false;
    }

    /// <summary>
    /// Order does not matter, since each status adds its configured score. Example: statuses [1, 2]
    /// with NormalScore 2 and ClearScore 1 give 3, plus EffectScore if the ball is ultimate.
    /// </summary>
    int GoalScore(List<int> statuses)
    {
        int score = 0;

        if (statuses == null)
            return score;

        //求和
        for (int i = statuses.Count - 1; i >= 0; i--)
        {
            switch (statuses[i])
            {
                case STATE_NORMAL:
                    score += environmentConfig.NormalScore;
                    break;

                case STATE_CLEAN:
                    score += environmentConfig.ClearScore;
                    break;

                case STATE_LONG:
                    score += environmentConfig.LongScore;
                    break;

                case STATE_COMBO:
                    score += environmentConfig.ComboScore;
                    break;

                case STATE_BUZZER:
                    score += environmentConfig.BuzzerScore;
                    break;

            }
        }

        //add fire score
        if (goalState.ballEffect == global::Controller.BallEffectState.Utilmate)
        {
            score += environmentConfig.EffectScore;
        }
        return score;
    }


    public string GoalPopupText()
    {
        switch (LastBonusState(goalState))
        {
            case STATE_NORMAL:
                return environmentConfig.NormalString;

            case STATE_CLEAN:
                return environmentConfig.ClearString;

            case STATE_LONG:
                return environmentConfig.LongString;

            case STATE_COMBO:
                return environmentConfig.ComboString;

            case STATE_BUZZER:
                return environmentConfig.BuzzerString;

            // Reached only if the list holds a value outside 1–5.
            default:
                throw new Exception("不确定的进球状态");
        }
    }

    /// <summary>
    /// Clears counters, the time log and the cached list. goalState is kept, so its CleanCount and
    /// StateCleanCount carry over.
    /// </summary>
    public void ReSetData()
    {
        ResetGoalBonusState();
        currentScore = 0;
        CleanCount = 0;
        HighDropCount = 0;
        MaxCleanCount = 0;
        TotalGoalCount = 0;
        if (goalTimeModel != null)
        {
            goalTimeModel.Reset();
        }
    }

    public bool isGoalBeyondNormal()
    {
        return LastBonusState(goalState) >= STATE_CLEAN;
    }
}


[Serializable]
public class GoalState
{
    public float maxHeight;

    public int collideCount;

    public int CleanCount;

    public int StateCleanCount;

    public global::Controller.BallEffectState ballEffect;

    public override string ToString()
    {
        return String.Format("goal state: height-> {0} collideCount -> {1} ballEffect -> {2}", maxHeight, collideCount, ballEffect);
    }

    /// <summary>
    /// All fields are value types, so the copy is independent of the source.
    /// </summary>
    public GoalState Clone()
    {
        var ret = new GoalState();
        ret.maxHeight = maxHeight;
        ret.collideCount = collideCount;
        ret.CleanCount = CleanCount;
        ret.StateCleanCount = StateCleanCount;
        ret.ballEffect = ballEffect;
        return ret;
    }

}

/// <summary>
/// Logs each goal's score with milliseconds elapsed since construction or the last Reset.
/// </summary>
public class GoalTimeModel
{
    public List<GoalTimeRecord> recordList;
    int startTime = 0;
    int CurrentTimeMilliSecond
    {
        // Time.time in seconds scaled to milliseconds and truncated to int.
        get { return (int)(Time.time * 1000f); }
    }
    public double gameTime;

    public GoalTimeModel()
    {
        recordList = new List<GoalTimeRecord>();
        startTime = CurrentTimeMilliSecond;
    }

    public void AddRecord(int score)
    {
        var record = new GoalTimeRecord();
        record.timestamp = CurrentTimeMilliSecond - startTime;
        record.score = score;

        recordList.Add(record);
    }

    public override string ToString()
    {
        // As a side effect, sets gameTime to elapsed seconds, then serializes the records to JSON
        // with LitJson.
        gameTime = Time.time - startTime / 1000.0;
        return LitJson.JsonMapper.ToJson(recordList);
    }

    internal void Reset()
    {
        // Restarts the clock from now and drops all records.
        startTime = CurrentTimeMilliSecond;
        recordList.Clear();
    }
}

public class GoalTimeRecord
{
    public int timestamp;
    public int score;

}
