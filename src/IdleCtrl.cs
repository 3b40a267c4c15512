/*
 * Makes the AI shoot on a timer. Each frame, for each active backboard, it checks two things: more
 * than IntervalTime seconds have passed since the last throw, and the board's local y is more than
 * HeightOffset above the AI ball. If both hold, it sends an AI_SHOOT notification with MSG_IDLE
 * and stamps the throw time. Initialize takes these settings from AIMode and must run before
 * Update, which reads the ball and boards it fills in.
 */
using BSKCore;
using Controller;
using UnityEngine;
using DorneTra;

public class IdleCtrl : MonoBehaviour
{
    [HideInInspector] public GameObject aiBall;
    [HideInInspector] public GameObject playerBall;
    [HideInInspector] public GameObject leftBoard;
    [HideInInspector] public GameObject rightBoard;

    public FloatVariable lastThrowTime;

    private AIMode aiMode;

    public float IntervalTime = 0.346f;
    public float HeightOffset = 500;

    public void Initialize(PVPShootController shootController, GameObject shootView, AIMode aIMode)
    {
        var gameObjects = GameUIUtils.CollectAllGameObjects(shootView);
        
        aiBall = shootController.CurrentBallAi;
        playerBall = gameObjects["ball_2D"];
        leftBoard = gameObjects["backboard_left"];
        rightBoard = gameObjects["backboard_right"];

        // From here on this component reads and writes the FloatVariable that aIMode.ThrowInterval
        // holds, not its own.
        lastThrowTime = aIMode.ThrowInterval;
        IntervalTime = aIMode.IdleInterval;
        HeightOffset = aIMode.IdleHeightOffset;
        this.aiMode = aIMode;
    }

    void Update()
    {
        // Example: IntervalTime 0.346 with the last throw at 5.0 allows the next throw only after
        // 5.346.
        if (leftBoard.activeInHierarchy && Time.time - lastThrowTime.Value > IntervalTime)
        {
            if (leftBoard.transform.localPosition.y - aiBall.transform.localPosition.y > HeightOffset)
            {
                ThrowBall();
            }
        }

        // If both boards are active, a throw from the left check updates lastThrowTime, so this
        // check fails in the same frame.
        if (rightBoard.activeInHierarchy && Time.time - lastThrowTime.Value > IntervalTime)
        {
            if (rightBoard.transform.localPosition.y - aiBall.transform.localPosition.y > HeightOffset)
            {
                ThrowBall();
            }
        }
        
        // HeightOffset is re-read every frame, so changes to aIMode.IdleHeightOffset apply from
        // the next frame. IntervalTime is only set in Initialize.
        HeightOffset = aiMode.IdleHeightOffset;
    }

    void ThrowBall()
    {
        Singleton<NotificationController>.Instance.SendNotification(NotificationConst.AI_SHOOT, AIConst.MSG_IDLE);
        lastThrowTime.Value = Time.time;
    }
}
