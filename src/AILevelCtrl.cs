/*
 * Picks the AI's difficulty when a PvP match starts and, if dynamic levelling is on, retunes it
 * from the score gap. The starting level comes from the user's remote config as a random pick, a
 * fixed level or a dynamic start level, or is 1 when no config exists. Each choice goes to the
 * shared AIMode asset through its AIChallengeLevel setter, which in PvP also rewrites the AI's
 * probabilities and idle height.
 */
using UnityEngine;

public class AILevelCtrl : MonoBehaviour {
    public GoalSetting playerGoalSetting;
    public GoalSetting aiGoalSetting;
    public AIMode aiMode;
    private int aiLevel = 6;
    private bool isDynamicLevel;
    private float lastChangeAILevelTime;

    void Start() {
        // Outside PvP nothing is set up, so isDynamicLevel stays false and Update never changes
        // the level.
        if (RenveVel.UserDataManager.Instance.CurrentPattern == BSKGameModel.PvP) {
            InitLevelSetting();
        }
    }

    /// <summary>
    /// 初始化AI等级设置
    /// </summary>
    private void InitLevelSetting() {
        // 如果存在配置文件
        if (RenveVel.UserDataManager.Instance.UserConfig != null && RenveVel.UserDataManager.Instance.UserConfig.AISetting != null) {
            RemoteConfig.AISettings aiConfig = RenveVel.UserDataManager.Instance.UserConfig.AISetting;
            bool randomLevel = aiConfig.is_random_level;
            // 根据是否使用随机等级分别计算指定等级
            if (randomLevel) {
                aiLevel = RandomLevel(aiConfig.random_range);
                isDynamicLevel = false;
                ChangeAILevel(aiLevel);
                return;
            }
            else {
                isDynamicLevel = aiConfig.is_dynamic_level;
                if (isDynamicLevel) {
                    aiLevel = aiConfig.dynamic_start_level;
                }
                else {
                    aiLevel = aiConfig.level;
                }
            }
        }
        else {
            aiLevel = 1;
        }
        ChangeAILevel(aiLevel);
    }

    /// <summary>
    /// 随机获取AI等级
    /// </summary>
    /// <param name="levelRange"></param>
    /// <returns></returns>
    private int RandomLevel(int[] levelRange) {
        if (levelRange != null && levelRange.Length > 0) {
            return levelRange[new System.Random().Next(levelRange.Length)];
        }
        // Without a range the pick is 0 to 9; in PvP the AIMode table treats 0 as level 1.
        return new System.Random().Next(0, 10);
    }

    void Update() {
        if (isDynamicLevel && Time.time - lastChangeAILevelTime > 5) {
            // Integer division truncates toward zero: a player lead of 7 to 1 adds 2, so level 6
            // becomes 8, while a gap of 2 either way changes nothing.
            aiLevel = aiLevel + (playerGoalSetting.currentScore - aiGoalSetting.currentScore) / 3;
            if (aiLevel <= 1) {
                aiLevel = 1;
            }
            if (aiLevel >= 10) {
                aiLevel = 10;
            }
            ChangeAILevel(aiLevel);
            lastChangeAILevelTime = Time.time;
        }
    }

    /// <summary>
    /// 切换AI等级
    /// </summary>
    /// <param name="levelIndex">从1到10</param>
    private void ChangeAILevel(int levelIndex) {
        aiMode.AIChallengeLevel = levelIndex;
    }
}
