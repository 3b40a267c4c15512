/*
 * Drives the event screen, which has an adventure page with the event's details and start button
 * and a leaderboard page with the player's nearby ranks and a scrolling top list. Start shows any
 * cached event, subscribes to the event manager's load events and asks it to fetch the event. Each
 * time event details arrive, SetupEventContent fills the page and LoadLeaderboard requests the
 * ranking, whose reply is handled by OnEventLeaderboardLoaded. Name and data notifications are
 * heard only while the object is enabled, while the manager events stay subscribed until it is
 * destroyed. pageIndex is shared by the tab handlers, the refresh-button logic and the load
 * callback to decide which feedback to show.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using BSKCore;
using DorneTra;
using RenveVel;

public class EventActivityView : MonoBehaviour
{
    // Tab
    const int Page_ADV = 0;
    const int Page_LEADERBOARD = 1;
    
     // Tab切换
    private int pageIndex;

    // 排行Tab角标
    [SerializeField]
    private GameObject _ActiveImage;
    
    [SerializeField]
    private GameObject _RankText;
    [SerializeField]
    private GameObject _AdventureText;
    [SerializeField]
    private Image _AdvTab;
    [SerializeField]
    private Image _LeaderboardTab;

    // top bar
    [SerializeField]
    private Button _ReturnBtn;
    [SerializeField]
    private CountDownController _TimeCountDown;

    // action bar
    [SerializeField]
    private Button _RefreshLeaderboard;
    [SerializeField]
    private Image _RefreshSuccess;
    [SerializeField]
    private DOTweenAnimation _RefreshAnimation;
    [SerializeField]
    private Transform _ActionGroup;
    [SerializeField]
    private Sprite _refreshRqeusSprite;
    [SerializeField]
    private Sprite _refreshLoadingSprite;
    
    
    // 活动详情
    [Header("活动详情")]
    [SerializeField]
    private GameObject EventRoot;
    [SerializeField]
    private Text _EventName;
    [SerializeField]
    private Image _EventIcon;
    [SerializeField]
    private Text _EventDesc;
    [SerializeField]
    private Text _LocalRecord;
    [SerializeField]
    private Text _WorldRecord;
    [SerializeField]
    private Text _EventMessage;
    [SerializeField]
    private Button _EventStartBtn;
    
    // 活动排名
    [Header("活动排名")]
    [SerializeField]
    private GameObject LeaderboardRoot;
    [SerializeField]
    private Image _RedDot;
    [SerializeField]
    private ScrollRect _ScrollRect;
    [SerializeField]
    private GameObject _Grid;
    [SerializeField]
    private GameObject _ItemPrefab;
    /// <summary>
    /// Fixed slots for the nearby panel; SetupLeaderboardContent fills them by position and hides
    /// any slot past the end of the converted list.
    /// </summary>
    [SerializeField]
    private List<EventRankItemView> _NearbyList;
    [SerializeField]
    private RectTransform _Content;

    [Header("Tab切换")]
    private Color activeColor = ColorUtils.GetColorFromString("#00B5E5");
    private Color idleColor = ColorUtils.GetColorFromString("#282828");


    [Header("动画相关")]
    [SerializeField]
    private Animator animator;
    /// <summary>
    /// Last event shown, kept so ConvertNearbyList can reconcile the stored best score for its
    /// event id; it is null until SetupEventContent first runs.
    /// </summary>
    private EventInfoModel eventModel;
    /// <summary>
    /// Pending 2-second wait that puts the refresh button back after a successful load;
    /// ResetActionGroup stops it so an earlier reset does not leave a second one pending.
    /// </summary>
    private Coroutine _ResetRefreshCoroutine;
    /// <summary>
    /// Set once the grid cell width has been matched to the content width, so Update resizes the
    /// cells only once.
    /// </summary>
    private bool widthSettle;
    /// <summary>
    /// Subscribes before calling FetchEventInfo so the reply cannot arrive unheard, and shows the
    /// cached event first so the page is filled without waiting. The adventure tab is always the
    /// starting page.
    /// </summary>
    void Start()
    {
        EventInfoModel eventInfoModel = EventManager.Instance.CurrentEvent;
        if (eventInfoModel != null)
        {
            SetupEventContent(eventInfoModel);
        }
        EventManager.Instance.OnEventLoaded += OnEventLoaded;
        EventManager.Instance.OnEventLeaderboardLoaded += OnEventLeaderboardLoaded;
        EventManager.Instance.FetchEventInfo();
        pageIndex = Page_ADV;
        SetupPageTabController();
        SetupActionBar();
        PopupChangeNameDialog();
    }

    void OnEnable()
    {
        // These listeners exist only while the view is enabled and are removed in OnDisable, so a
        // hidden view ignores name and data notifications.
        NotificationController.Instance.AddNotificationListener(NotificationDefine.EVENT_UPDATE_NAME, RefreshLeaderboard);
        NotificationController.Instance.AddNotificationListener(NotificationDefine.EVENT_UPDATE_DATA, SetupEventContent);
    }

    void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(NotificationDefine.EVENT_UPDATE_NAME, RefreshLeaderboard);
        NotificationController.Instance.RemoveEventListener(NotificationDefine.EVENT_UPDATE_DATA, SetupEventContent);
    }

    void Update()
    {
        // 动态设置cell width
        if (_Grid.GetComponent<GridLayoutGroup>())
        {
            // Content width stays 0 until the layout has been computed, so the check repeats each
            // frame until it is positive; a 720-wide content then gets cells 720 wide with their
            // height unchanged.
            if (_Content.rect.width > 0 && !widthSettle)
            {
                GridLayoutGroup layout = _Grid.GetComponent<GridLayoutGroup>();
                layout.cellSize = new Vector2(_Content.rect.width, layout.cellSize.y);
                widthSettle = true;
            }
        }
    }

    /// <summary>
    /// Removes the manager subscriptions made in Start; without this the manager would keep calling
    /// into a destroyed view.
    /// </summary>
    void OnDestroy()
    {
        EventManager.Instance.OnEventLeaderboardLoaded -= OnEventLeaderboardLoaded;
        EventManager.Instance.OnEventLoaded -= OnEventLoaded;
    }

    void PopupChangeNameDialog()
    {
        // The name prompt appears only when the manager reports BreakLeaderboardLimit and the
        // local user has no name yet.
        if (!EventManager.Instance.BreakLeaderboardLimit)
        {
            return;
        }

        string userName = CommonDataManager.Instance.UserName;

        if (string.IsNullOrEmpty(userName))
        {
            GameObject changeName = WindowUtil.ShowPopUpWindow("TopNameInputView");
            NameChangeView nameChangeView = changeName.GetComponent<NameChangeView>();
            if (nameChangeView)
            {
                nameChangeView.LoadLocalConfig();
            }
        }
    }


    // 加载排行
    private void LoadLeaderboard(string eventId)
    {
        // Shows the cached ranking right away, then switches the refresh button to the loading
        // sprite, starts its spin and requests fresh data; the reply comes back through
        // OnEventLeaderboardLoaded.
        EventLeaderboard leaderboard = EventManager.Instance.CurrentLeaderboard;
        if (leaderboard != null)
        {
            SetupLeaderboardContent(leaderboard);
        }
        
        _RefreshLeaderboard.gameObject.GetComponent<Image>().sprite = _refreshLoadingSprite;
        _RefreshAnimation.DOPlay();
        EventManager.Instance.FetchLeaderboard(eventId);
    }

    // 加载event回调
    private void OnEventLoaded(object sender, EventArgs args){
        SetupEventContent(EventManager.Instance.CurrentEvent);
    }
    // 加载Leaderboard回调
    private void OnEventLeaderboardLoaded(object sender, EventArgs args) {
        SetupLeaderboardContent(EventManager.Instance.CurrentLeaderboard);        
        
        // Success feedback is shown only on the leaderboard page: the refresh button is swapped
        // for the success icon, the spin is paused, and ResetRefreshState restores the button
        // after 2 seconds.
        if (pageIndex == Page_LEADERBOARD)
        {
            _RefreshLeaderboard.gameObject.SetActive(false);
            _RefreshSuccess.gameObject.SetActive(true);
            // 关闭旋转
            if (_RefreshAnimation != null)
            {
                _RefreshAnimation.DOPause();
            }
            
            _ResetRefreshCoroutine = StartCoroutine(ResetRefreshState());
        }

    }

    IEnumerator ResetRefreshState()
    {
        yield return new WaitForSeconds(2);
        ResetActionGroup();
    }

    // 刷新活动排行
    void RefreshLeaderboard(Notification notific) {
        // Redraws from the cached leaderboard without fetching, so a name change shows in the rows
        // at once.
        EventLeaderboard leaderboard = EventManager.Instance.CurrentLeaderboard;
        if (leaderboard != null)
        {
            SetupLeaderboardContent(EventManager.Instance.CurrentLeaderboard);
        }
    }

    // 刷新活动排行
    void SetupLeaderboardContent(EventLeaderboard leaderboard)
    {
        if (leaderboard == null)
        {
            return;
        }

        // Nearby rows: ConvertNearbyList yields at most 3 entries when the server sends more, and
        // each goes to the slot with the same index; with 2 entries and 3 slots, slots 0 and 1 are
        // loaded and slot 2 is hidden.
        List<EventLeaderboardItem> nearby_list = leaderboard.nearby_list;
        if (nearby_list != null)
        {
            List<EventRankModel> nearbys = ConvertNearbyList(nearby_list);
            for (int i = 0; i < nearbys.Count; i++)
                {
                    _NearbyList[i].LoadEventRankModel(nearbys[i]);
                }

                if (nearbys.Count < _NearbyList.Count)
                {
                    for (int i = nearbys.Count; i < _NearbyList.Count; i++)
                    {
                        _NearbyList[i].gameObject.SetActive(false);
                    }
                }
        }

        List<EventLeaderboardItem> top_list = leaderboard.top_list;
        if (top_list != null)
        {
            // 清理滚动控件的元素
            for (int childCount = _Grid.transform.childCount, i =0; i < childCount; i++)
            {
                // childCount is read once and Destroy only takes effect at the end of the frame,
                // so the children keep their indices while the loop walks them.
                Destroy(_Grid.transform.GetChild(i).gameObject);
            }
            // 加载到滚动控件
            foreach (EventLeaderboardItem item in top_list)
            {
                // Top-list rows are marked as not nearby, which keeps even the player's own row at
                // the regular font size.
                EventRankModel model = new EventRankModel(item);
                model.isNearby = false;
                GameObject rankItem = GameUIUtils.AddViewByPrefab(_ItemPrefab, _Grid);
                if (rankItem && rankItem.GetComponent<EventRankItemView>())
                {
                    EventRankItemView itemView = rankItem.GetComponent<EventRankItemView>();
                    itemView.LoadEventRankModel(model);

                }
            }

            // The world record is the first top-list entry's score; an empty list leaves the
            // previous text in place.
            if (top_list.Count > 0)
            {
                _WorldRecord.text = top_list[0].score.ToString();
            }
            // 重新设置大小
            _Content.sizeDelta = new Vector2(0, top_list.Count * 68 + 900);
            // The content height set above is 68 per row plus 900, so 10 rows give 1580; the
            // scroll then jumps back to the top.
            _ScrollRect.verticalNormalizedPosition = 1;
        }
    }
    
    // 处理nearby列表(数据的给值操作，用来填充控件)
    List<EventRankModel> ConvertNearbyList(List<EventLeaderboardItem> nearby_list)
    {
        // Window size: at most 3 entries are returned when the list is longer, and shorter lists
        // are returned whole, in their order.
        int nearbyCount = 3;
        // 构造显示列表
        List<EventRankModel> result = new List<EventRankModel>(nearbyCount);
        // 列表为空的请情况
        if (nearby_list == null || nearby_list.Count == 0)
        {
            return result;
        }

        // 如果个数大于3个人，搜索自己的position
        if (nearby_list.Count > nearbyCount)
        {
            // Stays -1 when the player's id is not in the list, which falls into the first branch
            // below and shows the first three entries.
            int self_position = -1;
            // 找到自己rank
            for (int i = 0; i < nearby_list.Count; ++i)
            {
                EventLeaderboardItem item = nearby_list[i];
                if (item.user_id.Equals(CommonDataManager.Instance.UserId))
                {
                    self_position = i;
                    // When the player's row is found, the stored best score for the event becomes
                    // the larger of the local and server values (skipped when AppConfig.Debug is
                    // set), and the red dot is lit only if the two scores were equal and the
                    // manager flags a new max score.
                    if (eventModel != null)
                    {
                        string event_id = eventModel.event_id;
                        int local_score = CommonDataManager.Instance.getMaxEventScore(event_id);
                        int server_score = nearby_list[i].score;
                        bool needUpdate = local_score == server_score;

                        if (!AppConfig.Debug)
                        {
                            CommonDataManager.Instance.setMaxEventScore(event_id, Math.Max(local_score, server_score));
                        }
                                              
                        MarkLeaderboardUpdate(needUpdate && EventManager.Instance.UserMaxScoreUpdate);
                    }
                    break;
                }
            }
            // 最低边界限定
            int start_position = 0;
            int end_position = 0; // 左闭右开区间
            // Window cases, end exclusive: self at 0 or 1 gives [0,3), self past Count-3 gives the
            // last three, otherwise one above and one below. With 6 entries, self 4 gives [3,6),
            // self 3 gives [2,5) and self 2 gives [1,4).
            if (self_position < 2)
            {
                start_position = 0;
                end_position = 3;
            }
            else if(self_position > nearby_list.Count - 3)
            {
                start_position = Math.Max(0, nearby_list.Count - 3);
                end_position = nearby_list.Count;
            }
            else
            {
                start_position = Math.Max(0, self_position - 1);
                end_position = Math.Min(nearby_list.Count, self_position + 2);
            }
            for (int i = start_position; i < end_position; i++)
            {
                EventLeaderboardItem nearby = nearby_list[i];
                EventRankModel model = new EventRankModel(nearby);
                model.isNearby = true;
                result.Add(model);
            }
        }
        else
        {
            foreach (EventLeaderboardItem nearby in nearby_list)
            {
                EventRankModel model = new EventRankModel(nearby);
                model.isNearby = true;
                result.Add(model);
            }
        }
        return result;
    }

    // 设置活动信息
    private void SetupEventContent(EventInfoModel eventInfoModel){
        // Keeps the model for ConvertNearbyList, fills the texts and icon, takes the local best
        // from the manager, and clears old listeners before binding the start button so repeated
        // calls do not stack handlers.
        this.eventModel = eventInfoModel;
        _EventName.text = eventInfoModel.title;
        _EventDesc.text = eventInfoModel.desc;
        _EventIcon.sprite = EventManager.Instance.CurrentEventIcon;

        if (eventInfoModel.config != null)
        {
            _EventMessage.text = eventInfoModel.config.eventMsg;
        }

        _LocalRecord.text = EventManager.Instance.MaxScoreInEvent(eventInfoModel.event_id).ToString();

        _EventStartBtn.onClick.RemoveAllListeners();
        _EventStartBtn.onClick.AddListener(OnClickStart);
        // Remaining time is the deadline minus now in milliseconds, cut to whole seconds; 90,500
        // ms left gives 90.
        long left_seconds = (eventInfoModel.deadline_timestamp - TimeUtils.GetCurrentUTCMilliSeconds())  / 1000;
        _TimeCountDown.StartCountDown(left_seconds);
        
        // Every event update also reloads the leaderboard.
        LoadLeaderboard(eventInfoModel.event_id);
    }

    private void SetupEventContent(Notification notific)
    {
        // Notification path: the event model is param[0]. Unlike the overload above, it leaves the
        // icon and message untouched and reads the local best from CommonDataManager.
        eventModel = notific.param[0] as EventInfoModel;
        _EventName.text = eventModel.title;
        _EventDesc.text = eventModel.desc;
       
        _LocalRecord.text = CommonDataManager.Instance.getMaxEventScore(eventModel.event_id).ToString();

        _EventStartBtn.onClick.RemoveAllListeners();
        _EventStartBtn.onClick.AddListener(OnClickStart);
        long left_seconds = (eventModel.deadline_timestamp - TimeUtils.GetCurrentUTCMilliSeconds()) / 1000;
        _TimeCountDown.StartCountDown(left_seconds);
        
        LoadLeaderboard(eventModel.event_id);
    }

    // 底部栏操作
    private void SetupActionBar()
    {
        _ReturnBtn.onClick.RemoveAllListeners();
        _ReturnBtn.onClick.AddListener(CloseView);
    }

    private void ResetActionGroup()
    {
        // Stops a pending ResetRefreshState wait first. On the adventure page nothing else
        // happens; otherwise the action group is shown, and the refresh button is turned upright,
        // given the request sprite and bound to a one-time click handler.
        if (_ResetRefreshCoroutine != null)
        {
            StopCoroutine(_ResetRefreshCoroutine);
        }

        if (pageIndex == Page_ADV)
        {
            return;
        }
        _ActionGroup.gameObject.SetActive(true);
        _RefreshAnimation.DOPause();
        _RefreshLeaderboard.gameObject.SetActive(true);
        _RefreshLeaderboard.gameObject.transform.DORotate(Vector3.zero, 0, RotateMode.FastBeyond360);
        _RefreshLeaderboard.gameObject.GetComponent<Image>().sprite = _refreshRqeusSprite;
        _RefreshSuccess.gameObject.SetActive(false);
        _RefreshLeaderboard.onClick.RemoveAllListeners();
        // On click: sound, loading sprite, spin, then a fetch for the current event. The listeners
        // are then removed so taps during the load do nothing until ResetActionGroup runs again
        // after the reply.
        _RefreshLeaderboard.onClick.AddListener(() => {
            SoundController.Instance.PlayButtonPress();

            _RefreshLeaderboard.gameObject.GetComponent<Image>().sprite = _refreshLoadingSprite;
            _RefreshAnimation.DOPlay();
            EventManager.Instance.FetchLeaderboard(EventManager.Instance.CurrentEvent.event_id);
            _RefreshLeaderboard.onClick.RemoveAllListeners();
        });
        
    }

    // 事件页面切换
    private void SetupPageTabController()
    {
        // The first page is placed without its slide-in, then both tabs get handlers that act only
        // when the tapped tab differs from the current page.
        if (pageIndex == Page_ADV)
        {
            ShowAdvContent(false);
        }
        else
        {
            ShowLeaderboardContent(false);
        }
        
        
        UIEventListener.Get(_AdvTab.gameObject).onClick = (GameObject gameObject) => {
            SoundController.Instance.PlayButtonPress();
            if (pageIndex != Page_ADV)
            {
                pageIndex = Page_ADV;
                ShowAdvContent();
            }
        };

        UIEventListener.Get(_LeaderboardTab.gameObject).onClick = (GameObject gameObject) => {
            SoundController.Instance.PlayButtonPress();
            if (pageIndex != Page_LEADERBOARD)
            {
                pageIndex = Page_LEADERBOARD;
                ShowLeaderboardContent();
                // Opening the leaderboard tab clears the red dot and the manager's max-score flag,
                // so the next nearby conversion keeps the dot off unless a new max score is
                // flagged.
                MarkLeaderboardUpdate(false);
                EventManager.Instance.UserMaxScoreUpdate = false;
            }
        };
        
    }

    private void MarkLeaderboardUpdate(bool updated)
    {
        _RedDot.gameObject.SetActive(updated);
    }

    // 关闭界面
    private void CloseView()
    {
        SoundController.Instance.PlayButtonPress();
        // The "out" trigger plays the exit animation; Close runs 0.1 s later and is looked up by
        // name through Invoke, so renaming Close would stop the window from closing.
        animator.SetTrigger("out"); 
        Invoke("Close", 0.1f);
    }

    private void Close()
    {
        WindowUtil.CloseWindow(gameObject);
    }

    private void OnClickStart(){
        SoundController.Instance.PlayButtonPress();
        // Sets event mode as the game pattern before loading the main scene.
        UserDataManager.Instance.CurrentPattern = BSKGameModel.Event;
        BSKSceneManager.LoadMainScene();
        
    }
    // ---- 页面动画 ---
    private void ShowAdvContent(bool withAnimation = true)
    {
        if (withAnimation)
        {
            AnimatePage(EventRoot.transform, true, Page_ADV);
            AnimatePage(LeaderboardRoot.transform, false, Page_LEADERBOARD);
            AnimateActiveImage(Page_ADV);
        }
        else
        {
            // Without animation only EventRoot's x is snapped to 0 and its active state is left as
            // is, while LeaderboardRoot still slides out.
            EventRoot.transform.localPosition = new Vector3(0, EventRoot.transform.localPosition.y, EventRoot.transform.localPosition.z);
            
            AnimatePage(LeaderboardRoot.transform, false, Page_LEADERBOARD);
            AnimateActiveImage(Page_ADV);
        }
        
        // The adventure page hides every child of the action group, including the refresh
        // controls.
        int count = _ActionGroup.gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            _ActionGroup.gameObject.transform.GetChild(i).gameObject.SetActive(false);
        }
        
    }
    private void ShowLeaderboardContent(bool withAnimation = true)
    {
        // Logs an impression each time the leaderboard page is shown; ResetActionGroup at the end
        // readies the refresh button.
        EventLogger.Instance.LogEvent("show_rank", "action", "impresstion");
        AnimatePage(EventRoot.transform, false, Page_ADV);
        AnimatePage(LeaderboardRoot.transform, true, Page_LEADERBOARD);
        AnimateActiveImage(Page_LEADERBOARD);
        ResetActionGroup();
        


    }

    private void AnimateActiveImage(int direction)
    {
        // Slides the tab highlight to x = -125 for the adventure page or 125 for any other page,
        // over 0.25 s.
        _ActiveImage.transform.DOLocalMoveX(direction == Page_ADV ? -125 : 125, 0.25f);
    }

    /// <summary>
    /// Page 0 enters and leaves on the left, others on the right, one screen width away. A hidden
    /// page is put back to its starting position and deactivated after the slide, so a later show
    /// slides it back to the same place. A slide still running is first finished, so a quick
    /// switch back starts from the page's place.
    /// </summary>
    private void AnimatePage(Transform transform, bool show, int direction)
    {
        int Direction_left = 0;
        float duration = 0.25f;
        transform.DOKill(true);
        Vector3 initPosition = transform.localPosition;
        if (show)
        {
            if (Direction_left == direction)
            {
                transform.localPosition = new Vector3(-Screen.width, initPosition.y, initPosition.z);
            }
            else
            {
                transform.localPosition = new Vector3(Screen.width, initPosition.y, initPosition.z);
            }
            
            transform.gameObject.SetActive(true);
            transform.DOLocalMoveX(initPosition.x, duration);
        }
        else
        {
            float target = Direction_left == direction ? -Screen.width : Screen.width;
            transform.DOLocalMoveX(target, duration).OnComplete(() =>{
                transform.localPosition = initPosition;
                transform.gameObject.SetActive(false);
            });
        }

    }
}
