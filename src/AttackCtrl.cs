/*
 * Holds the AI's shooting setup: both balls, both backboards, and attack cooldown, range and angle
 * copied from the AIMode asset by Initialize. A throw sends an AI shoot notification tagged with
 * the attack message and records the time in the shared throw-time variable, the same one
 * AIMode.ResetState sets back to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using BSKCore;
using RenveVel;

/// <summary>
/// 投篮控制器
/// </summary>
public class AttackCtrl : MonoBehaviour {
    [HideInInspector] public GameObject aiBall;
    [HideInInspector] public GameObject playerBall;
    [HideInInspector] public GameObject leftBoard;
    [HideInInspector] public GameObject rightBoard;
    public float AttackPreTime;

    /// <summary>
    /// 上次投篮时间
    /// </summary>
    public FloatVariable lastThrowTime;
    public float AttackCoolDown = 0.4f;
    public float AttackRange = 100f;
    public float AttackAngle = 60f;

    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize(Dictionary<string, GameObject> allObjects, AIMode aIMode) {
        // The dictionary indexer throws KeyNotFoundException if any of these four names is missing
        // from allObjects.
        aiBall = allObjects["ball_2DAI"];
        playerBall = allObjects["ball_2D"];
        leftBoard = allObjects["backboard_left"];
        rightBoard = allObjects["backboard_right"];
        lastThrowTime = aIMode.ThrowInterval;
        AttackCoolDown = aIMode.AttackInterval;
        AttackRange = aIMode.AttackRange;
        AttackAngle = aIMode.AttackAngle;
        AttackPreTime = Time.time;
    }

    /// <summary>
    /// 扔AI的球
    /// </summary>
    private void ThrowBall() {
        NotificationController.Instance.SendNotification(NotificationConst.AI_SHOOT, new object[] { AIConst.MSG_ATK });
        lastThrowTime.Value = Time.time;
    }
}
