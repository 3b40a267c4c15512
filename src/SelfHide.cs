/*
 * Hides its GameObject on the before-died notification and shows it again on revive.
 */
using UnityEngine;
using PRIROLIOCore;

public class SelfHide : MonoBehaviour
{
    private void Start()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.BEFORE_DIED_NOTIFIC, Hide);
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.REVIVE_NOTIFIC, Show);
    }

    /// <summary>
    /// Hide only deactivates the object, which stays registered so Show can reactivate it; both
    /// handlers are removed here when it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(
       NotificationConst.BEFORE_DIED_NOTIFIC,
       Hide);
        Singleton<NotificationController>.Instance.RemoveEventListener(
           NotificationConst.REVIVE_NOTIFIC,
           Show);
    }

    private void Hide(Notification notific)
    {
        this.gameObject.SetActive(false);
    }

    private void Show(Notification notific)
    {
        this.gameObject.SetActive(true);
    }




}
