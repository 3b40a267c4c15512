/*
 * Runs a player-versus-AI shooting match on top of BaseShootController. Start puts the game into
 * start-up and shows a warm-up view, and the END_WARM_UP notification later switches to play and
 * calls StartGame, which makes both balls dynamic. InitBall builds the AI ball, its two figures
 * and its shadow, then attaches probe, idle and barrier prefabs that follow that ball. The AI
 * shoots with forceVectorAi when a Play_Speak_AI notification arrives, or by chance after the
 * player scores. When the AI ball scores, the ring boards switch sides and a grey popup shows the
 * AI's points.
 */
using UnityEngine;
using BSKCore;
using DorneTra;
using RenveVel;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;

namespace Controller
{
	public class PVPShootController : BaseShootController
    {
        /// <summary>
        /// These three assets are reloaded from Resources in InitSetting, so any values assigned in
        /// the Inspector are replaced there.
        /// </summary>
        [Header("AI 设置")]
        public GoalSetting AiGoalSetting;
        public IntVariable AiBallFigureIndex;
        public AIMode AiMode;

        /// <summary>
        /// Created in InitBall; WithGoal compares its name with the goal sender to tell an AI goal
        /// from a player goal.
        /// </summary>
        public GameObject CurrentBallAi;
        public Ball CurrentBallScriptAi;
        public Rigidbody2D BallRigidbodyAi;

        /// <summary>
        /// Takes its value from AiMode.ForceVectorAI in InitAIBall; after that UpdateForce rewrites
        /// only x, so y keeps the configured value.
        /// </summary>
        private Vector2 forceVectorAi;
        public GameObject FigureLeftAi;
        public GameObject FigureRightAi;

        public Vector3 AiBallInitPosition = new Vector3 (0, 341, 0);

        /// <summary>
        /// The match does not begin here; StartGame waits for the END_WARM_UP notification that
        /// WarmUpOver handles.
        /// </summary>
        private void Start ()
        {
            // change state to start up at first, then change to play
            MonoSingleton<GameController>.Instance.ChangeStateToStartUp ();
            WindowUtil.ShowPopUpWindow ("WarmUpView");

            // InitView has already made the player ball kinematic, so it stays at this position
            // until StartGame makes it dynamic.
            playerBallScript.gameObject.transform.localPosition = new Vector3 (0, 125, 0);
        }

        /// <summary>
        /// The player ball must be dynamic before base.StartGame runs; AIStart then releases the AI
        /// ball, which InitBall left kinematic.
        /// </summary>
        protected override void StartGame ()
        {
            playerBallRigidBody.bodyType = RigidbodyType2D.Dynamic;
            base.StartGame ();
            AIStart ();

            Singleton<NotificationController>.Instance.SendNotification ((uint)EventEnum.Play_Bgm_PVP);
        }

        /// <summary>
        /// Counts are kept only in the PvP pattern. If DailyEnterTime falls on a different day than
        /// now, the daily data is reset and both daily counters are set to 1, so this game counts
        /// as the first of the new day.
        /// </summary>
        protected override void RefreshRecord ()
        {
            base.RefreshRecord ();
            if (UserDataManager.Instance.CurrentPattern == BSKGameModel.PvP) {
                CommonDataManager.Instance.PvPPlayCount++;

                long utcDateTime = TimeUtils.ConvertDateTimeToUTC (System.DateTime.Now);
                bool isSameDay = TimeUtils.isSameDay (CommonDataManager.Instance.DailyEnterTime, utcDateTime);
                if (isSameDay) {
                    CommonDataManager.Instance.DailyPvPPlayCount++;
                    CommonDataManager.Instance.DailyTotalPlayCount++;
                } else {
                    CommonDataManager.Instance.ResetDailyData ();
                    CommonDataManager.Instance.DailyPvPPlayCount = 1;
                    CommonDataManager.Instance.DailyTotalPlayCount = 1;
                }
            }
        }

