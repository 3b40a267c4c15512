using System;

namespace RenveVel
{
    /// <summary>
    /// The game's persistent data. Every value lives in PlayerPrefs through LocalPlayPrefs as
    /// common data (not per scene), one key per member named after it, so nothing is kept here
    /// but the run's sign-up state.
    /// </summary>
    public class CommonDataManager : Singleton<CommonDataManager>
    {
        private static LocalPlayPrefs Prefs { get { return LocalPlayPrefs.Instance; } }

        #region User and install

        public string UserId { get { return Prefs.GetValue("UserId", string.Empty); } set { Prefs.Save("UserId", value); } }
        public string UserName { get { return Prefs.GetValue("UserName", string.Empty); } set { Prefs.Save("UserName", value); } }
        public string UserCountry { get { return Prefs.GetValue("UserCountry", string.Empty); } set { Prefs.Save("UserCountry", value); } }
        public string VersionCode { get { return Prefs.GetValue("VersionCode", string.Empty); } set { Prefs.Save("VersionCode", value); } }
        public string MediaSource { get { return Prefs.GetValue("MediaSource", string.Empty); } set { Prefs.Save("MediaSource", value); } }
        public string AppFlyer { get { return Prefs.GetValue("AppFlyer", string.Empty); } set { Prefs.Save("AppFlyer", value); } }
        public string afChannel { get { return Prefs.GetValue("afChannel", string.Empty); } set { Prefs.Save("afChannel", value); } }
        public string campaignId { get { return Prefs.GetValue("campaignId", string.Empty); } set { Prefs.Save("campaignId", value); } }
        public string AfSiteId { get { return Prefs.GetValue("AfSiteId", string.Empty); } set { Prefs.Save("AfSiteId", value); } }

        /// <summary>
        /// 0 while the sign-up is pending, 1 when it answered, -1 when it failed. It belongs to the
        /// run (PlatfromHelper.init sets it on every start), so it is kept here, not in PlayerPrefs.
        /// </summary>
        public int RemoteCallbackState { get; set; }

        /// <summary> JSON of the remote native ad config; empty turns native ads off. </summary>
        public string NativeAdConfig { get { return Prefs.GetValue("NativeAdConfig", string.Empty); } set { Prefs.Save("NativeAdConfig", value); } }

        /// <summary> False until the first start has wiped PlayerPrefs once. </summary>
        public bool IsClearData { get { return Prefs.GetValue("IsClearData", false); } set { Prefs.Save("IsClearData", value); } }

        public bool IsGoodUser { get { return Prefs.GetValue("IsGoodUser", true); } set { Prefs.Save("IsGoodUser", value); } }
        public bool IsNoAdBought { get { return Prefs.GetValue("IsNoAdBought", false); } set { Prefs.Save("IsNoAdBought", value); } }
        public bool IsAllSkinBought { get { return Prefs.GetValue("IsAllSkinBought", false); } set { Prefs.Save("IsAllSkinBought", value); } }
        public bool ShowExitGameInterAds { get { return Prefs.GetValue("ShowExitGameInterAds", true); } set { Prefs.Save("ShowExitGameInterAds", value); } }
        public bool ReconnectEnable { get { return Prefs.GetValue("ReconnectEnable", true); } set { Prefs.Save("ReconnectEnable", value); } }
        public int AdverisementShowCount { get { return Prefs.GetValue("AdverisementShowCount", 0); } set { Prefs.Save("AdverisementShowCount", value); } }

        /// <summary> Coins granted for rating the app. </summary>
        public int RateReward { get { return Prefs.GetValue("RateReward", 100); } set { Prefs.Save("RateReward", value); } }
        public bool hasRateApp { get { return Prefs.GetValue("hasRateApp", false); } set { Prefs.Save("hasRateApp", value); } }

        #endregion

        #region Login and days

        /// <summary> Seconds since 1970 (UTC) of the first start; 0 until then. </summary>
        public long FirstEnterTime { get { return Prefs.GetValue("FirstEnterTime", 0L); } set { Prefs.Save("FirstEnterTime", value); } }

        /// <summary> LoginTimeModel as JSON; empty before the first login check. </summary>
        public string ContinuousGameDays { get { return Prefs.GetValue("ContinuousGameDays", string.Empty); } set { Prefs.Save("ContinuousGameDays", value); } }

