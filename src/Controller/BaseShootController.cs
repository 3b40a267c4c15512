using System.Collections;
using System.Collections.Generic;
using BSKCore;
using DG.Tweening;
using DorneTra;
using RenveVel;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
    /// <summary>
    /// The shooting every mode shares, on the court ("ShootView"): a tap throws the player's ball
    /// toward the board in play, a goal is scored on that board and the boards swap, the ball's
    /// figures follow it (the shadow is the court's BallShadow), and the "+ n" texts show what the
    /// goal gave. Each mode's controller adds its own rules through the virtual members.
    /// </summary>
    public class BaseShootController : MonoBehaviour
    {
        private const float Enter_Delay = 0.2f;
        private const float Stay_Duration = 0.2f;
        protected const float PLUS_TEXT_RISE = 90f;

        /// <summary>
        /// Impulse of a throw; the sign of x is flipped by UpdateForce after each goal so the next
        /// throw heads toward the other board.
        /// </summary>
        public Vector2 ForceVector = new Vector2(-4.7f, 18);

        /// <summary> Texts of the view that holds this court: the goal's score and its name. </summary>
        public Text ScorePlusTxt;
        public Text BallPlusTxt;
        public GameObject PlusTxt;
        public bool ShouldShowGoalUI = true;

        public RingBoardSide currentSide;

        protected Dictionary<string, GameObject> allObjects;
        protected GoalSetting playerGoalSetting;
        protected IntVariable PlayerBallFigureIndex;

        protected RingboardView leftRingboardView;
        protected RingboardView rightRingboardView;
        protected GameObject ringL;
        protected GameObject ringR;
        protected GameObject triggerEnterL;
        protected GameObject triggerEnterR;

        protected Ball playerBallScript;
        protected Rigidbody2D playerBallRigidBody;
        protected List<Image> ballImages = new List<Image>();

        private List<GameObject> figures = new List<GameObject>();
        private float scorePlusY;
        private float ballPlusY;
        private bool plusPlaced;

        private void Start()
        {
            StartGame();
        }

        protected virtual void OnEnable()
        {
            Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.GOAL, OnGoal);
        }

        protected virtual void OnDisable()
        {
            Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.GOAL, OnGoal);
        }

        private void Update()
        {
            if (MonoSingleton<GameController>.Instance.IsPlaying && Input.GetMouseButtonDown(0))
            {
                ThrowBall();
            }
            UpdateBall();
        }

        #region setup

        public virtual void InitSetting()
        {
            playerGoalSetting = MonoSingleton<GameController>.Instance.playerGoalSetting;
            PlayerBallFigureIndex = Resources.Load("Configs/PlayerBallFigureIndex") as IntVariable;
            PlayerBallFigureIndex.Value = (int)GlobalConst.BallIndex.Normal;
        }

        /// <summary> Finds the court's objects and sets up the boards and the player's ball. </summary>
        public virtual void InitView()
        {
            InitSetting();
            allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

            GameObject ball = allObjects["ball_2D"];
            ball.SetActive(true);
            playerBallScript = ball.GetComponent<Ball>();
            playerBallRigidBody = ball.GetComponent<Rigidbody2D>();
            playerBallScript.Init();

            GameObject boardLeft = allObjects["backboard_left"];
            GameObject boardRight = allObjects["backboard_right"];
            leftRingboardView = new RingboardView(boardLeft, RingBoardSide.Left);
            rightRingboardView = new RingboardView(boardRight, RingBoardSide.Right);
            ringL = boardLeft.transform.Find("ring").gameObject;
            ringR = boardRight.transform.Find("ring").gameObject;
            triggerEnterL = boardLeft.transform.Find("triggerRing").gameObject;
            triggerEnterR = boardRight.transform.Find("triggerRing").gameObject;

            ballImages.Clear();
            figures.Clear();
            foreach (string name in new[] { "figure_left", "figure_right", "figure" })
            {
                figures.Add(allObjects[name]);
                ballImages.Add(allObjects[name].GetComponent<Image>());
            }

            currentSide = RingBoardSide.Left;
            leftRingboardView.Enter(false);
            boardRight.SetActive(false);

            InitBall();
        }

        protected virtual void InitBall()
        {
            playerBallRigidBody.angularDrag = 2;
            for (int i = 0; i < ballImages.Count; i++)
            {
                ballImages[i].sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
            }
            playerBallScript.SetupBallPerformance();
            playerBallScript.EnterNormalStatus();
        }

        #endregion

        #region game

        /// <summary> A new game: it is counted, then logged. </summary>
        protected virtual void StartGame()
        {
            RefreshRecord();
            LogEvent();
        }

        /// <summary> Counts every game, whatever the mode; the modes count their own games too. </summary>
        protected virtual void RefreshRecord()
        {
            Singleton<CommonDataManager>.Instance.TotalPlayCount++;
        }

        /// <summary> The modes log their own events. </summary>
        protected virtual void LogEvent()
        {
        }

        /// <summary> Each mode's own part of a goal, by any ball. </summary>
        protected virtual void WithGoal(Notification notific)
        {
        }

        private void OnGoal(Notification notific)
        {
            // The player's goal is scored on the board in play, which then swaps with the other
            // one; other balls' goals are the mode's own.
            if (notific.sender == playerBallScript.gameObject)
            {
                UpdateForce(currentSide);
                RingboardView inView = currentSide == RingBoardSide.Left ? leftRingboardView : rightRingboardView;
                RingboardView outView = currentSide == RingBoardSide.Left ? rightRingboardView : leftRingboardView;
                inView.OnGoal(playerBallScript, playerGoalSetting);
                if (ShouldShowGoalUI)
                {
                    ShowGoalUI();
                }
                StartCoroutine(SwitchRingboard(inView, outView));
                Singleton<NotificationController>.Instance.SendNotification(NotificationConst.PLAYER_GOAL);
            }
            WithGoal(notific);
        }

        private void ThrowBall()
        {
            // Clearing the velocity first makes every throw the same however the ball was moving.
            playerBallRigidBody.velocity = Vector2.zero;
            playerBallRigidBody.AddForce(ForceVector, ForceMode2D.Impulse);
            Singleton<SoundController>.Instance.PlayWoofBall();
        }

        protected virtual void UpdateForce(RingBoardSide side)
        {
            // After a goal on the left the throws head right, and after one on the right, left.
            ForceVector.x = side == RingBoardSide.Left ? Mathf.Abs(ForceVector.x) : -Mathf.Abs(ForceVector.x);
        }

        /// <summary> The board scored on leaves, the other one comes in. </summary>
        protected IEnumerator SwitchRingboard(RingboardView outView, RingboardView inView)
        {
            yield return new WaitForSeconds(Enter_Delay);
            inView.Enter(true);
            OnBallIndexChanged((int)GlobalConst.BallIndex.Normal);

            yield return new WaitForSeconds(Stay_Duration);
            currentSide = (currentSide == RingBoardSide.Left) ? RingBoardSide.Right : RingBoardSide.Left;
            outView.Exit();
            OnBallIndexChanged((int)currentSide);
        }

        protected virtual void OnBallIndexChanged(int index)
        {
            PlayerBallFigureIndex.Value = index;
        }

        #endregion

        #region ball and texts

        private void UpdateBall()
        {
            foreach (GameObject figure in figures)
            {
                figure.transform.position = playerBallScript.transform.position;
                figure.transform.rotation = playerBallScript.transform.rotation;
            }
        }

        /// <summary> Puts the "+ n" texts beside the board in play. </summary>
        protected void MirrorUI()
        {
            if (PlusTxt == null)
            {
                return;
            }
            Vector3 pos = PlusTxt.transform.localPosition;
            pos.x = currentSide == RingBoardSide.Left ? -Mathf.Abs(pos.x) : Mathf.Abs(pos.x);
            PlusTxt.transform.localPosition = pos;
            if (!plusPlaced && ScorePlusTxt && BallPlusTxt)
            {
                scorePlusY = ScorePlusTxt.transform.localPosition.y;
                ballPlusY = BallPlusTxt.transform.localPosition.y;
                plusPlaced = true;
            }
            if (plusPlaced)
            {
                ScorePlusTxt.transform.localPosition = new Vector3(ScorePlusTxt.transform.localPosition.x, scorePlusY, 0);
                BallPlusTxt.transform.localPosition = new Vector3(BallPlusTxt.transform.localPosition.x, ballPlusY, 0);
            }
        }

        /// <summary> The goal's score and name rise from beside the board, then fade. </summary>
        private void ShowGoalUI()
        {
            MirrorUI();
            if (!BallPlusTxt || !ScorePlusTxt)
            {
                return;
            }
            BallPlusTxt.text = playerGoalSetting.GoalPopupText();
            ScorePlusTxt.text = string.Format("+ {0}", playerGoalSetting.SingleShotScore);
            foreach (Text text in new[] { ScorePlusTxt, BallPlusTxt })
            {
                Color color = text.color;
                text.color = new Color(color.r, color.g, color.b, 1);
                text.gameObject.SetActive(true);
                text.transform.DOLocalMoveY(PLUS_TEXT_RISE, 0.6f).SetRelative();
                text.DOFade(0, 0.4f).SetDelay(1);
            }
        }

        #endregion
    }
}
