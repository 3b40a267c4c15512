/*
 * Detects AI goal chances. When an object named TriggerEnter touches this collider, and an active
 * backboard sits within 10 units of local x -310 (left) or 310 (right), it sends an AI_SHOOT
 * notification with MSG_GOAL. Notification id 18 turns all of the object's PolygonCollider2D
 * components on or off together, at random per AIShootDetectProb. Initialize must run before any
 * trigger, since both handlers read the boards it fills in.
 */
using BSKCore;
using Controller;
using UnityEngine;
using DorneTra;

public class ProbeCtrl : MonoBehaviour
{
    [HideInInspector] public AIMode aIMode;

    [HideInInspector] public GameObject ballAI;

    [HideInInspector] public GameObject leftBoard, rightBoard;

    /// <summary>
    /// Static, so every ProbeCtrl instance shares this one flag between entry and exit events.
    /// </summary>
    public static bool canEnter = false;

    public void Initialize(PVPShootController shootController, GameObject shootView, AIMode aIMode)
    {
        var gameObjects = GameUIUtils.CollectAllGameObjects(shootView);
        
        ballAI = shootController.CurrentBallAi;
        leftBoard = gameObjects["backboard_left"];
        rightBoard = gameObjects["backboard_right"];
        this.aIMode = aIMode;
    }

    void OnEnable()
    {
        // OnDisable removes the same id, so GoalDetectOnOff is registered only while the component
        // is enabled.
        Singleton<NotificationController>.Instance.AddNotificationListener(18,
            GoalDetectOnOff);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(18,
            GoalDetectOnOff);
    }

    /// <summary>
    /// Same checks as OnTriggerEnter2D; the goal notification goes out on exit only when no entry
    /// sent it (canEnter still false), so one pass through the object sends it once.
    /// </summary>
    void OnTriggerExit2D(Collider2D other)
    {
        if (leftBoard.activeInHierarchy)
        {
            // Example: the left board at x -305 gives 5, under 10, so the check runs. At -290 it
            // gives 20 and the contact is ignored.
            if (Mathf.Abs(leftBoard.gameObject.transform.localPosition.x - (-310f)) < 10)
            {
                if (other.gameObject.name == "TriggerEnter")
                {
                    if (!canEnter)
                    {
                        ThrowBall();
                    }
                    canEnter = true;
                }
                else
                {
                    // Any other object in range clears the flag, so the next TriggerEnter exit
                    // that finds it false sends a notification.
                    canEnter = false;
                }
            }
        }

        if (rightBoard.activeInHierarchy)
        {
            if (Mathf.Abs(rightBoard.gameObject.transform.localPosition.x - 310f) < 10)
            {
                if (other.gameObject.name == "TriggerEnter")
                {
                    if (!canEnter)
                    {
                        ThrowBall();
                    }
                    canEnter = true;
                }
                else
                {
                    canEnter = false;
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (leftBoard.activeInHierarchy)
        {
            if (Mathf.Abs(leftBoard.gameObject.transform.localPosition.x - (-310f)) < 10)
            {
                if (other.gameObject.name == "TriggerEnter")
                {
                    canEnter = true;
                    ThrowBall();
                }
                else
                {
                    canEnter = false;
                }
            }
        }

        // Checked independently of the left board, so both branches run when both boards are
        // active.
        if (rightBoard.activeInHierarchy)
        {
            if (Mathf.Abs(rightBoard.gameObject.transform.localPosition.x - 310f) < 10)
            {
                if (other.gameObject.name == "TriggerEnter")
                {
                    canEnter = true;
                    ThrowBall();
                }
                else
                {
                    canEnter = false;
                }
            }
        }
    }

    void ThrowBall()
    {
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.AI_SHOOT, AIConst.MSG_GOAL);
    }

    void GoalDetectOnOff(Notification notific)
    {
        // Example: with AIShootDetectProb 0.4, about four in ten notifications turn every
        // PolygonCollider2D on, and the rest turn them all off.
        if (Random.Range(0f, 1f) < aIMode.AIShootDetectProb)
        {
            foreach (var item in GetComponents<PolygonCollider2D>())
            {
                item.enabled = true;
            }
        }
        else
        {
            foreach (var item in GetComponents<PolygonCollider2D>())
            {
                item.enabled = false;
            }
        }
    }
}
