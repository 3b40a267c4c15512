/*
 * End-of-level result popup. InitView builds a fresh AdventureGameRecord for the current level,
 * scoring it from this view's own GoalSetting and star counter by type. It marks the level passed
 * on a win and stores the record on the level and in AdventureManager, then shows win or loss
 * text, color and sound. The base class runs the queued actions in order: a 2 s wait added here,
 * the common actions, then a return to the menu.
 */
using RenveVel;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using BSKCore;

public class AdventureScoreView : BaseScoreView
{
    protected override void BeforeCommonAction()
    {
        // WaitForShowAd holds the chain for 2 s, then PerformNextAction continues it.
        AddAction(WaitForShowAd);
    }

    protected override void AfterCommonAction()
    {
        AddAction(ReturnToMenu);
    }

    protected override String AdCallbackLocation
    {
        get
        {
            return "adventure_end-";
        }
    }

    private const string TAG = "adventure_score";

    private const float ANIMATION_DURATION = .4f;

   [SerializeField]
    private Text _ResultText;

    [SerializeField]
    private GoalSetting playerGoalSetting;

    private AdventureLevel adventureLevel;

    private AdventureGameRecord gameRecord;

    [SerializeField]
    private IntVariable collectStarNum;

    [SerializeField]
    private Color _SuccessColor;

    [SerializeField]
    private Color _FailColor;

    Coroutine coroutine;

    protected override void InitView()
    {
        // LoadData must run first, since it creates the gameRecord that ShowResultView reads.
        LoadData();
        ShowResultView();
    }

