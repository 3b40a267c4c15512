/*
 * Shared asset holding the AI's tuning: module prefabs, throw timing, attack geometry, idle height
 * and three probabilities for shot detection, barrier detection and quick turning. It keeps one
 * difficulty level for PvP and one for Challenge, and each read or write picks between them by the
 * user's current game mode. In PvP, setting the level also overwrites the three probabilities and
 * IdleHeightOffset from a ten-row table; in Challenge, setAIChallengeLevel copies the
 * probabilities from a challenge level's row instead. ResetState restores per-round state between
 * rounds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Config/AI Config")]
public class AIMode : ScriptableObject {
    public Vector2 ForceVectorAI;

    [Header("AI Module")]
    public GameObject DetectionPrefab;
    public GameObject AttackPrefab;
    public GameObject IdlePrefab;
    public GameObject BarrierPrefab;

    [Header("Comon Setting")]
    public FloatVariable ThrowInterval;
    public bool HasBarrier = false;

    [Header("AIChallenge难度等级")]
    [SerializeField]
    private int aiChallengeLevel = 0;

    /* ****************
     * 以下为玩法相关
     * ****************/
    [Header("Physic Setting")]
    public int mass = 1;
    [Header("Idle Setting")]
    public float IdleInterval = 0.346f;
    public float DefaultIdleHeightOffset = 286f;
    /// <summary>
    /// Changed by the PvP level table and put back to DefaultIdleHeightOffset by ResetState; the
    /// table's highest value, 267, is still below the default of 286.
    /// </summary>
    public float IdleHeightOffset = 286f;
    [Header("Attack Setting")]
    public float AttackInterval = 12f / 30f;
    public float AttackRange = 100f;
    public float AttackAngle = 60f;
    [Header("Barrier Setting")]
    public float BarrierResumeInterval = 12f / 30f;

    [Space]
    [Header("AIpvp难度等级")]
    [SerializeField]
    private int aIPVPLevel = 10;
    //策划的数值配置
    [Header("AI检测进球概率")]
    public double AIShootDetectProb = 0.99f;
    [Header("AI检测障碍概率")]
    public double AIBarrierDetectProb = 0.99f;
    [Header("AI快速转向概率")]
    public double AISmartProb = 0.99f;

    /// <summary>
    /// 外部访问AI难度等级
    /// </summary>
    public int AIChallengeLevel {
        // Any mode other than PvP reads the Challenge level.
        get {
            if (RenveVel.UserDataManager.Instance.CurrentPattern == BSKGameModel.PvP) {
                return aIPVPLevel;
            }
            else if (RenveVel.UserDataManager.Instance.CurrentPattern == BSKGameModel.Challenge) {
                return aiChallengeLevel;
            }
            return aiChallengeLevel;
        }
        // In modes other than PvP and Challenge the assigned value is dropped.
        set {
            if (RenveVel.UserDataManager.Instance.CurrentPattern == BSKGameModel.PvP) {
                // Only PvP applies the probability table here; Challenge just stores the number
                // and gets its probabilities from setAIChallengeLevel.
                SetAILevel(value);
                aIPVPLevel = value;
            }
            else if (RenveVel.UserDataManager.Instance.CurrentPattern == BSKGameModel.Challenge) {
                aiChallengeLevel = value;
            }
        }
    }

    /// <summary>
    /// Takes the AI odds of a challenge level's AI row.
    /// </summary>
    public void setAIChallengeLevel(RenveVel.ChallengeLevel level) {
        // Only the three probabilities change on this path; IdleHeightOffset keeps its current
        // value.
        AIShootDetectProb = level.AILevelModel.aiShootDetectProb;
        AIBarrierDetectProb = level.AILevelModel.aiBarrierDetectProb;
        AISmartProb = level.AILevelModel.aiSmartProb;
    }

    /// <summary>
    /// 重置投篮计时、障碍和待机高度
    /// </summary>
    public void ResetState() {
        // This is the same FloatVariable that AttackCtrl stores as lastThrowTime, so resetting
        // here also clears the recorded last throw time.
        ThrowInterval.Value = 0;
        HasBarrier = false;
        IdleHeightOffset = DefaultIdleHeightOffset;
    }

    /// <summary>
    /// 设置每一关AI等级
    /// </summary>
    /// <param name="num"></param>
    private void SetAILevel(int num) {
        // 限制num范围1-10
        if (num <= 0) {
            num = 1;
        }
        if (num > 10) {
            num = 10;
        }
        // Each probability steps in thirds from 0.33 to 0.99, and IdleHeightOffset rises by 13 per
        // level, from 150 at level 1 to 267 at level 10 (150 + 13 × 9).
        switch (num) {
            // 1
            case 1:
                AIShootDetectProb = 0.33f;
                AIBarrierDetectProb = 0.33f;
                AISmartProb = 0.33f;
                IdleHeightOffset = 150f;
                break;
            // 2
            case 2:
                AIShootDetectProb = 0.33f;
                AIBarrierDetectProb = 0.33f;
                AISmartProb = 0.66f;
                IdleHeightOffset = 163f;
                break;
            // 3
            case 3:
                AIShootDetectProb = 0.33f;
                AIBarrierDetectProb = 0.66f;
                AISmartProb = 0.99f;
                IdleHeightOffset = 176f;
                break;
            // 4
            case 4:
                AIShootDetectProb = 0.66f;
                AIBarrierDetectProb = 0.33f;
                AISmartProb = 0.33f;
                IdleHeightOffset = 189f;
                break;
            // 5
            case 5:
                AIShootDetectProb = 0.66f;
                AIBarrierDetectProb = 0.33f;
                AISmartProb = 0.66f;
                IdleHeightOffset = 202f;
                break;
            // 6
            case 6:
                AIShootDetectProb = 0.66f;
                AIBarrierDetectProb = 0.33f;
                AISmartProb = 0.99f;
                IdleHeightOffset = 215f;
                break;
            // 7
            case 7:
                AIShootDetectProb = 0.66f;
                AIBarrierDetectProb = 0.66f;
                AISmartProb = 0.66f;
                IdleHeightOffset = 228f;
                break;
            // 8
            case 8:
                AIShootDetectProb = 0.66f;
                AIBarrierDetectProb = 0.99f;
                AISmartProb = 0.66f;
                IdleHeightOffset = 241f;
                break;
            // 9
            case 9:
                AIShootDetectProb = 0.99f;
                AIBarrierDetectProb = 0.66f;
                AISmartProb = 0.66f;
                IdleHeightOffset = 254f;
                break;
            // 10
            case 10:
                AIShootDetectProb = 0.99f;
                AIBarrierDetectProb = 0.99f;
                AISmartProb = 0.99f;
                IdleHeightOffset = 267f;
                break;
        }
    }
}