        /// <summary>
        /// Milestone events are sent only when the filter returns the count unchanged. For example,
        /// if LifeTimeEventCount(7) returns 7, "lifetime_play_pvp" is logged with "7"; any other
        /// return value skips that event.
        /// </summary>
        protected override void LogEvent ()
        {
            base.LogEvent ();
            if (UserDataManager.Instance.CurrentPattern == BSKGameModel.PvP) {
                EventLogger.Instance.LogEvent ("play_game_mode", "action", "pvp");
                AppsFlyerLogger.trackEvent ("play_game_mode", "action", "pvp");

                int pvpCount = CommonDataManager.Instance.PvPPlayCount;
                int totalCount = CommonDataManager.Instance.TotalPlayCount;
                if (EventCountFilter.LifeTimeEventCount (pvpCount) == pvpCount) {
                    EventLogger.Instance.LogEvent ("lifetime_play_pvp", "action", pvpCount.ToString ());
                }

                if (EventCountFilter.LifeTimeEventCount (totalCount) == totalCount) {
                    EventLogger.Instance.LogEvent ("lifetime_play_games", "action", totalCount.ToString ());
                }

                int dailyPvpCount = CommonDataManager.Instance.DailyPvPPlayCount;
                int dailyTotalCount = CommonDataManager.Instance.DailyTotalPlayCount;
                if (EventCountFilter.DailyEventCount (dailyPvpCount) == dailyPvpCount) {
                    EventLogger.Instance.LogEvent ("daily_play_pvp", "action", dailyPvpCount.ToString ());
                }

                if (EventCountFilter.DailyEventCount (dailyTotalCount) == dailyTotalCount) {
                    EventLogger.Instance.LogEvent ("daily_play_games", "action", dailyTotalCount.ToString ());
                }
            }
        }

        /// <summary>
        /// Velocity is cleared so that the upward impulse of 15 is the ball's only motion when play
        /// begins.
        /// </summary>
        void AIStart ()
        {
            BallRigidbodyAi.bodyType = RigidbodyType2D.Dynamic;
            BallRigidbodyAi.velocity = Vector2.zero;
            BallRigidbodyAi.AddForce (new Vector2 (0, 15), ForceMode2D.Impulse);
        }

        /// <summary>
        /// Each listener added here is removed in OnDisable with the same handler, so the three
        /// pairs must stay matched.
        /// </summary>
        protected override void OnEnable ()
        {
            base.OnEnable ();
            Singleton<NotificationController>.Instance.AddNotificationListener ((uint)EventEnum.Play_Speak_AI, ThrowBallAI);
            Singleton<NotificationController>.Instance.AddNotificationListener (NotificationConst.PLAYER_GOAL, OnPlayerGoal);
            Singleton<NotificationController>.Instance.AddNotificationListener (NotificationConst.END_WARM_UP, WarmUpOver);
        }

        protected override void OnDisable ()
        {
            base.OnDisable ();
            Singleton<NotificationController>.Instance.RemoveEventListener ((uint)EventEnum.Play_Speak_AI, ThrowBallAI);
            Singleton<NotificationController>.Instance.RemoveEventListener (NotificationConst.PLAYER_GOAL, OnPlayerGoal);
            Singleton<NotificationController>.Instance.RemoveEventListener (NotificationConst.END_WARM_UP, WarmUpOver);
        }

        /// <summary>
        /// The game state goes to play before StartGame, because ThrowAI and ThrowBallAI do nothing
        /// unless the game controller reports it is playing.
        /// </summary>
        void WarmUpOver (Notification notific)
        {
            MonoSingleton<GameController>.Instance.ChangeStateToPlay ();
            StartGame ();
        }

