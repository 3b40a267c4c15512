using UnityEngine;
using PRIROLIOCore;

public class SelfDestroy : MonoBehaviour
{

    private void Start()
    {
        // Any ENEMY_DESTROY notification destroys this object. The listener is removed in
        // OnDestroy so the controller keeps no handler for it.
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.ENEMY_DESTROY_NOTIFIC, DestroySelf);
    }

    private void OnDestroy()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(
       NotificationConst.ENEMY_DESTROY_NOTIFIC,
       DestroySelf);
    }

    private void DestroySelf(Notification notific)
    {
        DestroyObject(this.gameObject);
    }
}
