/*
 * Popup for one adventure level: ShowDialog stores the level and fills the title and description.
 * Confirming sets adventure mode and the current level, loads the main scene and closes the
 * dialog, each after 0.2 s.
 */
using UnityEngine;
using RenveVel;
using UnityEngine.UI;
using BSKCore;

public class AdventureDialog : BaseDialog
{
    [SerializeField]
    Text Title;

    [SerializeField]
    Text Desc;

    AdventureLevel level;

    void OnEnable()
    {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.ESCAPE, Escape);
    }

    void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.ESCAPE, Escape);
    }

    protected override void OnClickConfirm()
    {
        base.OnClickConfirm();

        // Invoke finds methods by name, so renaming EnterGame or CloseDialog breaks these calls
        // with no compile error.
        Invoke("EnterGame", .2f);
        Invoke("CloseDialog", .2f);
    }

    void Escape(Notification notific)
    {
        // Closes only when this dialog is the last child of the sender's object, which is the one
        // drawn on top.
        if (notific.sender.gameObject.transform.childCount >= 1 &&
            notific.sender.gameObject.transform.GetChild(notific.sender.gameObject.transform.childCount - 1).name == gameObject.name)
        {
            WindowUtil.CloseWindow(gameObject);
        }
    }

    private void EnterGame()
    {
        UserDataManager.Instance.CurrentPattern = BSKGameModel.Adventure;
        AdventureManager.Instance.CurrentLevel = level;
        BSKSceneManager.LoadMainScene();
    }

    public void ShowDialog(AdventureLevel level)
    {
        this.level = level;
        Title.text = level.LevelName;
        Desc.text = level.LevelDesc;
    }
}