        /// <summary>
        /// The AI branch runs only when the sender is the AI ball. The goal animation, the player
        /// reset and the idle-offset reset coroutine run for every goal.
        /// </summary>
        protected override void WithGoal (Notification notific)
        {
            GameObject ball = notific.sender;
            if (ball.gameObject.name == CurrentBallAi.name) {
                // The integer overload of Random.Range excludes its upper bound, so the offset is
                // 163 to 285. ResetIdleHeightOffset puts it back to 163 after 0.5 s.
                AiMode.IdleHeightOffset = Random.Range (163, 286);
                
                AiGoalSetting.OnGoal (ball.GetComponent<Ball> ());
                playerBallScript.EnterNormalStatus ();

                // Force is updated for the side that is current before the switch. With
                // currentSide Left, the left board is the old one and the right board the new one.
                UpdateForce (currentSide);

                RingboardView oldBoard = currentSide == RingBoardSide.Left ? leftRingboardView : rightRingboardView;
                RingboardView newBoard = currentSide == RingBoardSide.Left ? rightRingboardView : leftRingboardView;
                StartCoroutine (SwitchRingboard (oldBoard, newBoard));

                ShowAIGoalUI ();
            }

            Singleton<NotificationController>.Instance.SendNotification ((uint)EventEnum.GoalAnimation, new object[] { AIConst.MSG_GOAL });
            Singleton<NotificationController>.Instance.SendNotification ((uint)EventEnum.ResetPlayer, new object[] { AIConst.MSG_GOAL });
            
            StartCoroutine (ResetIdleHeightOffset ());
        }

        /// <summary>
        /// Waits half a second, then restores the offset that WithGoal randomised.
        /// </summary>
        IEnumerator ResetIdleHeightOffset ()
        {
            yield return new WaitForSeconds (0.5f);
            AiMode.IdleHeightOffset = 163;
        }

        /// <summary>
        /// Copies the player's ball index to the AI figure index, so both balls use the same index.
        /// </summary>
        protected override void OnBallIndexChanged (int index)
        {
            base.OnBallIndexChanged (index);
            AiBallFigureIndex.Value = index;
        }

        /// <summary>
        /// Only the horizontal sign depends on the side. For example, with ForceVector.x = -3, side
        /// Left gives forceVectorAi.x = 3 and side Right gives -3.
        /// </summary>
        protected override void UpdateForce (RingBoardSide side)
        {
            base.UpdateForce (side);
            forceVectorAi.x = side == RingBoardSide.Left ? Mathf.Abs (ForceVector.x) : -Mathf.Abs (ForceVector.x);
        }

        /// <summary>
        /// The AI ball returns to normal status first. A throw is tried when a uniform value in [0,
        /// 1] is below AISmartProb; a probability of 0.3 gives roughly a 30% chance.
        /// </summary>
        void OnPlayerGoal (Notification notific)
        {
            CurrentBallScriptAi.EnterNormalStatus ();
            if (Random.Range (0f, 1f) < AiMode.AISmartProb) {
                TryThrowAI ();
            }
        }

        /// <summary>
        /// Throws only when the AI ball is more than 2.5 world units short of the trigger on the
        /// side it faces. On Left with triggerEnterR at x = 3, a ball at x = 0 gives 3 and throws,
        /// while a ball at x = 1 gives 2 and does not.
        /// </summary>
        void TryThrowAI ()
        {
            if (currentSide == RingBoardSide.Left) {
                if ((triggerEnterR.transform.position.x - CurrentBallAi.transform.position.x) > 2.5) {
                    ThrowAI ();
                }
            } else {
                if ((CurrentBallAi.transform.position.x - triggerEnterL.transform.position.x) > 2.5) {
                    ThrowAI ();
                }
            }
        }

        #region setup

        /// <summary>
        /// AiMode state is reset as soon as the asset loads. The AI figure index always starts at
        /// Normal, and OnBallIndexChanged may change it later.
        /// </summary>
        public override void InitSetting ()
        {
            base.InitSetting ();
            AiGoalSetting = Resources.Load ("Configs/aiGoalSetting") as GoalSetting;
            AiMode = Resources.Load ("Configs/AISetting") as AIMode;
            AiMode.ResetState ();
            AiBallFigureIndex = Resources.Load ("Configs/AIBallFigureIndex") as IntVariable;
            AiBallFigureIndex.Value = (int)GlobalConst.BallIndex.Normal;
        }

        /// <summary>
        /// The player ball is visible but kinematic here, so it cannot fall during warm-up.
        /// </summary>
        public override void InitView ()
        {
            base.InitView ();
            allObjects["BallIndicator"].SetActive (true);
            playerBallScript.gameObject.SetActive (true);
            playerBallRigidBody.bodyType = RigidbodyType2D.Kinematic;
        }

