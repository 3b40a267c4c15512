/*
 * Dialog that fills its texts from EventManager's current event; on confirm it logs the entry and
 * opens the EventActivityView popup.
 */
using UnityEngine;

public class EventDialog : BaseDialog
{
    [Header("EventDialog")]
    [SerializeField]
    protected UnityEngine.UI.Text title;
    [SerializeField]
    protected UnityEngine.UI.Text message;
    [SerializeField]
    protected UnityEngine.UI.Image eventIcon;
    [SerializeField]
    protected UnityEngine.UI.Text eventRewardTip;

    protected override void Start()
    {
        base.Start();

        // With no current event there is nothing to show, so the dialog closes right after base
        // setup.
        if (Singleton<RenveVel.EventManager>.Instance.CurrentEvent != null)
        {
            SetupEventContent(Singleton<RenveVel.EventManager>.Instance.CurrentEvent);
        }
        else
        {
            CloseDialog();
        }
    }

    protected override void OnClickConfirm()
    {
        base.OnClickConfirm();

       
        // The new_event action tells this entry apart from EventGuideView, which logs the same
        // event name with the action guide.
        Singleton<EventLogger>.Instance.LogEvent(EventConst.START_ENTER_EVENT, "action", "new_event");

		DorneTra.WindowUtil.ShowPopUpWindow("EventActivityView", -1, true);

		CloseDialog();
    }

    private void SetupEventContent(EventInfoModel eventInfoModel)
    {
        title.text = eventInfoModel.title;
        message.text = eventInfoModel.desc;
        // Without a config, the reward tip keeps whatever text it already had.
        if (eventInfoModel.config != null)
        {
            eventRewardTip.text = eventInfoModel.config.eventMsg;
        }
    }
}
