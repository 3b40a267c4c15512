/*
 * Decides when the AI shoots around a net barrier and limits how often it counts hits on the ring.
 * A notification randomly switches the first of three PolygonCollider2D components on or off.
 * While that collider is on, touching triggerNet sets aIMode.HasBarrier. Update then sends an
 * AI_SHOOT goal notification when the AI ball sits just below the nearest upper net. While the
 * first collider is off, ring contacts are counted, and every second hit pauses IdleCtrl for 0.25
 * seconds. Initialize must run before Update, which reads the boards, ball and controller it fills
 * in.
 */
using System.Collections;
using System.Collections.Generic;
using BSKCore;
using Controller;
using DG.Tweening;
using UnityEngine;
using DorneTra;

public class BarrierCtrl : MonoBehaviour
{
    public IntVariable aiHitBarrierCount;

    /// <summary>
    /// Filled in Start from GetComponents and indexed 0 to 2, so the object needs at least three
    /// PolygonCollider2D components.
    /// </summary>
    private PolygonCollider2D[] colliders;

    private readonly string[] barrieres = { "triggerNet" };

    [HideInInspector] public float ResumeInterval = 0.4f;

    [HideInInspector] public GameObject aiBall;
    [HideInInspector] public GameObject playerBall;
    [HideInInspector] public GameObject leftBoard;
    [HideInInspector] public GameObject rightBoard;

    [HideInInspector] public AIMode aIMode;

    public FloatVariable lastGoalTime;
    /// <summary>
    /// Seconds after lastGoalTime during which Update treats the AI as unable to throw.
    /// </summary>
    private const float GOAL_INTERVAL = 1f;
    private GameObject upperNetL;
    private GameObject upperNetR;

    private IdleCtrl idleCtrl;

    private GameObject CurrentBallAI;

    private PVPShootController shootController;
    private bool canThrowBall;

    private void Start()
    {
        colliders = GetComponents<PolygonCollider2D>();
    }

    void OnEnable()
    {
        // The listener is added on enable and removed on disable, so detection toggles only reach
        // an active component.
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.AI_IfDetectBarrier,
            BarrierDetectOnOff);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.AI_IfDetectBarrier,
            BarrierDetectOnOff);
    }

    public void Initialize(PVPShootController shootController, GameObject shootView, AIMode aIMode)
    {
        var gameObjects = GameUIUtils.CollectAllGameObjects(shootView);
        this.shootController = shootController;
        
        aiBall = shootController.CurrentBallAi;
        playerBall = gameObjects["ball_2D"];
        leftBoard = gameObjects["backboard_left"];
        rightBoard = gameObjects["backboard_right"];
        upperNetL = leftBoard.transform.Find("ring/UpperNet").gameObject;
        upperNetR = rightBoard.transform.Find("ring/UpperNet").gameObject;
        idleCtrl = gameObjects["AIIdle(Clone)"].GetComponent<IdleCtrl>();
        this.aIMode = aIMode;

        ResumeInterval = aIMode.BarrierResumeInterval;
        // Resetting to 0 lets canThrowBall become true once Time.time passes 1 second.
        lastGoalTime.Value = 0;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // GetComponent returns the first PolygonCollider2D, the same one BarrierDetectOnOff
        // switches as colliders[0].
        if (GetComponent<PolygonCollider2D>().enabled)
        {
            foreach (var barrier in barrieres)
            {
                if (other.gameObject.name == barrier)
                {
                    StopCoroutine(BlockBall());
                    StartCoroutine(BlockBall());
                }
            }
        }
        else if (canThrowBall && other.gameObject.tag == "ring")
        {
            // Ring contacts are only counted while the barrier collider is off and the throw
            // cooldown has passed.
            aiHitBarrierCount.Value += 1;
        }
        
        // Runs after every trigger entry: on the second counted hit the count resets to 0 and
        // IdleCtrl stays off until AvoidBarrier turns it back on.
        if (aiHitBarrierCount.Value >= 2)
        {
            idleCtrl.enabled = false;
            aiHitBarrierCount.Value = 0;
            StartCoroutine(AvoidBarrier());
        }
    }

    private void Update()
    {
        // Example: lastGoalTime 10.0 at Time.time 10.8 gives 0.8, which is not above 1, so no
        // throw and HasBarrier is cleared.
        canThrowBall = Time.time - lastGoalTime.Value > GOAL_INTERVAL;

        if (canThrowBall)
        {
            if (aIMode.HasBarrier)
            {
                Transform nearestNet = shootController.currentSide ==  RingBoardSide.Right ? upperNetR.transform : upperNetL.transform;
                Transform aiBallTransform = aiBall.transform;

                Vector3 delta = aiBallTransform.position - nearestNet.position;
                // Example: ball at y 3 and net at y 7 gives delta.y -4, below the net and within
                // 6, so the AI shoots. At y 10, delta.y is 3 and the barrier flag clears. At y -2,
                // delta.y is -9 and nothing happens.
                if (delta.y < 0 && Mathf.Abs(delta.y) < 6)
                {
                    ThrowBall();
                }
                else if (delta.y > 0)
                {
                    aIMode.HasBarrier = false;
                }
            }
        }
        else
        {
            aIMode.HasBarrier = false;
        }

        // Colliders 1 and 2 stay off while the barrier collider is on. Otherwise exactly one of
        // them is on: index 2 while the left board is active, index 1 when it is not.
        if (colliders[0].enabled)
        {
            colliders[1].enabled = false;
            colliders[2].enabled = false;
        }
        else
        {
            if (leftBoard.activeInHierarchy)
            {
                colliders[1].enabled = false;
                colliders[2].enabled = true;
            }
            else if (!leftBoard.activeInHierarchy)
            {
                colliders[1].enabled = true;
                colliders[2].enabled = false;
            }
        }
    }

    void OnDestroy()
    {
        StopCoroutine(BlockBall());
        aIMode.HasBarrier = false;
    }

    IEnumerator BlockBall()
    {
        aIMode.HasBarrier = true;

        yield return null;
    }

    IEnumerator AvoidBarrier()
    {
        yield return new WaitForSeconds(0.25f);
        idleCtrl.enabled = true;
    }

    void ThrowBall()
    {
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.AI_SHOOT, AIConst.MSG_GOAL);
    }

    void BarrierDetectOnOff(Notification notific)
    {
        // Example: with AIBarrierDetectProb 0.3, about three in ten notifications turn the barrier
        // collider on.
        if (Random.Range(0f, 1f) < aIMode.AIBarrierDetectProb)
        {
            colliders[0].enabled = true;
        }
        else
        {
            colliders[0].enabled = false;
        }
    }
}