        public int OpenGameTimes { get { return Prefs.GetValue("OpenGameTimes", 0); } set { Prefs.Save("OpenGameTimes", value); } }

        /// <summary>
        /// Midnight of the day the daily counters belong to, on the local-clock seconds scale the
        /// callers compare it with (TimeUtils.ConvertDateTimeToUTC of DateTime.Now); 0 before the
        /// first reset.
        /// </summary>
        public long DailyEnterTime { get { return Prefs.GetValue("DailyEnterTime", 0L); } set { Prefs.Save("DailyEnterTime", value); } }

        public int DailySoloPlayCount { get { return Prefs.GetValue("DailySoloPlayCount", 0); } set { Prefs.Save("DailySoloPlayCount", value); } }
        public int DailyPvPPlayCount { get { return Prefs.GetValue("DailyPvPPlayCount", 0); } set { Prefs.Save("DailyPvPPlayCount", value); } }
        public int DailyAdventureCount { get { return Prefs.GetValue("DailyAdventureCount", 0); } set { Prefs.Save("DailyAdventureCount", value); } }
        public int DailyTotalPlayCount { get { return Prefs.GetValue("DailyTotalPlayCount", 0); } set { Prefs.Save("DailyTotalPlayCount", value); } }

        /// <summary> Clears the daily counters and stamps DailyEnterTime with today. </summary>
        public void ResetDailyData()
        {
            DailySoloPlayCount = 0;
            DailyPvPPlayCount = 0;
            DailyAdventureCount = 0;
            DailyTotalPlayCount = 0;
            DailyEnterTime = TimeUtils.Day0(TimeUtils.ConvertDateTimeToUTC(DateTime.Now));
        }

        #endregion

        #region Once per start ("Every*" flags, read then cleared by their callers)

        public bool EveryOpenGame { get { return Prefs.GetValue("EveryOpenGame", true); } set { Prefs.Save("EveryOpenGame", value); } }
        public bool EveryFirstClick { get { return Prefs.GetValue("EveryFirstClick", true); } set { Prefs.Save("EveryFirstClick", value); } }
        public bool EveryEnterStart { get { return Prefs.GetValue("EveryEnterStart", true); } set { Prefs.Save("EveryEnterStart", value); } }

        /// <summary> Sets the once-per-start flags again; called at every start. </summary>
        public void ResetEveryData()
        {
            EveryOpenGame = true;
            EveryFirstClick = true;
            EveryEnterStart = true;
        }

        #endregion

        #region First-time flags

        public bool HadShowGuide { get { return Prefs.GetValue("HadShowGuide", false); } set { Prefs.Save("HadShowGuide", value); } }
        public bool FirstChooseMode { get { return Prefs.GetValue("FirstChooseMode", true); } set { Prefs.Save("FirstChooseMode", value); } }
        public bool FirstChooseAfterUnlock { get { return Prefs.GetValue("FirstChooseAfterUnlock", false); } set { Prefs.Save("FirstChooseAfterUnlock", value); } }
        public bool IsFirstPVP { get { return Prefs.GetValue("IsFirstPVP", true); } set { Prefs.Save("IsFirstPVP", value); } }
        public bool FirstShowEvent { get { return Prefs.GetValue("FirstShowEvent", true); } set { Prefs.Save("FirstShowEvent", value); } }
        public bool ChallengeFirstShowAd { get { return Prefs.GetValue("ChallengeFirstShowAd", false); } set { Prefs.Save("ChallengeFirstShowAd", value); } }

        #endregion

        #region Play counts and scores

        /// <summary> Lifetime games of all modes; 0 marks a new player. </summary>
        public int TotalPlayCount { get { return Prefs.GetValue("TotalPlayCount", 0); } set { Prefs.Save("TotalPlayCount", value); } }
        public int SoloPlayCount { get { return Prefs.GetValue("SoloPlayCount", 0); } set { Prefs.Save("SoloPlayCount", value); } }
        public int PvPPlayCount { get { return Prefs.GetValue("PvPPlayCount", 0); } set { Prefs.Save("PvPPlayCount", value); } }
        public int AdventurePlayCount { get { return Prefs.GetValue("AdventurePlayCount", 0); } set { Prefs.Save("AdventurePlayCount", value); } }
        public int PlaySessions { get { return Prefs.GetValue("PlaySessions", 0); } set { Prefs.Save("PlaySessions", value); } }
        public int GoalsNum { get { return Prefs.GetValue("GoalsNum", 0); } set { Prefs.Save("GoalsNum", value); } }
        public int MaxCombo { get { return Prefs.GetValue("MaxCombo", 0); } set { Prefs.Save("MaxCombo", value); } }

