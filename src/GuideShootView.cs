/*
 * Runs the playable part of the tutorial. The first three taps each launch the ball with a fixed
 * impulse, and between taps the ball is held at a set point, so each tap starts from a known spot.
 * Update advances a chain of pro_ flags and throws through ThrowBall, then copies the ball's pose
 * onto three figure images and rescales its shadow. A GOAL notification flips the sign of
 * ForceVector.x and starts a timed swap of the two ring boards, and EXPLODE hides the ball and
 * spawns effects. InitViews must run before the rest of Start, since every later step reads the
 * objects it looks up.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideShootView : MonoBehaviour
{
    /// <summary>
    /// Smallest shadow scale; UpdateShadow clamps the scale between this value and 1.
    /// </summary>
    private const float MIN_SHADOW_SCALE = 0.568f;
    private const float Enter_Delay = 0.2f; // same as system grid view.
    private const float Stay_Duration = 0.2f; // same as system grid view.

   /// <summary>
   /// Impulse applied on each throw. Only its x sign changes later, through UpdateForce, and Start
   /// resets it to this value whatever the Inspector holds.
   /// </summary>
   public Vector2 ForceVector = new Vector2(-4.7f, 18);

    public bool inverseMove;
    public bool isPlaying = true;


    public GoalSetting playerGoalSetting;


    private Dictionary<string, GameObject> allObjects;

    private RingboardView leftRingboardView;
    private RingboardView rightRingboardView;

    private GameObject CurrentBall;
    private Image BallShadow;
    private Ball CurrentBallScript;
    private Rigidbody2D BallRigidbody;

    /// <summary>
    /// Three ball images kept in step with the ball. InitViews fills figures and ballImages in the
    /// same order: left, right, plain.
    /// </summary>
    private List<GameObject> figures = new List<GameObject>();
    private List<Image> ballImages = new List<Image>();

    
    public Controller.RingBoardSide currentSide;
    private Controller.FiguresPosition currentFigurePos;


    public IntVariable PlayerBallFigureIndex;

    /// <summary>
    /// Hold points for the scripted throws, in the ball's local space. The ball is parked at pos_1
    /// once it falls below pos_1.y, and at pos_2 once it passes pos_2.x.
    /// </summary>
    private Vector3 pos_1 = new Vector3(-242.4f,-130.6f,0f);
    private Vector3 pos_2 = new Vector3(-30f,20.8f,0f);

    /// <summary>
    /// rot_1 stays the identity and is written to the ball as is; rot_2 is overwritten with the
    /// ball's own rotation when the second throw reaches pos_2.
    /// </summary>
    private Quaternion rot_1 = Quaternion.identity;
    private Quaternion rot_2 = new Quaternion(0, 0, 0, 0);

    /// <summary>
    /// Progress flags that Update reads in order: 1 first throw made, 2 ball reached pos_1, 3
    /// second throw made, 4 ball reached pos_2, 5 third throw made, 6 a free throw made.
    /// </summary>
    private bool pro_1_Passed;
    private bool pro_2_Passed;
    private bool pro_3_Passed;
    private bool pro_4_Passed;
    private bool pro_5_Passed;
    private bool pro_6_Passed;

    /// <summary>
    /// Set by a throw once pro_6_Passed is true; GuideView polls it to stop its tap-hint loop.
    /// </summary>
    public bool CloseGuideAnimation;

    // Use this for initialization
    void Start()
    {
        InitViews();
       
        // Together with the Left side set below, the first throw goes toward negative x.
        ForceVector = new Vector2(-4.7f, 18);
        BallRigidbody.velocity = Vector2.zero;
        
        currentSide = Controller.RingBoardSide.Left;
        leftRingboardView.Enter(false);
        
        PlayerBallFigureIndex.Value = (int)GlobalConst.BallIndex.Normal;
        
    }

    // Update is called once per frame
    void Update()
    {
        if (!pro_1_Passed) // 第 1 次点击
        {
            if (Input.GetMouseButtonDown(0))
            {
                ThrowBall();
                pro_1_Passed = true;

            }

        }


        if (pro_1_Passed && !pro_2_Passed)
        {
            // On the way down from the first throw, crossing below pos_1.y parks the ball there
            // for the second tap.
            if (CurrentBall.transform.localPosition.y < pos_1.y)
            {
                pro_2_Passed = true;
            }
        }


        if (pro_2_Passed && !pro_3_Passed)
        {
            // The ball is pinned every frame with identity rotation, so gravity cannot move it
            // before the second tap. The rigidbody keeps building fall speed meanwhile, but
            // ThrowBall zeroes the velocity before the impulse, so that speed does not carry over.
            CurrentBall.transform.localPosition = pos_1;
            CurrentBall.transform.rotation = rot_1;
        }

        if (pro_2_Passed && !pro_3_Passed)  // 第二次点击
        {
            if (Input.GetMouseButtonDown(0))
            {
                ThrowBall();
                pro_3_Passed = true;
            }
        }

        if (pro_3_Passed && !pro_4_Passed)
        {
            // When the second throw crosses pos_2.x, its rotation at that moment is kept, so the
            // parked ball does not snap to a new angle.
            if (CurrentBall.transform.localPosition.x > pos_2.x)
            {
                pro_4_Passed = true;
                rot_2 = CurrentBall.transform.rotation;

            }
        }


        if (pro_4_Passed && !pro_5_Passed)
        {
            // Holds the ball at pos_2 with the captured rotation until the third tap.
            CurrentBall.transform.localPosition = pos_2;
            CurrentBall.transform.rotation = rot_2;

        }

        if (pro_4_Passed && !pro_5_Passed)  // 第三次点击
        {
            if (Input.GetMouseButtonDown(0))
            {
                ThrowBall();
                pro_5_Passed = true;
            }
        }

        // From here on each tap throws freely until GuideView sets isPlaying to false after the
        // third goal; not in the frame whose tap made the third throw.
        else if (pro_5_Passed && isPlaying)  // 第四次点击
        {
            if (Input.GetMouseButtonDown(0))
            {
                pro_6_Passed = true;
                ThrowBall();
            }
        }
        
        // Runs every frame, including while the ball is parked, so the figures and shadow follow
        // the pinned position.
        UpdateBall();
        UpdateShadow();
    }

    private void OnEnable()
    {
        BSKCore.Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.GOAL, OnGoal);
        BSKCore.Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.EXPLODE, Explode);
    }

    private void OnDisable()
    {
        BSKCore.Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.GOAL, OnGoal);
        BSKCore.Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.EXPLODE, Explode);
    }

    private void OnGoal(Notification notific)
    {
        // The x sign is flipped before the side changes, so UpdateForce receives the side that
        // just scored.
        UpdateForce(currentSide);
        RingboardView inView = currentSide == Controller.RingBoardSide.Left ? leftRingboardView : rightRingboardView;
        RingboardView outView = currentSide == Controller.RingBoardSide.Left ? rightRingboardView : leftRingboardView;

        // inView is the board on the current side, which took the goal.
        inView.OnGoal(CurrentBallScript, playerGoalSetting);
        // switch ring board
        StartCoroutine(SwitchRingboard(inView, outView));
    }

    private void UpdateBall()
    {
        foreach (var figure in figures)
        {
            // World position and rotation are copied so the three images draw over the physics
            // ball.
            figure.transform.position = CurrentBall.transform.position;
            figure.transform.rotation = CurrentBall.transform.rotation;
        }
    }

    public void InitViews()
    {
        // Child objects are looked up by name; each indexer below throws if a name is missing.
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

        CurrentBall = allObjects["ball_2D"];
        BallRigidbody = CurrentBall.GetComponent<Rigidbody2D>();
        CurrentBallScript = CurrentBall.GetComponent<Ball>();
        CurrentBallScript.Init();
        BallShadow = allObjects["BallShadow"].GetComponent<Image>();

        // left ring board
        leftRingboardView = new RingboardView(allObjects["backboard_left"], Controller.RingBoardSide.Left);
        rightRingboardView = new RingboardView(allObjects["backboard_right"], Controller.RingBoardSide.Right);

        var figure_left = allObjects["figure_left"];
        var figure_right = allObjects["figure_right"];
        var figure = allObjects["figure"];

        var ball_left = figure_left.GetComponent<Image>();
        var ball_right = figure_right.GetComponent<Image>();
        var ball = figure.GetComponent<Image>();

        ballImages.Add(ball_left);
        ballImages.Add(ball_right);
        ballImages.Add(ball);

        figures.Add(figure_left);
        figures.Add(figure_right);
        figures.Add(figure);

        // Runs last because InitBall writes the skin sprite into the ballImages filled above.
        InitBall();
    }

    private void InitBall()
    {
        BallRigidbody.angularDrag = 2;
        for (int i = 0; i < ballImages.Count; i++)
        {
            // Every figure image gets the same current skin sprite.
            ballImages[i].sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
        }
        CurrentBallScript.SetupBallPerformance();

        CurrentBallScript.EnterNormalStatus();
    }

    private void UpdateShadow()
    {
        var shadowPos = BallShadow.transform.position;
        var ballPos = CurrentBall.transform.position;

        // update shadow postion
        shadowPos.x = ballPos.x;
        BallShadow.transform.position = shadowPos;

        // update shadow scale
        float targetScale = Mathf.Min(1, Mathf.Max(MIN_SHADOW_SCALE, 2.5f / Mathf.Pow(Mathf.Max(0, ballPos.y - shadowPos.y), 0.55f)));
        BallShadow.transform.localScale = Vector3.one * targetScale;
    }
   
    private void ThrowBall()
    {
        // Zeroing the velocity first gives every throw the same arc whatever the ball was doing;
        // the impulse then sets the velocity to ForceVector divided by the mass.
        BallRigidbody.velocity = Vector2.zero;
        BallRigidbody.AddForce(ForceVector, ForceMode2D.Impulse);
        Singleton<SoundController>.Instance.PlayWoofBall();

        // GuideView listens for this same id to run CloseHand, so each throw hides the tap hint.
        BSKCore.Singleton<NotificationController>.Instance.SendNotification(21u);

        // The free-throw branch sets pro_6_Passed before calling here, so the three scripted
        // throws leave the flag unset.
        if (pro_6_Passed)
        {
            CloseGuideAnimation = true;
        }
    }
    IEnumerator ShowGuideViewHand()
    {
        

        yield return new WaitForSeconds(3);
    }

    private void UpdateForce(Controller.RingBoardSide side)
    {
        // Trace: x starts at -4.7 on Left. A goal on Left sets +4.7 and the side becomes Right;
        // the next goal sets -4.7 and the side returns to Left. After each swap, throws from Left
        // go toward negative x and throws from Right toward positive x.
        ForceVector.x = side == Controller.RingBoardSide.Left ? Mathf.Abs(ForceVector.x) : -Mathf.Abs(ForceVector.x);
    }

    private void OnRingboardFinishEnter(RingboardView view, RingboardView.RingBoardState state)
    {
        // Enter is reported for the arriving board and resets the figure index to Normal. Exit
        // comes after currentSide has flipped and sets 0 for Left, 1 for Right.
        if (state == RingboardView.RingBoardState.Enter)
        {
            StartCoroutine(PostEnter());

            OnBallIndexChanged((int)GlobalConst.BallIndex.Normal);
        }
        else
        {
            StartCoroutine(PostExit(view));

            OnBallIndexChanged((currentSide == Controller.RingBoardSide.Left) ? 0 : 1);
        }
    }

    /// <summary>
    /// Parameters bind by position: OnGoal passes the scoring board as outView and the other board
    /// as inView. After 0.2 s the other board enters. After another 0.2 s the side flips and the
    /// scoring board exits, so the swap ends 0.4 s after the goal.
    /// </summary>
    IEnumerator SwitchRingboard(RingboardView outView, RingboardView inView)
    {
        yield return new WaitForSeconds(Enter_Delay);

        // enter current one
        inView.Enter(true);
        OnRingboardFinishEnter(outView, RingboardView.RingBoardState.Enter);

        yield return new WaitForSeconds(Stay_Duration);

        // The side flips only after both waits, so for 0.4 s after a goal currentSide still names
        // the scoring board.
        currentSide = (currentSide == Controller.RingBoardSide.Left) ? Controller.RingBoardSide.Right : Controller.RingBoardSide.Left;

        // out last one
        outView.Exit();
        OnRingboardFinishEnter(inView, RingboardView.RingBoardState.Exit);
    }

    protected void OnBallIndexChanged(int index)
    {
        PlayerBallFigureIndex.Value = index;
    }

   

    IEnumerator PostEnter()
    {
        yield return new WaitForEndOfFrame();
    }

    IEnumerator PostExit(RingboardView outView)
    {
        yield return new WaitForFixedUpdate();
        
        for (int i = 0, size = figures.Count; i < size; i++)
        {
            if (i != (int)currentSide)
            {
                
            }
        }
    }

  

    private void AddBallCollider2Net(SphereCollider collider, Cloth _Net)
    {
        ClothSphereColliderPair[] pairs = new ClothSphereColliderPair[1];
        pairs[0].first = collider;
        _Net.sphereColliders = pairs;
    }
   
    private Quaternion GetRandomRotation()
    {
        return new Quaternion() { eulerAngles = new Vector3(Random.Range(20, 360), Random.Range(20, 360), 0) };
    }

    [SerializeField]
    private GameObject BallExplodeEffect;

    [SerializeField]
    private GameObject RingboardExplodeEffect;

    [SerializeField]
    private GameObject RingExplodeEffect;


    private void Explode(Notification notific)
    {
        // Both board effects are placed at the board on currentSide, and both views receive the
        // same two effect objects.
        RingboardView outView = currentSide == Controller.RingBoardSide.Left ? leftRingboardView : rightRingboardView;
        GameObject ringEffect = Instantiate(RingExplodeEffect, outView.ringboard.transform.position, Quaternion.identity);
        GameObject ringboardEffect = Instantiate(RingboardExplodeEffect, outView.ringboard.transform.position, Quaternion.identity);

        leftRingboardView.BeginExplode(ringEffect, ringboardEffect);
        rightRingboardView.BeginExplode(ringEffect, ringboardEffect);

        foreach (Image image in ballImages)
        {
            image.gameObject.SetActive(false);
        }

        // The ball and its images are hidden before the burst spawns; ballImages[0] still holds
        // the last position UpdateBall copied.
        CurrentBallScript.gameObject.SetActive(false);
        GameObject ballEffect = Instantiate(BallExplodeEffect, ballImages[0].gameObject.transform.position, Quaternion.identity);
        ballEffect.GetComponent<ParticleSystem>().Play();
    }
}
