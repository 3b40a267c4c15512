/*
 * A popup for editing the player's name. Confirm is enabled only for 1 to 20 characters.
 * Confirming stores the name locally, uploads it, broadcasts an event-data update and closes the
 * window. Closing plays the Disappear animation when an Animator is set, and closes the window 0.1
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using RenveVel;
using DorneTra;
using BSKCore;
using Jalsarix;
public class NameChangeView : MonoBehaviour 
{
    [SerializeField]
    private Button _CloseBtn;

    [SerializeField]
    private Button _ConfirmBtn;

    [SerializeField]
    private InputField _NameInput;

    [SerializeField]
    private Animator animator;

    void Start()
    {
        _CloseBtn.onClick.RemoveAllListeners();
        _CloseBtn.onClick.AddListener(OnClickClose);

        _ConfirmBtn.onClick.RemoveAllListeners();
        _ConfirmBtn.onClick.AddListener(OnClickConfirm);

        // The enabled state is set only by these changes, not when the view opens. Setting the
        // text below triggers this handler and sets it.
        _NameInput.onValueChanged.RemoveAllListeners();
        _NameInput.onValueChanged.AddListener((value) =>
        {
            // 名称不可超过20个字符
            if (string.IsNullOrEmpty(value) || value.Length > 20)
            {
                _ConfirmBtn.interactable = false;
            }
            else
            {
                _ConfirmBtn.interactable = true;
            }
        });

        //加载本地存储的用户昵称
        string name = CommonDataManager.Instance.UserName;
        if (!string.IsNullOrEmpty(name))
        {
            _NameInput.text = name;
        }
    }

    /// <summary>
    /// Takes the name from EventManager instead of CommonDataManager, and sets Confirm's state
    /// directly by the same 1 to 20 character rule.
    /// </summary>
    public void LoadLocalConfig()
    {
        _NameInput.text = EventManager.Instance.UserName;
        _ConfirmBtn.interactable = !string.IsNullOrEmpty(_NameInput.text) && _NameInput.text.Length <= 20;
        _CloseBtn.gameObject.SetActive(true);
    }

    void OnClickClose()
    {
        SoundController.Instance.PlayButtonPress();
        if (animator != null)
        {
            animator.SetBool("Disappear", true);
            Invoke("CloseView", 0.1f); ;
        }
        else
        {
            CloseView();
        }
    }

    void CloseView()
    {
        WindowUtil.CloseWindow(gameObject);
    }

    void OnClickConfirm()
    {
        int n;
        // In debug builds, a name that starts with a digit also sets the current event type to
        // that digit.
        if (AppConfig.Debug && int.TryParse(_NameInput.text.Substring(0,1), out n))
        {
            EventManager.Instance.CurrentEvent.config.eventType = n;
        }
        CommonDataManager.Instance.UserName = _NameInput.text;
        // The local name is set before upload. EVENT_UPDATE_NAME is sent only on success, and
        // failure has no handler.
        NetworkManager.Instance.UploadUserName(CommonDataManager.Instance.UserId, _NameInput.text, OnSuccess, null);
        // Sent at once, without waiting for the upload result.
        Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.EVENT_UPDATE_DATA, EventManager.Instance.CurrentEvent);

        OnClickClose();
    }

    void OnSuccess(string resp)
    {
        Singleton<NotificationController>.Instance.SendNotification(NotificationDefine.EVENT_UPDATE_NAME);
    }

}
