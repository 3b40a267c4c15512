using UnityEngine;
using PRIROLIOCore;

public class SelfDestory : MonoBehaviour
{

    private void Start()
    {
        // Any ENEMY_DESTORY notification destroys this object. The listener is removed in
        // OnDestroy so the controller keeps no handler for it.
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.ENEMY_DESTORY_NOTIFIC, Destory);
    }

    private void OnDestroy()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(
       NotificationConst.ENEMY_DESTORY_NOTIFIC,
       Destory);
    }

    private void Destory(Notification notific)
    {
        DestroyObject(this.gameObject);
    }
}
