/// <summary>
/// Message ids must stay unique; GOAL and TIME_OUT are int while the others are uint.
/// </summary>
public class NotificationConst
{
    /// <summary> 消毁主菜单UI </summary>
    public const uint DESTROY_MAIN_VIEW = 1u;
    /// <summary> 进球消息 </summary>
    public const int GOAL = 7;
    /// <summary> 局部游戏结束 </summary>
    public const int TIME_OUT = 8;
    /// <summary> 消毁则分页UI </summary>
    public const uint DESTROY_COMPARE_VIEW = 10u;
    /// <summary> 检查游戏超时 </summary>
    public const uint CHECK_TIME_OUT = 11u;
    /// <summary> 继续游戏 </summary>
    public const uint CONTINUE_TO_PLAY = 12u;
    /// <summary> 激活进球反馈 </summary>
    public const uint GOAL_ABOVE_CLEAN = 13u;
    /// <summary> 解锁新篮球皮肤 </summary>
    public const uint UNLOCK_NEW_BALL = 14u;
    /// <summary> 解锁下一关提醒 </summary>
    public const uint UNLOCK_NEXT = 15u;
    /// <summary> AI进行出手 </summary>
    public const uint AI_SHOOT = 16u;
    /// <summary> AI角色交换 </summary>
    public const uint AI_Switch = 17u;
    /// <summary> AI检测障碍概率 </summary>
    public const uint AI_IfDetectBarrier = 18u;
    /// <summary> AI检测进球概率 </summary>
    public const uint AI_IfDetectGoal = 19u;
    /// <summary> 玩家进球 </summary>
    public const uint PLAYER_GOAL = 20u;
    /// <summary> 开始播放教学动画 </summary>
    public const uint SHOW_GUIDE_HAND = 21u;
    /// <summary> 教学结束 </summary>
    public const uint END_WARM_UP = 22u;
    /// <summary> 教学结束 </summary>
    public const uint CLOSE_GUIDE_ANIMATION = 23u;
    /// <summary> 延迟锁定 </summary>
    public const uint DELAY_DESTROY = 24u;
    /// <summary> PVP超时 </summary>
    public const uint PVP_TIMEOUT = 25u;
    /// <summary> 登陆流程结束 </summary>
    public const uint LOGIN_COMPLETE = 26u;
    /// <summary> 皮肤背景更新 </summary>
    public const uint BG_UPDATE = 27u;
    /// <summary> 刷新评级星星 </summary>
    public const uint REFRESH_STAR = 28u;
    /// <summary> 单纯的显示 </summary>
    public const uint SHOW = 30u;
    /// <summary> 单纯的隐藏 </summary>
    public const uint HIDE = 31u;
    /// <summary> 更新皮肤 </summary>
    public const uint UPDATESKIN = 32u;
    /// <summary> 消毁 </summary>
    public const uint DESTROY = 33u;
    /// <summary> 胜利爆炸 </summary>
    public const uint EXPLODE = 34u;
    /// <summary> 关闭 </summary>
    public const uint ESCAPE = 35u;
    /// <summary> 无广告 </summary>
    public const uint NO_ADS_BOUGHT = 36u;
    /// <summary> PVP 重连 </summary>
    public const uint RECONNECT = 37u;
    /// <summary> 获取新皮肤 </summary>
    public const uint ACQUIRE_BALL = 38u;
    /// <summary> free抽奖动画完成 </summary>
    public const uint FREE_CHEST_FINISHED = 40u;
    /// <summary> 刷新排行榜 </summary>
    public const uint REFRESH_LEADERBOARD = 41u;
    /// <summary> 刷新活动榜 </summary>
    public const uint REFRESH_EVENTBOARD = 42u;
    /// <summary> 个数改变 </summary>
    public const uint COIN_CHANGE = 43u;
    /// <summary> iap 动画播放完成 </summary>
    public const uint IAP_ANIM_DONE_CALLBACK = 44u;
    /// <summary> iap 超时动画播放完成 </summary>
    public const uint GET_TIME_OUT_BUY_COINS_VIEW_CLOSE_TIME = 45u;
    /// <summary> 背景颜色变更 </summary>
    public const uint Background_Destroy = 46u;
    /// <summary> 疲劳度相关 </summary>
    public const uint OVERLAY_CTRL = 47u;
    /// <summary> 比分修改 </summary>
    public const uint SCORE_UPDATE = 48u;
    /// <summary> 活动加载完成 </summary>
    public const uint EVENT_GUIDE_FINISH = 49u;
    /// <summary> 皮肤预览 </summary>
    public const uint SKIN_PREVIEW = 50u;
    /// <summary> Destroys the objects that carry SelfDestroy: the same id as DESTROY. </summary>
    public const uint ENEMY_DESTROY_NOTIFIC = DESTROY;
    /// <summary> The save-me dialogs' names: revive continues the game, the score view ends it. </summary>
    public const uint REVIVE = CONTINUE_TO_PLAY;
    public const uint ENTER_SCORE_VIEW_NOTIFIC = (uint)TIME_OUT;
    /// <summary> SelfHide's: hidden when the clock runs out, shown again on a revive. </summary>
    public const uint BEFORE_DIED_NOTIFIC = CHECK_TIME_OUT;
    public const uint REVIVE_NOTIFIC = CONTINUE_TO_PLAY;
    /// <summary> The stars': a new one after each goal (REFRESH_STAR); the two others are their own. </summary>
    public const uint GenerateStar = REFRESH_STAR;
    public const uint CollectStar = 54u;
    public const uint GameOverSuccess = 55u;
}
