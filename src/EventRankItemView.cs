/*
 * Renders one leaderboard row from an EventRankModel, for both the nearby slots and the scrolling
 * top list. The player's own row is tinted with the self color, gets larger fonts only in the
 * nearby panel, and shows the name editor image, whose click opens the name-change window. While
 * enabled, the row redraws its name on event data notifications.
 */
using UnityEngine;
using UnityEngine.UI;
using BSKCore;
using DorneTra;
using RenveVel;
using System;

public class EventRankItemView : MonoBehaviour {

    EventRankModel eventRankModel;

    [SerializeField]
    private Text _Rank;
    [SerializeField]
    private Text _Name;
    [SerializeField]
    private Text _Score;
    [SerializeField]
    private Image _NameEditor;

    [SerializeField]
    private Image _Dot;
    

    [SerializeField]
    private Color _NormalColor = ColorUtils.GetColorFromString("#D4D4D4");
    [SerializeField]
    private Color _SelfColor = ColorUtils.GetColorFromString("#00B5E5");

    void OnEnable()
    {
        NotificationController.Instance.AddNotificationListener(NotificationDefine.EVENT_UPDATE_DATA , Refresh);
    }

    void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(NotificationDefine.EVENT_UPDATE_DATA, Refresh);
    }

    public void LoadEventRankModel(EventRankModel eventRankModel){
        this.eventRankModel = eventRankModel;
        _Rank.text = eventRankModel.rank.ToString();
        _Rank.color = eventRankModel.isSelf ? _SelfColor : _NormalColor;
        // The player's own row in the nearby panel uses 60 for rank and score and 40 for the name;
        // every other row uses 50 and 36.
        _Rank.fontSize = eventRankModel.isSelf && eventRankModel.isNearby ? 60 : 50;

        SetName();
        _Name.color = eventRankModel.isSelf ? _SelfColor : _NormalColor;
        _Name.fontSize = eventRankModel.isSelf && eventRankModel.isNearby ? 40 : 36;
        _Score.text = eventRankModel.score.ToString();
        _Score.color = eventRankModel.isSelf ? _SelfColor : _NormalColor;
        _Score.fontSize = eventRankModel.isSelf && eventRankModel.isNearby ? 60 : 50;

        if (_NameEditor)
        {
            _NameEditor.gameObject.SetActive(eventRankModel.isSelf);
            // The click handler is assigned rather than added, so loading a row again does not
            // stack handlers.
            UIEventListener.Get(_NameEditor.gameObject).onClick = OnClickChangeName;
        }
    }

    void OnClickChangeName(GameObject go)
    {
        SoundController.Instance.PlayButtonPress();

        GameObject changeName = WindowUtil.ShowPopUpWindow("NameChangeView");
        if (changeName.GetComponent<NameChangeView>())
        {
            NameChangeView nameChangeView = changeName.GetComponent<NameChangeView>();
            nameChangeView.LoadLocalConfig();
        }
    }

    void Refresh(Notification notific)
    {
        // Before any model is loaded there is nothing to redraw.
        if (eventRankModel != null)
        {
            SetName();
            _Name.color = eventRankModel.isSelf ? _SelfColor : _NormalColor;
            _Name.fontSize = eventRankModel.isSelf && eventRankModel.isNearby ? 40 : 36;
        }
    }

    void SetName()
    {
        // The player's own name comes from the local profile. If that is empty, it falls back to
        // the event manager's name, and the dot is shown on the player's own row only in that
        // case.
        string userName = CommonDataManager.Instance.UserName;

        if (string.IsNullOrEmpty(userName))
        {
            userName = EventManager.Instance.UserName;

            if (_Dot)
            {
                _Dot.gameObject.SetActive(eventRankModel.isSelf);
            }
            
        }
        else
        {
            if (_Dot)
            {
                _Dot.gameObject.SetActive(false);
            }
        }
        string name = eventRankModel.isSelf ? userName :  eventRankModel.name.ToString();
        // A name containing '@' shows only the part before the first one, so "abc@def" becomes
        // "abc".
        if (name.Contains("@"))
        {
            _Name.text = name.Split('@')[0];
        }
        else
        {
            _Name.text = name;
        }
    }
}

[Serializable]
public sealed class EventRankModel {
    public string userId;
    public string name;
    public int rank;
    public int score;

    public bool isNearby = false;

    public EventRankModel() { }

    /// <summary>
    /// Copies the four leaderboard fields; isNearby stays false until the caller sets it.
    /// </summary>
    public EventRankModel(EventLeaderboardItem item)
    {
        this.userId = item.user_id;
        this.name = item.user_name;
        this.rank = item.rank;
        this.score = item.score;

    }

    // 判断是否为自己的Model
    public bool isSelf
    {
        get
        {
            // Evaluated on every read against the current user id, so a row stops counting as the
            // player's own if that id changes.
            return CommonDataManager.Instance.UserId.Equals(userId);
        }
    }
}
