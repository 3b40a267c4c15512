/// <summary>
/// Plain string names for views, dialogs and animations, kept as constants so every caller shares
/// one spelling. Because they are const, the values are compiled into each place that uses them, so
/// every assembly that reads a value must be rebuilt after it is edited. Most values are the
/// constant's name written in PascalCase. The entries commented below differ, which matters when
/// searching by value.
/// </summary>
public class PrefabConst
{
    public const string PVP_VIEW = "PvPView";
    public const string CLASSIC_VIEW = "ClassicView";
    public const string PAUSE_VIEW = "PauseView";
    public const string SHOOT_VIEW = "ShootView";
    public const string GUIDE_VIEW = "GuideView";
    public const string GUIDE_SHOOT_VIEW = "GuideShootView";
    public const string TIME_OUT_VIEW = "TimeOutView";
    public const string WIN_VIEW = "WinView";
    public const string HOME_VIEW = "HomeView";
    public const string SETTING_VIEW = "SettingView";
    public const string SKIN_VIEW = "SkinView";
    public const string PRIZE_VIEW = "PrizeView";
    public const string CLASSIC_TIME_OUT_VIEW = "ClassicTimeOutView";
    public const string EVENT_TIME_OUT_VIEW = "EventTimeOutView";
    public const string PVP_SCORE_VIEW = "PVPScoreView";
    public const string CLASSIC_SCORE_VIEW = "ClassicScoreView";
    public const string EVENT_SCORE_VIEW = "EventScoreView";
    public const string PVP_LOADING_VIEW = "PVPLoadingView";
    /// <summary>
    /// The value has no PVP prefix.
    /// </summary>
    public const string PVP_WARMUP_VIEW = "WarmUpView";
    public const string CHOOSE_TEAM_VIEW = "ChooseTeamView";
    public const string CHOOSE_TEAM_CONFIRM_VIEW = "ChooseTeamConfirmView";
    public const string UNLOCK_SKIN_DIALOG = "SkinDialog";
    public const string COIN_UNLOCK_SKIN_DIALOG = "SkinCoinUnlockDialog";
    public const string SKIN_UNLOCKED_VIEW = "SkinUnlockView";
    /// <summary>
    /// Second variant of SkinUnlockView, told apart only by its suffix.
    /// </summary>
    public const string SKIN_UNLOCKED_VIEW_2 = "SkinUnlockView_2";
    public const string LIGHTNING_ANIMATION = "Lightning_Animation";
    public const string METEOR_FLY = "MeteorFly";
    /// <summary>
    /// The value reads RewardBallSkinView, not the constant's word order.
    /// </summary>
    public const string GUIDE_REWARD_BALL_SKIN = "RewardBallSkinView";
    /// <summary>
    /// The value is written as a single word.
    /// </summary>
    public const string BACK_GROUND = "Background";
    public const string CHALLENGE_VIEW = "ChallengeView";
    public const string CHALLENGE_DIALOG = "ChallengeDialog";
    public const string CHALLENGE_SCORE_VIEW = "ChallengeScoreView";
    public const string ADVENTURE_BACKGROUND_VIEW = "AdventureBgView";
    public const string ADVENTURE_VIEW = "AdventureView";
    public const string ADVENTURE_TIMEOUT_VIEW = "AdventureTimeOutView";
    public const string ADVENTURE_DIALOG = "AdventureDialog";
    public const string ADVENTURE_SCORE_VIEW = "AdventureScoreView";
    public const string START_VIEW = "StartView";
    public const string LOADING_DIALOG = "LoadingDialog";
    public const string NATIVE_AD_VIEW = "NativeAdView";
    public const string RECONNECT_VIEW = "ReconnectView";//pvp断线重连
    public const string EVENT_VIEW = "EventView";
    public const string EVENT_ACTIVITY_VIEW = "EventActivityView";
    public const string NAME_CHANGE_VIEW = "NameChangeView";
    /// <summary>
    /// The value says Input where the constant says Change.
    /// </summary>
    public const string TOP_NAME_CHANGE_VIEW = "TopNameInputView";
    public const string BUY_COINS_VIEW = "BuyCoinsView";
    public const string COIN_ANIMATION_VIEW = "CoinsAnimationView";
    public const string TIME_OUT_BUY_COINS_VIEW = "TimeOutBuyCoinsView";
    /// <summary>
    /// The value is RateRewardView, with no Us in it.
    /// </summary>
    public const string RATE_US_VIEW = "RateRewardView";
    public const string COIN_VIEW = "CoinView";
    public const string SAVE_ME_DIALOG = "SaveMeDialog";
    public const string EVENT_GUIDE_VIEW = "EventGuideView";
    /// <summary>
    /// From here on, the constant names leave the all-caps style and match, or nearly match, their
    /// values.
    /// </summary>
    public const string Event_DIALOG = "EventDialog";
    public const string SpecialSkinUnlockDialog = "SpecialSkinUnlockDialog";
    public const string RandomSkinUnlockDialog = "RandomSkinUnlockDialog";
}
