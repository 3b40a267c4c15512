using UnityEngine;
using PRIROLIOCore;

public class SelfHide : MonoBehaviour
{
    private void Start()
    {
        // Listeners are registered in Start, so the object must be active once for them to exist.
        // They stay registered while hidden, which lets REVIVE show it again.
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotificationConst.BEFORE_DIED_NOTIFIC, Hide);
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)NotificationConst.REVIVE_NOTIFIC, Show);
    }

    private void OnDestroy()
    {
        // Both handlers are removed only when the object is destroyed, not when it is hidden.
        Singleton<NotificationController>.Instance.RemoveEventListener(
       (uint)NotificationConst.BEFORE_DIED_NOTIFIC,
       Hide);
        Singleton<NotificationController>.Instance.RemoveEventListener(
           (uint)NotificationConst.REVIVE_NOTIFIC,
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