        /// <summary>
        /// Needs CurrentBallAi from InitBall and AiMode from InitSetting. Both figures follow the
        /// AI ball's transform.
        /// </summary>
        public void InitAIBall ()
        {
            CurrentBallAi.GetComponent<Rigidbody2D> ().mass = AiMode.mass;
            forceVectorAi = AiMode.ForceVectorAI;
            FigureRightAi.GetComponent<FollowUpTransform> ().target = CurrentBallAi.gameObject.transform;
            FigureLeftAi.GetComponent<FollowUpTransform> ().target = CurrentBallAi.gameObject.transform;
        }

        /// <summary>
        /// Each of the three prefabs is placed under this controller. Its control component is
        /// initialised with this controller and AiMode, but only when the component exists.
        /// </summary>
        public void SetupAIBrain ()
        {
            GameObject probeSettingPrefab = InstantiateAIPrefab (AiMode.DetectionPrefab, gameObject.transform);
            ProbeCtrl ProbeCtl = probeSettingPrefab.GetComponent<ProbeCtrl> ();
            if (ProbeCtl) {
                ProbeCtl.Initialize (this, gameObject, AiMode);
            }

            GameObject idleSettingPrefab = InstantiateAIPrefab (AiMode.IdlePrefab, gameObject.transform);
            IdleCtrl IdleCtl = idleSettingPrefab.GetComponent<IdleCtrl> ();
            if (IdleCtl) {
                IdleCtl.Initialize (this, gameObject, AiMode);
            }

            GameObject barrierSettingPrefab = InstantiateAIPrefab (AiMode.BarrierPrefab, gameObject.transform);
            BarrierCtrl BarrierCtl = barrierSettingPrefab.GetComponent<BarrierCtrl> ();
            if (BarrierCtl) {
                BarrierCtl.Initialize (this, gameObject, AiMode);
            }
        }

        /// <summary>
        /// Local position and scale are set after SetParent so the instance sits at the parent's
        /// origin at unit scale. A FollowUpPosition, if present, then tracks the AI ball with no
        /// offset.
        /// </summary>
        GameObject InstantiateAIPrefab (GameObject prefab, Transform parentTransform)
        {
            GameObject aiObject = Instantiate (prefab);
            aiObject.transform.SetParent (parentTransform);
            aiObject.transform.localPosition = Vector3.zero;
            aiObject.transform.localScale = Vector3.one;
            FollowUpPosition followUp = aiObject.GetComponent<FollowUpPosition> ();
            if (followUp) {
                followUp.target = CurrentBallAi.transform;
                followUp.Offset = Vector3.zero;
            }

            return aiObject;
        }
        #endregion

        #region AI control

        /// <summary>
        /// Ignored unless the game is playing. The message is read from the first parameter, and
        /// every message value leads to ThrowAI.
        /// </summary>
        void ThrowBallAI (Notification notific)
        {
            if (!MonoSingleton<GameController>.Instance.IsPlaying)
                return;

            string msg = notific.param[0] as string;

            if (msg == AIConst.MSG_IDLE) {
                ThrowAI ();
            } else {
                ThrowAI ();
            }
        }

        /// <summary>
        /// Clearing velocity first makes each throw start from the same impulse, however the ball
        /// was moving. Spin is random between 0 and 0.5, positive on the Left side and negative on
        /// the Right.
        /// </summary>
        void ThrowAI ()
        {
            if (MonoSingleton<GameController>.Instance.IsPlaying) {
                BallRigidbodyAi.velocity = Vector2.zero;
                BallRigidbodyAi.AddForce (forceVectorAi, ForceMode2D.Impulse);
                BallRigidbodyAi.AddTorque (currentSide == RingBoardSide.Left ? Random.Range (0f, 0.5f) : - Random.Range (0f, 0.5f), ForceMode2D.Impulse);

                Singleton<SoundController>.Instance.PlayWoofBall (true);
            }
        }
        #endregion

        #region ring board related


