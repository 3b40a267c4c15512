/*
 * Flashes a lightning effect on goals: Start opens the effect object and subscribes to GOAL, and
 * each goal that arrives while this object is active runs a short show-then-hide coroutine.
 */
using System.Collections;
using DorneTra;
using PRIROLIOCore;
using UnityEngine;

public class Lighting : MonoBehaviour
{
    private GameObject _Lighting;
    private bool isFromUnlock = false;

    void Start()
    {
        _Lighting = WindowUtil.ShowThreeDWindow("Lightning_Animation");
        NotificationController.Instance.AddNotificationListener(NotificationConst.GOAL, Goal);
    }

    private void Goal(Notification notification)
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(OnGoal());

    }

    /// <summary>
    /// The effect is visible from 0.2 s to 0.7 s after the goal.
    /// </summary>
    IEnumerator OnGoal()
    {
        yield return new WaitForSeconds(0.2f);
        _Lighting.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _Lighting.SetActive(false);
    }

    void OnDestroy()
    {
        PRIROLIOCore.NotificationController.Instance.RemoveEventListener(NotificationConst.GOAL, Goal);
        StopAllCoroutines();
    }
}
