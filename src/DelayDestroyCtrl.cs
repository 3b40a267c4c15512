/*
 * Destroys its GameObject delayTime seconds after a DESTROY_ALL_BALLS notification. The listener
 * is added in Start and removed in OnDestroy.
 */
using BSKCore;
using System.Collections;
using UnityEngine;

public class DelayDestroyCtrl : MonoBehaviour
{
    public float delayTime = 5;

    private void Start()
    {
        RegisterListener();
    }

    private void OnDestroy()
    {
        RemoveEventListener();
    }

    private void RegisterListener()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)KEY.DESTROY_ALL_BALLS, StartDelayDestroy);
    }

    private void RemoveEventListener()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)KEY.DESTROY_ALL_BALLS, StartDelayDestroy);
    }

    public void StartDelayDestroy(Notification notification)
    {
        StartCoroutine(DelayDestroy());
    }

    private IEnumerator DelayDestroy()
    {
        // WaitForSeconds uses scaled time, so the delay stops at timeScale 0. Each notification
        // starts its own coroutine, and the first to finish destroys the object.
        yield return new WaitForSeconds(delayTime);
        Destroy(gameObject);
    }
}