        /// <summary>
        /// The steps run in order. The AI ball is created first because the figures, shadow,
        /// colliders, InitAIBall and SetupAIBrain all refer to it. It is made kinematic last and
        /// stays still until AIStart.
        /// </summary>
        protected override void InitBall ()
        {
            base.InitBall ();

            GameObject ballAIPrefab = Resources.Load ("Prefabs/ball_2DAI") as GameObject;
            CurrentBallAi = GameUIUtils.AddViewByPrefab (ballAIPrefab, gameObject, 1);
            CurrentBallAi.transform.localPosition = AiBallInitPosition;
            CurrentBallAi.GetComponent<Ball> ().TAG = Ball.TAG_AI;

            GameObject figureLeftAIPrefab = Resources.Load ("Prefabs/ai_figure_left") as GameObject;
            FigureLeftAi = GameUIUtils.AddViewByPrefab (figureLeftAIPrefab, ringL, 3);

            GameObject figureRightAIPrefab = Resources.Load ("Prefabs/ai_figure_right") as GameObject;
            FigureRightAi = GameUIUtils.AddViewByPrefab (figureRightAIPrefab, ringR, 3);

            GameObject ballShadowAIPrefab = Resources.Load ("Prefabs/BallShadowAI") as GameObject;
            // The shadow is optional; when the prefab loads, it tracks the AI ball's transform.
            if (ballShadowAIPrefab != null) {
                GameUIUtils.AddViewByPrefab (ballShadowAIPrefab, gameObject, 1).GetComponent<BallShadow> ().ball = CurrentBallAi.gameObject.transform;
            }

            BallRigidbodyAi = CurrentBallAi.GetComponent<Rigidbody2D> ();
            CurrentBallScriptAi = CurrentBallAi.GetComponent<Ball> ();
            CurrentBallScriptAi.Init ();
            CurrentBallScriptAi.SetupAIBallPerformance ();
            FigureLeftAi.GetComponent<Image> ().sprite = BallSkinManager.Instance.AIBallSkin;
            FigureRightAi.GetComponent<Image> ().sprite = BallSkinManager.Instance.AIBallSkin;

            CurrentBallAi.transform.Find ("figure (1)").gameObject.GetComponent<Image> ().sprite = BallSkinManager.Instance.AIBallSkin;

            CurrentBallScriptAi.EnterNormalStatus ();

            // The AI ball's sphere collider is registered with the cloth on both ring boards so
            // that either net reacts to it.
            Transform colliderTrans = CurrentBallAi.transform.Find ("collider3d");
            SphereCollider col = colliderTrans.GetComponent<SphereCollider> ();
            leftRingboardView.AddClothCollider (col);
            rightRingboardView.AddClothCollider (col);

            InitAIBall ();
            SetupAIBrain ();

            BallRigidbodyAi.bodyType = RigidbodyType2D.Kinematic;

        }

        /// <summary>
        /// MirrorUI runs before the popups are filled. The popups appear only when both text
        /// objects exist. Each rises by PLUS_TEXT_RISE over 0.6 s and fades out over 0.4 s after a
        /// 1 s delay. Its tweens carry the id "score" or "ball".
        /// </summary>
        void ShowAIGoalUI ()
        {
            MirrorUI ();

            if (BallPlusTxt && ScorePlusTxt) {
                BallPlusTxt.color = ScorePlusTxt.color = new Color (0.76862746f, 0.76862746f, 0.76862746f);
                BallPlusTxt.text = AiGoalSetting.GoalPopupText ();
                ScorePlusTxt.text = string.Format ("+ {0}", AiGoalSetting.SingleShotScore);

                ScorePlusTxt.gameObject.SetActive (true);
                BallPlusTxt.gameObject.SetActive (true);

                ScorePlusTxt.transform.DOLocalMoveY (PLUS_TEXT_RISE, 0.6f).SetRelative ().SetId ("score");
                ScorePlusTxt.DOFade (0, 0.4f).SetDelay (1).SetId ("score");

                BallPlusTxt.transform.DOLocalMoveY (PLUS_TEXT_RISE, 0.6f).SetRelative ().SetId ("ball");
                BallPlusTxt.DOFade (0, 0.4f).SetDelay (1).SetId ("ball");

            }
        }
        #endregion
    }
}
