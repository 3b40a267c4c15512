using BSKCore;
using UnityEngine;

public class EscapeCtrl : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Forwards as ESCAPE with this object as sender; the listener decides what
        // happens next.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            BSKCore.Singleton<NotificationController>.Instance.SendNotification(NotificationConst.ESCAPE, gameObject);
        }
    }
}
