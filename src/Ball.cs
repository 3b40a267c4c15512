/*
 * Drives one basketball in a 2D Unity game. Trigger callbacks track whether the ball fell through
 * the ring trigger and then the net trigger; when both are seen, the ball is slowed in the net and
 * a goal notification is broadcast. Collision callbacks count ring and backboard hits (debounced)
 * and play impact sounds scaled by a clamped speed. Each frame, Update wraps the ball to the
 * opposite side when it leaves the screen moving outward, tracks the shot's peak height and, once
 * the round is complete, may slow time and open a save-me popup. Init must run before Update or
 * any callback, because they use the rigidbody, ring and images it caches; the three effect
 * objects come from one of the Setup methods and are switched by the Enter*Status methods.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Ball : MonoBehaviour
{
    /// <summary>
    /// The two trigger names are compared with other.gameObject.name; RING, NET, FLOOR and BOARD
    /// are compared with tags in OnCollisionEnter2D, and RING also locates the ring object in Init.
    /// </summary>
    private const string TRIGGER_RING = "triggerRing";

    private const string TRIGGER_NET = "triggerNet";

    private const string RING = "ring";

    private const string NET = "net";

    private const string FLOOR = "floor";

    private const String BOARD = "board";

    [HideInInspector]
    public UnityEngine.UI.Image BallEffectImage;   //本体特效

    [HideInInspector]
    public UnityEngine.UI.Image BallFigureImage;   //本体图片

    //三种粒子特效
    [HideInInspector]
    public GameObject StartBallEffect;
    [HideInInspector]
    public GameObject BonusBallEffect;
    [HideInInspector]
    public GameObject UltimateBallEffect;

    //碰撞计数间隔时间 ， 防止碰撞重复计数的问题
    private const float Delta_Collider_Time = 0.1f;

    public static String lastGoalBallName = "ball_2D";                         //持有该球状态

    //判断是否是AI的球
    public static string TAG_AI = "ai_ball";

    /// <summary>
    /// These are static fields, not constants, so they are shared by every ball; comparing TAG with
    /// TAG_PLAYER picks the player or AI variant of each impact sound.
    /// </summary>
    public static string TAG_PLAYER = "player_ball";

    /// <summary>
    /// 标志位
    /// </summary>
    private bool passedRing;
    /// <summary>
    /// passedRing and passedNet are cleared only in SetGoaled, so a goal needs both to have been
    /// set since the last goal.
    /// </summary>
    private bool passedNet;
    private bool upNet;

    /// <summary>
    /// Static, so one popup serves all balls; Update sets it so the popup opens only once.
    /// </summary>
    public static bool isSaveMeDialogShow = false;   //标志框是否显示

    /// <summary>
    /// Any value other than TAG_PLAYER makes every impact sound call pass false for the player
    /// flag.
    /// </summary>
    [HideInInspector]
    public string TAG = TAG_PLAYER;          //目标球的标志

    /// <summary>
    /// Init calls Initialize on it, and the Enter*Status methods write its goalState.
    /// </summary>
    public GoalSetting goalSetting;
    /// <summary>
    /// Optional: it is null-checked, then zeroed on a goal and on a side switch.
    /// </summary>
    public IntVariable aiHitBarrierCount;

    //碰撞次数
    [HideInInspector]
    public int collideCount = 0;
    //投蓝高度
    [HideInInspector]
    public float maxHeight = 0f;

    //上次碰撞时间
    private float lastColliderTime;
    //自身刚体
    private Rigidbody2D _BallRigidbody2D;

    //临时对象
    private GameObject _ParticleSystem = null;

    private GameObject _ParticleSystem_tll = null;

    //球子对象
    private Dictionary<string, GameObject> allObjects = null;

    /// <summary>
    /// Public, but Init overwrites it with the object tagged RING.
    /// </summary>
    public GameObject _Ring;

    private void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Converting screen x = Screen.width + 40 gives a world point 40 pixels past the right
        // edge. The velocity test lets a wrapped ball, which keeps moving inward, avoid being sent
        // straight back.
        if (transform.position.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 40, 0, 0)).x)
        {
            if (_BallRigidbody2D.velocity.x > 0)
            {
                StartCoroutine(SwitchSide());
            }
        }

        // The left limit is the negated right limit, so it mirrors the right edge around world x =
        // 0.
        if (transform.position.x < -Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 40, 0, 0)).x)
        {
            if (_BallRigidbody2D.velocity.x < 0)
            {
                StartCoroutine(SwitchSide());
            }
        }

        //检查最大高度
        if (MonoSingleton<GameController>.Instance.IsPlaying && Input.GetMouseButtonDown(0))
        {
            // A click during play restarts the measurement at the current height. The following
            // check updates only while falling, so the peak is taken on the first falling frame: a
            // ball topping out at 5.0 and next seen at 4.98 records 4.98.
            maxHeight = transform.localPosition.y;
        }

        if (_BallRigidbody2D.velocity.y < 0)
        {
            if (transform.localPosition.y > maxHeight)
            {
                maxHeight = transform.localPosition.y;
            }
        }

        // PvP and Guide return here; they end through the floor collision instead.
        if (MonoSingleton<GameController>.Instance.IsComplete())
        {
            if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.PvP ||
                Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Guide)
            {
                return;
            }

            // The slow-down starts only when the ball is more than 2 units below the ring and not
            // rising faster than 1 unit/s.
            if (transform.position.y < _Ring.transform.position.y - 2f)
            {
                if (_BallRigidbody2D.velocity.y <= 1f && Time.timeScale != 0)
                {
                    // Time.deltaTime is itself scaled, so each step shrinks. At 60 fps the first
                    // step is 1 → 0.5075; the next uses t ≈ 0.25, giving about 0.38, easing toward
                    // 0.015.
                    Time.timeScale = Mathf.Lerp(Time.timeScale, 0.015f, Time.deltaTime * 30);
                    // Keeping fixedDeltaTime at 1% of the time scale makes physics steps shrink
                    // with time, e.g. 0.005 s at a scale of 0.5.
                    Time.fixedDeltaTime = Time.timeScale * 0.01f;
                    if (!isSaveMeDialogShow)
                    {
                        WindowUtil.ShowPopUpWindow("SaveMeDialog", -1, false);
                        isSaveMeDialogShow = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// CheckIsComplete receives CHECK_TIME_OUT only while the ball is enabled.
    /// </summary>
    private void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.CHECK_TIME_OUT,
            new NotificationController.NotificationDelegate(CheckIsComplete));
    }

    private void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.CHECK_TIME_OUT,
            new NotificationController.NotificationDelegate(CheckIsComplete));
    }

    void OnDestroy()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.CHECK_TIME_OUT);
    }

    /// <summary>
    /// Needs children named "effect" and "figure"; if either is missing, Find returns null and the
    /// .gameObject access throws.
    /// </summary>
    public void Init()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
        BallEffectImage = transform.Find("effect").gameObject.GetComponent<UnityEngine.UI.Image>();
        BallFigureImage = transform.Find("figure").gameObject.GetComponent<UnityEngine.UI.Image>();

        _Ring = GameObject.FindGameObjectWithTag(RING);
        _BallRigidbody2D = GetComponent<Rigidbody2D>();
        goalSetting.Initialize();

        maxHeight = transform.position.y;
    }

    //设置玩家使用的球，和动画效果
    public void SetupBallPerformance()
    {
        //设置球的图片
        BallFigureImage.sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;

        // Each effect is destroyed before being recreated, so repeated calls do not pile up
        // copies. InitEffect hides every new effect until an Enter*Status call shows one.
        if (StartBallEffect != null)
        {
            Destroy(StartBallEffect);
        }

        //设置球的特效
        StartBallEffect = Instantiate(Singleton<BallParticleManager>.Instance.SmokeLittle);
        InitEffect(StartBallEffect);

        if (BonusBallEffect != null)
        {
            Destroy(BonusBallEffect);
        }

        BonusBallEffect = Instantiate(Singleton<BallParticleManager>.Instance.SmokeBig);
        InitEffect(BonusBallEffect);

        if (UltimateBallEffect != null)
        {
            Destroy(UltimateBallEffect);
        }

        UltimateBallEffect = Instantiate(Singleton<BallParticleManager>.Instance.Particle);
        InitEffect(UltimateBallEffect);
    }

    //设置AI球效果
    public void SetupAIBallPerformance()
    {
        //设置球的图片
        BallFigureImage.sprite = Singleton<BallSkinManager>.Instance.AIBallSkin;


        // Same steps as SetupBallPerformance, but with the AI skin and AIParticleManager prefabs.
        if (StartBallEffect != null)
        {
            Destroy(StartBallEffect);
        }

        //设置球的特效
        StartBallEffect = Instantiate(Singleton<AIParticleManager>.Instance.SmokeLittle);
        InitEffect(StartBallEffect);

        if (BonusBallEffect != null)
        {
            Destroy(BonusBallEffect);
        }

        BonusBallEffect = Instantiate(Singleton<AIParticleManager>.Instance.SmokeBig);
        InitEffect(BonusBallEffect);


        if (UltimateBallEffect != null)
        {
            Destroy(UltimateBallEffect);
        }

        UltimateBallEffect = Instantiate(Singleton<AIParticleManager>.Instance.Particle);
        InitEffect(UltimateBallEffect);
    }


    /// <summary>
    /// 清除得分状态
    /// </summary>
    public void ResetGoalState()
    {
        // With maxHeight at 0, the next peak is measured from zero unless a click resets it first.
        collideCount = 0;
        maxHeight = 0f;
    }

    #region 各种状态

    //进入奖励状态
    public void EnterBonusStatus()
    {
        // Each status method activates exactly one of the three effects and resets
        // StateCleanCount. They need a Setup method to have run, because the effect fields are
        // used without null checks.
        goalSetting.goalState.ballEffect = Controller.BallEffectState.Bonus;
        goalSetting.goalState.StateCleanCount = 0;

        BallEffectImage.sprite = Singleton<BallParticleManager>.Instance.LightingBallSprite;

        BallEffectImage.gameObject.SetActive(true);
        BonusBallEffect.SetActive(true);
        StartBallEffect.SetActive(false);
        UltimateBallEffect.SetActive(false);
    }

    //进入普通状态
    public void EnterNormalStatus()
    {
        goalSetting.goalState.ballEffect = Controller.BallEffectState.Normal;
        goalSetting.goalState.StateCleanCount = 0;

        // Normal status is the only one that hides the lighting overlay.
        BallEffectImage.gameObject.SetActive(false);
        BonusBallEffect.SetActive(false);
        StartBallEffect.SetActive(true);
        UltimateBallEffect.SetActive(false);
    }


    //进入终极状态
    public void EnterUltimateStatus()
    {
        goalSetting.goalState.ballEffect = Controller.BallEffectState.Utilmate;
        goalSetting.goalState.StateCleanCount = 0;

        BallEffectImage.sprite = Singleton<BallParticleManager>.Instance.LightingBallSprite;

        BallEffectImage.gameObject.SetActive(true);
        BonusBallEffect.SetActive(false);
        StartBallEffect.SetActive(false);
        UltimateBallEffect.SetActive(true);
    }

    #endregion 各种状态

    /// <summary>
    /// 得分
    /// </summary>
    public void SetGoaled()
    {
        // Clearing the flags means the next goal needs a fresh ring-and-net pass. Zeroing x
        // velocity drops the ball straight down. ResetGoalState runs after the GOAL notification,
        // so listeners still see this shot's collideCount and maxHeight.
        if (aiHitBarrierCount != null)
        {
            aiHitBarrierCount.Value = 0;
        }

        passedNet = passedRing = upNet = false;
        _BallRigidbody2D.velocity = new Vector2(0f, _BallRigidbody2D.velocity.y);

        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.GOAL, gameObject, new object[0]);
        ResetGoalState();
    }

    //离开网
    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.name.Equals(TRIGGER_NET))
        {
            // Removes the drag the net trigger added, so the ball falls freely once it leaves the
            // net.
            _BallRigidbody2D.drag = 0;
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter2D(Collider2D other)
    {
        String name = other.gameObject.name;

        switch (name)
        {
            case TRIGGER_RING:
                {
                    // A ball entering the ring trigger while rising sets upNet instead, so it does
                    // not count as passing the ring.
                    if (_BallRigidbody2D.velocity.y <= 0)
                    {
                        passedRing = true;
                    }
                    else
                    {
                        upNet = true;
                    }
                    break;
                }
            case TRIGGER_NET:
                {
                    // The net sound plays on every entry, rising or falling.
                    SoundController.Instance.PlayImpactNet(BallSpeed, TAG == Ball.TAG_PLAYER);
                    if (_BallRigidbody2D.velocity.y <= 0)
                    {
                        passedNet = true;
                    }
                    if (passedRing)
                    {
                        // Drag is set once on entry, from the speed at that moment: at 10 units/s
                        // the drag becomes 4.
                        _BallRigidbody2D.drag = _BallRigidbody2D.velocity.magnitude * 2.0f / 5.0f;

                        if (passedRing && passedNet)
                        {
                            // A basket after the round was marked complete is recorded as such
                            // (a buzzer beater), then puts the game back into play.
                            bool buzzer = MonoSingleton<GameController>.Instance.IsComplete();

                            SetGoaled();

                            if (buzzer)
                            {
                                MonoSingleton<GameController>.Instance.ChangeStateToPlay();
                            }
                        }
                    }
                    break;
                }
        }
    }

    //碰撞，主要用于记录一下碰撞的次数
    void OnCollisionEnter2D(Collision2D other)
    {
        // Matching is by tag here, unlike the trigger callbacks, which match by name.
        switch (other.gameObject.tag)
        {
            case RING:
                // Ring and backboard hits add to the debounced count; net and floor hits do not.
                AddCollideRecord();
                SoundController.Instance.PlayImpactRing(BallSpeed, TAG == Ball.TAG_PLAYER);
                break;
            case FLOOR:
                //当球在地上时速度比较慢的时候不播放碰撞地面音效
                if (Mathf.Abs(_BallRigidbody2D.velocity.y) > 2f)
                {
                    SoundController.Instance.PlayImpactFloor(BallSpeed, TAG == Ball.TAG_PLAYER);
                }

                //下落过程中碰到地面，游戏则进入了结束状态
                if (MonoSingleton<GameController>.Instance.IsComplete())
                {
                    // In Guide and PvP, a floor hit after completion ends the round at once; other
                    // modes are handled by Update's slow-down and popup.
                    if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Guide ||
                        Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.PvP)
                    {
                        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.TIME_OUT, new object[0]);
                    }
                }
                break;
            case BOARD:
                AddCollideRecord();
                SoundController.Instance.PlayImpactSheet(BallSpeed, TAG == Ball.TAG_PLAYER);
                break;
            case NET:
                SoundController.Instance.PlayImpactNet(BallSpeed, TAG == Ball.TAG_PLAYER);
                break;
        }
    }

    /// <summary>
    /// 直接瞬间划到另外一边
    /// </summary>
    /// <returns></returns>
    IEnumerator SwitchSide()
    {
        // Both AI notifications carry MSG_GOAL, and the barrier counter is reset before the move.
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.AI_IfDetectBarrier, new object[] { AIConst.MSG_GOAL });
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.AI_IfDetectGoal, new object[] { AIConst.MSG_GOAL });

        if (aiHitBarrierCount != null)
        {
            aiHitBarrierCount.Value = 0;
        }

        Vector3 currentPos = transform.position;
        // Moves, e.g., (10.5, 3) → (10.5, 20) → (-10.5, 20) → (-10.5, 3), one step per end of
        // frame, while the body is kinematic so physics does not act during the jump.
        Vector3 newPos = new Vector3(currentPos.x, currentPos.y, currentPos.z);

        //将刚体设置为运动学刚体，交换位置后再设置成动态刚体
        _BallRigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        newPos.y = 20f;

        transform.position = newPos;

        yield return new WaitForEndOfFrame();

        newPos.x = -currentPos.x;

        transform.position = newPos;

        yield return new WaitForEndOfFrame();

        newPos.y = currentPos.y;

        _BallRigidbody2D.bodyType = RigidbodyType2D.Dynamic;

        transform.position = newPos;
    }

    /// <summary>
    /// 初始化特效
    /// </summary>
    /// <param name="effect"></param>
    private void InitEffect(GameObject effect)
    {
        // The effect is parented to the ball, centered at its origin with unit scale, and hidden.
        effect.transform.SetParent(transform);
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        effect.SetActive(false);
    }

    #region private
    /// <summary>
    /// 计算碰撞记录
    /// </summary>
    private void AddCollideRecord()
    {
        // Counts at most once per 0.1 s of scaled level time. A hit at 3.00 counts; 3.05 does not,
        // and lastColliderTime stays 3.00; 3.12 counts.
        if (Time.timeSinceLevelLoad - lastColliderTime > Delta_Collider_Time)
        {
            collideCount++;
            lastColliderTime = Time.timeSinceLevelLoad;
        }
    }

    /// <summary>
    /// 球的速度
    /// </summary>
    private float BallSpeed
    {
        get
        {
            // Clamps the speed passed to the sound calls: 20 units/s becomes 15.
            return Mathf.Clamp(_BallRigidbody2D.velocity.magnitude, 0f, 15f);
        }
    }

    #endregion

    /// <summary>
    /// 在球撞击完地板之后检测是否比赛结束，解决一直转圈的问题
    /// </summary>
    /// <param name="notification"></param>
    private void CheckIsComplete(Notification notification)
    {
        // Classic and Adventure ignore this check. In other modes, a completed round with the ball
        // nearly still (under 0.05 units/s) sends TIME_OUT.
        if (Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Classic ||
            Singleton<UserDataManager>.Instance.CurrentPattern == BSKGameModel.Adventure)
        {
            return;
        }

        if (MonoSingleton<GameController>.Instance.IsComplete())
        {
            if (_BallRigidbody2D.velocity.magnitude < 0.05f)
            {
                Singleton<NotificationController>.Instance.SendNotification(NotificationConst.TIME_OUT, new object[0]);
            }
        }
    }
}