    /// <summary>
    /// Logs pause_game each time the app pauses while this view exists.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            Singleton<EventLogger>.Instance.LogEvent("pause_game", "action", TAG);
        }
    }

    private void OnDestroy()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    /// <summary>
    /// 显示游戏结果状态
    /// </summary>
    private void ShowResultView()
    {
        if (gameRecord.isWin)
        {
            ShowWinTheme();
        }
        else
        {
            ShowLoseTheme();
        }
    }

    /// <summary>
    /// 显示胜利游戏状态界面
    /// </summary>
    private void ShowWinTheme()
    {
        _ResultText.text = "CHALLENGE\nCOMPLETED";
        _ResultText.color = _SuccessColor;
        Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.LevelCompleted);

        SoundController.Instance.PlayWin();
    }

    /// <summary>
    /// 显示失败游戏状态界面
    /// </summary>
    private void ShowLoseTheme()
    {
        _ResultText.text = "CHALLENGE\nFAILED";
        _ResultText.color = _FailColor;
        SoundController.Instance.PlayLose();
    }

    /// <summary>
    /// 加载玩家数据
    /// </summary>
    private void LoadData()
    {
        adventureLevel = AdventureManager.Instance.CurrentLevel;

        gameRecord = new AdventureGameRecord
        {
            LevelIndex = adventureLevel.AdventureSetting.ID,
            TargetePoint = adventureLevel.AdventureSetting.TargetValue,
            PlayTime = DateTime.Now,
            Type = adventureLevel.AdventureSetting.Type
        };

        // Points are filled in before the win flag is checked and before the record is stored.
        UpdateGameRecord(gameRecord);

        if (gameRecord.isWin)
        {
            // The pass flag is written only on the first win and never cleared on a loss.
            if (!Singleton<CommonDataManager>.Instance.GetPassPlayAdventureLevel(adventureLevel.AdventureSetting.ID))
            {
                Singleton<CommonDataManager>.Instance.SetPassPlayAdventureLevel(adventureLevel.AdventureSetting.ID, true);
            }
        }

        // LogEvent reads isWin back from the level.
        adventureLevel.GameRecord = gameRecord;

        AdventureManager.Instance.UpdateLevelRecord(gameRecord);
    }

    /// <summary>
    /// Logs the view, network reachability as 1 or 0, the ad status, and the outcome as ID plus
    /// _completed or _failed: level 3 won gives 3_completed.
    /// </summary>
    protected override void LogEvent()
    {
        Singleton<EventLogger>.Instance.LogEvent(TAG, "action", "show");
        Singleton<EventLogger>.Instance.LogEvent("internet_when_result", "result"
                   , Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");

        EventLogger.ReportAdStatus(TAG);

        Singleton<EventLogger>.Instance.LogEvent("solo_challenge_result", "result", adventureLevel.AdventureSetting.ID + "_" + (adventureLevel.GameRecord.isWin ? "completed" : "failed"));
        // play_adventure is logged only when the attempt scored and CommonDataManager reports the
        // level as first played.
        if (gameRecord.AdventurePoint > 0 && Singleton<CommonDataManager>.Instance.IsFirstPlayAdventureLevel(gameRecord.LevelIndex))
        {
            Singleton<EventLogger>.Instance.LogEvent("play_adventure", "action", "" + gameRecord.LevelIndex);
        }
    }

    private IEnumerator WaitAnimationEnd()
    {
        // 0.4 × 5 = 2 seconds of scaled time.
        yield return new WaitForSeconds(ANIMATION_DURATION * 5);

        PerformNextAction();
    }

    private void WaitForShowAd()
    {
        StartCoroutine(WaitAnimationEnd());
    }

    public void NoAdClick(GameObject gameObject)
    {
        // Logs the tap and goes straight to the menu instead of waiting for the chain.
        Singleton<SoundController>.Instance.PlayButtonPress();

        Singleton<EventLogger>.Instance.LogEvent(TAG, "action", "ClickNoAd");

        ReturnToMenu();
    }

    /// <summary>
    /// 返回菜单
    /// </summary>
    private void ReturnToMenu()
    {
        WindowUtil.CloseWindow(this.gameObject);
        BSKSceneManager.LoadMenuScene();
    }

    /// <summary>
    /// 结果文本
    /// </summary>
    /// <returns></returns>
    private string ResultText()
    {
        // TapPlay shows two decimals, so 7.5 gives 7.50. For Combo this uses CleanCount and for
        // Basketful currentScore, while UpdateGameRecord stores MaxCleanCount and TotalGoalCount
        // for those types.
        string result = string.Empty;

        switch (adventureLevel.AdventureSetting.Type)
        {
            case AdventureType.CountLimit:
                result = playerGoalSetting.currentScore.ToString();
                break;
            case AdventureType.DarkNight:
                result = playerGoalSetting.currentScore.ToString();
                break;
            case AdventureType.LongTime:
                result = playerGoalSetting.currentScore.ToString();
                break;
            case AdventureType.TapPlay:
                result = playerGoalSetting.goalState.maxHeight.ToString("0.00");
                break;
            case AdventureType.Combo:
                result = playerGoalSetting.CleanCount.ToString();
                break;
            case AdventureType.FromDowntown:
                result = playerGoalSetting.HighDropCount.ToString();
                break;
            case AdventureType.Star:
                result = collectStarNum.Value.ToString();
                break;
            case AdventureType.Basketful:
                result = playerGoalSetting.currentScore.ToString();
                break;
            default:
                if (AppConfig.Debug)
                    throw new UnityException("未定义的AdventureType");
                break;
        }
        return result;
    }

    private void UpdateGameRecord(AdventureGameRecord adventureGameRecord)
    {
        // Same type-to-metric mapping as AdventureBgView.UpdateGameRecord; unknown types throw
        // only under AppConfig.Debug, otherwise AdventurePoint is left unchanged.
        switch (adventureLevel.AdventureSetting.Type)
        {
            case AdventureType.CountLimit:
            case AdventureType.DarkNight:
            case AdventureType.LongTime:
                adventureGameRecord.AdventurePoint = playerGoalSetting.currentScore;
                break;
            case AdventureType.TapPlay:
                adventureGameRecord.AdventurePoint = playerGoalSetting.goalState.maxHeight;
                break;
            case AdventureType.Combo:
                adventureGameRecord.AdventurePoint = playerGoalSetting.MaxCleanCount;
                break;
            case AdventureType.FromDowntown:
                adventureGameRecord.AdventurePoint = playerGoalSetting.HighDropCount;
                break;
            case AdventureType.Star:
                adventureGameRecord.AdventurePoint = collectStarNum.Value;
                break;
            case AdventureType.Basketful:
                adventureGameRecord.AdventurePoint = playerGoalSetting.TotalGoalCount;
                break;
            default:
                if (AppConfig.Debug)
                    throw new UnityException("未定义的AdventureType");
                break;
        }

    }
}
