/*
 * Fills the event entry banner from the event manager's cached event. It is not activated for a
 * user with no id or for an event that has not started; otherwise it shows the title, icon and
 * remaining time and binds the given click action.
 */
using UnityEngine;
using UnityEngine.UI;
using RenveVel;

public class EventBanner : MonoBehaviour
{
    [Header("事件模式相关")]
    [SerializeField]
    private Text _EventName;
    [SerializeField]
    private CountDownController _EventCountDown;
    [SerializeField]
    private Button EventEnterBtn;
    [SerializeField]
    private Image EventIcon;

    public void LoadEvent(UnityEngine.Events.UnityAction clickAction){
        if (string.IsNullOrEmpty(CommonDataManager.Instance.UserId)) {
            return;
        }
        
        EventInfoModel eventInfoModel = EventManager.Instance.CurrentEvent;
        if (eventInfoModel != null)
        {
            EventIcon.sprite = EventManager.Instance.CurrentEventIcon;

            // This first value is time since the start, not time left: a negative result means the
            // event has not begun, so the banner is not shown. The variable is then reused for the
            // seconds until the deadline.
            long left_seconds = (TimeUtils.GetCurrentUTCMilliSeconds() - eventInfoModel.start_timestamp)  / 1000;
            if (left_seconds < 0) {
                return;
            }

            this.gameObject.SetActive(true);
            left_seconds = (eventInfoModel.deadline_timestamp - TimeUtils.GetCurrentUTCMilliSeconds())  / 1000;
            _EventCountDown.lastSecond = left_seconds;
            _EventName.text = eventInfoModel.title;


            EventEnterBtn.onClick.RemoveAllListeners();
            if (clickAction != null) {
                EventEnterBtn.onClick.AddListener(clickAction);
            }
        }
    }
}
