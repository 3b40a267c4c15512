/*
 * Configuration asset that also drives start-up. Setup is a coroutine that initializes the
 * network, events, audio, saved data, logging, managers, analytics and ads in a fixed order. It
 * yields one frame between most steps. It must run to its end through a coroutine runner, because
 * stopping early leaves later managers uninitialized. ResetGamePlayState clears the bonus state of
 * both goal settings.
 */
using System;
using System.Collections;
using UnityEngine;
using RenveVel;
using Jalsarix;
using U2;

[CreateAssetMenuAttribute(menuName = "Config/GameSetting")]
public class GameSetting : ScriptableObject
{
    [Header("其他设置")]
    /// <summary> 玩家本局的游戏设置 </summary>
    [Tooltip("玩家计分器")]
    public GoalSetting PlayerGoalSetting;

    /// <summary> AI得分设置，仅限单机模式 </summary>
    [Tooltip("AI计分器")]
    public GoalSetting AIGoalSetting;

    /// <summary> 进球特殊效果相关设置 </summary>
    [Tooltip("进球特殊效果等设置")]
    public EnvironmentConfig EnvironmentConfig;

    [Tooltip("Log过滤等级")]
    private Logger.Loglevels loglevel;

    /// <summary> 环境音源对应的GameObject名称 </summary>
    [Header("音源设置")]
    [Tooltip("环境音源对应的GameObject名称")]
    public string EnvironmentAudioName = "EnvrionmentAudio";

    /// <summary> 玩家音源对应的GameObject名称 </summary>
    [Tooltip("玩家音源对应的GameObject名称")]
    public string PlayerAudioName = "PlayerAudio";

    /// <summary> AI音源对应的GameObject名称 </summary>
    [Tooltip("AI音源对应的GameObject名称")]
    public string AIAudioName = "AIAudio";

    /// <summary>
    /// Looks up the scene's audio objects by the configured name fields.
    /// </summary>
    private void SetupAudioSetting()
    {
        // GameObject.Find matches only active objects by exact name. If an object is missing it
        // returns null, GetComponent throws, and Setup stops at this step.
        AudioSource environmentAudio = GameObject.Find(EnvironmentAudioName).GetComponent<AudioSource>();
        AudioSource playerAudio = GameObject.Find(PlayerAudioName).GetComponent<AudioSource>();
        AudioSource aiAudio = GameObject.Find(AIAudioName).GetComponent<AudioSource>();
        SoundController.Instance.SetupAudioResource(environmentAudio, playerAudio, aiAudio);
    }

    private void SetupRecordData()
    {
        // Saved values are reset first. Then a one-time wipe of all PlayerPrefs runs while
        // IsClearData is false and sets it true, so later launches skip the wipe.
        CommonDataManager.Instance.ResetEveryData();

        //Clear Data
        if (!CommonDataManager.Instance.IsClearData)
        {
            PlayerPrefs.DeleteAll();
            CommonDataManager.Instance.IsClearData = true;
        }

        //每日数据更新
        long today = TimeUtils.ConvertDateTimeToUTC(DateTime.Now);
        // When the stored DailyEnterTime falls on a different day from now, daily data and the
        // open-game count restart at zero.
        if (!TimeUtils.isSameDay(CommonDataManager.Instance.DailyEnterTime, today))
        {
            CommonDataManager.Instance.ResetDailyData();
            CommonDataManager.Instance.OpenGameTimes = 0;
        }
    }

    /// <summary> 日志等级配置 </summary>
    private void SetUpLogLevel()
    {
        Logger.LogLevel = (AppConfig.PrintLog) ? Logger.Loglevels.Verbose : Logger.Loglevels.Assert;
    }

    private void SetupEventConfig()
    {
        CommonDataManager.Instance.VersionCode = Application.version;
        // Each later non-empty source overrides the earlier ones, in the order default, platform
        // channel, AppFlyer, then MediaSource. With channel "x", an empty AppFlyer and MediaSource
        // "y", the result is "y". Only the exact empty string counts as unset.
        string channelName = "default-channel";
        string platformChannel = AndroidHelper.Instance.getChannelName();
        if (platformChannel != string.Empty)
        {
            channelName = platformChannel;
        }
        if (CommonDataManager.Instance.AppFlyer != string.Empty)
        {
            channelName = CommonDataManager.Instance.AppFlyer;
        }
        if (CommonDataManager.Instance.MediaSource != string.Empty)
        {
            channelName = CommonDataManager.Instance.MediaSource;
        }

        EventLogger.Instance.Init(channelName);
        // The media_source event is logged after the logger is initialized, and only when
        // MediaSource supplied the channel.
        if (CommonDataManager.Instance.MediaSource != string.Empty)
        {
            EventLogger.Instance.LogEvent("media_source", "action", channelName);
        }
    }

    public IEnumerator Setup(GameObject gameObject)
    {
        SetupNetworkManager();
        EventManager.Instance.Init();
        // The native ad placements come with the remote config.
        Singleton<BSKCore.NotificationController>.Instance.AddNotificationListener((uint)EventId.InitFinish, notific => new SSNativeAdsInitializer());
        yield return null;
        SetupAudioSetting();
        yield return null;
        SetupRecordData();
        yield return null;
        SetUpLogLevel();
        yield return null;
        UnityMainThreadDispatcher.Instance();
        yield return null;
        UserDataManager.Instance.Init();
        yield return null;
        CoinManager.Instance.init();
        yield return null;
        FreeBallManager.Instance.Init();
        yield return null;
        AILevelRecord.Instance.Init();
        yield return null;
        SetupEventConfig();
        yield return null;
        new FacebookPlugin().Awake();
        yield return null;
        new AppsFlyerPlugin().Init();
        yield return null;
        // EveryOpenGame works as a one-shot flag: open_game is logged and the flag is cleared, so
        // the event fires again only after something sets it true.
        if (CommonDataManager.Instance.EveryOpenGame)
        {
            EventLogger.Instance.LogEvent("open_game", "action", "open");
            CommonDataManager.Instance.EveryOpenGame = false;
        }
        yield return null;
        // The coin count is set to 200, not increased by 200, on every launch while TotalPlayCount
        // is still 0.
        if (CommonDataManager.Instance.TotalPlayCount == 0)
        {
            CoinManager.Instance.CoinCount = 200;
        }

        AdReportUtil.InitGiftFireTrack();
    }

    private void SetupNetworkManager()
    {
        NetworkManager.Instance.Init();
    }

    /// <summary> 游戏状态重置 </summary>
    public void ResetGamePlayState()
    {
        // Both goal settings must be assigned in the asset. A missing AIGoalSetting throws before
        // the player's state is reset.
        AIGoalSetting.ResetGoalBonusState();
        PlayerGoalSetting.ResetGoalBonusState();
    }
}