        public int BestScore { get { return Prefs.GetValue("BestScore", 0); } set { Prefs.Save("BestScore", value); } }
        public bool NeedSyncLocalScore { get { return Prefs.GetValue("NeedSyncLocalScore", false); } set { Prefs.Save("NeedSyncLocalScore", value); } }

        /// <summary> The classic world best the score bar runs to after the own best; never 0, it is a divisor. </summary>
        public int WorldHighestScore { get { return Prefs.GetValue("WorldHighestScore", 500); } set { Prefs.Save("WorldHighestScore", value); } }

        /// <summary> Length of a PvP match in seconds. </summary>
        public float PVPTime { get { return Prefs.GetValue("PVPTime", 60f); } set { Prefs.Save("PVPTime", value); } }
        public bool PvPUnLocked { get { return Prefs.GetValue("PvPUnLocked", false); } set { Prefs.Save("PvPUnLocked", value); } }

        public int FreeChestCoins { get { return Prefs.GetValue("FreeChestCoins", 0); } set { Prefs.Save("FreeChestCoins", value); } }

        #endregion

        #region Skins and teams

        public bool HasNewSkin { get { return Prefs.GetValue("HasNewSkin", false); } set { Prefs.Save("HasNewSkin", value); } }

        /// <summary> JSON list of the distinct skin names used; empty counts as none. </summary>
        public string UseDifferentSkinNames { get { return Prefs.GetValue("UseDifferentSkinNames", string.Empty); } set { Prefs.Save("UseDifferentSkinNames", value); } }

        /// <summary> JSON list of the distinct skin names tried; empty counts as none. </summary>
        public string TryDifferentSkinNames { get { return Prefs.GetValue("TryDifferentSkinNames", string.Empty); } set { Prefs.Save("TryDifferentSkinNames", value); } }

        public int TrySkinTimes { get { return Prefs.GetValue("TrySkinTimes", 0); } set { Prefs.Save("TrySkinTimes", value); } }
        public bool MoneyUserFreeBallRefuse { get { return Prefs.GetValue("MoneyUserFreeBallRefuse", false); } set { Prefs.Save("MoneyUserFreeBallRefuse", value); } }
        public bool MoneyUserFreeBallConfirm { get { return Prefs.GetValue("MoneyUserFreeBallConfirm", false); } set { Prefs.Save("MoneyUserFreeBallConfirm", value); } }
        public string CurrentTeamName { get { return Prefs.GetValue("CurrentTeamName", string.Empty); } set { Prefs.Save("CurrentTeamName", value); } }

        #endregion

        #region Levels and events

        /// <summary> Highest unlocked challenge level index; level 1 is open from the start. </summary>
        public int LastUnlockLevel { get { return Prefs.GetValue("LastUnlockLevel", 1); } set { Prefs.Save("LastUnlockLevel", value); } }

        public bool GetPassPlayAdventureLevel(int id)
        {
            return Prefs.GetValue("PassPlayAdventureLevel_" + id, false);
        }

        public void SetPassPlayAdventureLevel(int id, bool pass)
        {
            Prefs.Save("PassPlayAdventureLevel_" + id, pass);
        }

        /// <summary> True on the first call for a level only; the call marks the level as played. </summary>
        public bool IsFirstPlayAdventureLevel(int index)
        {
            bool first = !Prefs.GetValue("PlayAdventureLevel_" + index, false);
            Prefs.Save("PlayAdventureLevel_" + index, true);
            return first;
        }

        /// <summary> True on the first call for a level only; the call marks the level as played. </summary>
        public bool IsFirstPlayChallengeLevel(int index)
        {
            bool first = !Prefs.GetValue("PlayChallengeLevel_" + index, false);
            Prefs.Save("PlayChallengeLevel_" + index, true);
            return first;
        }

        /// <summary> The player's best score in an event; 0 before one is stored. </summary>
        public int getMaxEventScore(string eventId)
        {
            return Prefs.GetValue("MaxEventScore_" + eventId, 0);
        }

        public void setMaxEventScore(string eventId, int score)
        {
            Prefs.Save("MaxEventScore_" + eventId, score);
        }

        #endregion
    }
}
