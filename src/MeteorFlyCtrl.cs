/*
 * Plays a meteor effect on goals: Start opens the MeteorFly object and subscribes to GOAL, and
 * each goal that arrives while this object is active runs a coroutine that shows and then hides
 * it; OnDestroy unsubscribes.
 */
using System.Collections;
using DorneTra;
using PRIROLIOCore;
using UnityEngine;

public class MeteorFlyCtrl : MonoBehaviour
{
    private GameObject _MeteorFly;

    void Start()
    {
        _MeteorFly = WindowUtil.ShowThreeDWindow("MeteorFly");
        NotificationController.Instance.AddNotificationListener(NotificationConst.GOAL, Goal);
    }

    private void Goal(Notification notification)
    {
        if (gameObject.activeInHierarchy)
            StartCoroutine(OnGoal());

    }

    /// <summary>
    /// The meteor is visible from 0.2 s to 1.5 s after the goal.
    /// </summary>
    IEnumerator OnGoal()
    {
        yield return  new WaitForSeconds(0.2f);
        _MeteorFly.SetActive(true);
        yield return new WaitForSeconds(1.3f);
        _MeteorFly.SetActive(false);
    }

    void OnDestroy()
    {
        PRIROLIOCore.NotificationController.Instance.RemoveEventListener(NotificationConst.GOAL, Goal);
        StopAllCoroutines();
    }
}
