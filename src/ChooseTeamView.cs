/*
 * Shows a horizontal team picker: it builds one list item per team from TeamManager's name table,
 * with an empty item at each end, highlights one team and slides the scroll content to center it.
 * Awake gathers the named children, then Start runs InitData, InitView and InitGridView in that
 * order, because the view reads currentTeamName and the grid fills the dictionaries that InitData
 * creates. The first OnGUI call then selects the starting team. A click updates the highlight, the
 * name label and CommonDataManager. The choose button stores the team in TeamManager and opens a
 * confirm popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RenveVel;
using BSKCore;
using DorneTra;

public class ChooseTeamView : MonoBehaviour
{

	private const string ITEM_NAME = "ChooseTeamItem";
    private const string EMPTY_ITEM_NAME = "ChooseTeamEmptyItem";
    /// <summary>
    /// Named child objects of this view, filled in Awake so InitView can look them up by name
    /// during Start.
    /// </summary>
    private Dictionary<string, GameObject> allObjects;

    GameObject _GridView;
    GameObject _ChooseTeamItem;
    GameObject _EmptyItem;
    ScrollRect _ScrollRect;

    string currentTeamName;
    RectTransform _ViewPointTransform;
    RectTransform _ContentTransform;
    /// <summary>
    /// Team name to its list item; OnClickTeam reads the item's GameObject name back as the team
    /// name.
    /// </summary>
    Dictionary<string, GameObject> itemDic;
    /// <summary>
    /// Team name to that item's ImgChoosen highlight, which OnClickTeam turns off for the old team
    /// and on for the new one.
    /// </summary>
    Dictionary<string, GameObject> selectedImgDic;
    Text _TeamNameText;

    /// <summary>
    /// Set by InitData so the first OnGUI call after Start selects the starting team; OnGUI can run
    /// several times per frame, and clearing the flag stops repeats.
    /// </summary>
    bool isInit;

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        InitData();
        InitView();
        InitGridView();
    }

    void OnGUI()
    {
        if (isInit)
        {
            // On this first call the item already matches currentTeamName, so OnClickTeam centers
            // it and switches its own highlight off and back on.
            OnClickTeam(itemDic[currentTeamName]);
            isInit = false;
        }
    }

    void InitData()
    {
        // Starts on the middle team: with 5 teams, 5 / 2 = 2 picks the third name, and with 4
        // teams index 2 also picks the third. An empty table gives index 0 and the lookup throws.
        int middleIndex = Singleton<TeamManager>.Instance.TeamNameDic.Count / 2;
        currentTeamName = Singleton<TeamManager>.Instance.TeamNameDic[middleIndex];

        itemDic = new Dictionary<string, GameObject>();
        selectedImgDic = new Dictionary<string, GameObject>();
        isInit = true;
    }

    void InitView()
    {
        _ChooseTeamItem = ResourceUtils.GetPrefabView(ITEM_NAME);
        _EmptyItem = ResourceUtils.GetPrefabView(EMPTY_ITEM_NAME);

        _ScrollRect = allObjects["ScrollRect"].GetComponent<ScrollRect>();
        _ViewPointTransform = _ScrollRect.viewport;
        _ContentTransform = _ScrollRect.content;

        _GridView = allObjects["Grid"].gameObject;
        _TeamNameText = allObjects["TxtTeamName"].GetComponent<Text>();
        // Shows the middle team's name before any click; OnClickTeam updates it afterward.
        _TeamNameText.text = currentTeamName;

        GameObject _BtnChoose = allObjects["BtnChoose"];
        UIEventListener.Get(_BtnChoose).onClick = OnChoose;
    }

    void OnChoose(GameObject obj)
    {
        // Only this button writes the choice to TeamManager; clicking a team only updates
        // CommonDataManager.
        Singleton<TeamManager>.Instance.CurrentTeamName = currentTeamName;

        WindowUtil.ShowPopUpWindow("ChooseTeamConfirmView", -1, false);
    }

    /// <summary>
    /// 初始化列表
    /// </summary>
    void InitGridView()
    {
        // Empty items go before and after the teams; they are not added to itemDic or
        // selectedImgDic, so they can't be selected.
        GameUIUtils.AddViewByPrefab(_EmptyItem, _GridView, -1);
        for (int i = 0; i < Singleton<TeamManager>.Instance.TeamNameDic.Count; i++)
        {
            string name = Singleton<TeamManager>.Instance.TeamNameDic[i];
            GameObject _CurrentItem = GameUIUtils.AddViewByPrefab(_ChooseTeamItem, _GridView, -1);
            Dictionary<string, GameObject> itemObjects = GameUIUtils.CollectAllGameObjects(_CurrentItem);
            _CurrentItem.name = name;
            Text _TxtTeamName = itemObjects["TxtTeamName"].GetComponent<Text>();
            _TxtTeamName.text = name;
            GameObject _ImgChoosen = itemObjects["ImgChoosen"];
            // Add throws if a team name repeats, so a duplicate stops the build here, before the
            // itemDic check below is reached.
            selectedImgDic.Add(name, _ImgChoosen);
            Image teamImg = itemObjects["TeamLogo"].GetComponent<Image>();
            teamImg.sprite = Singleton<TeamManager>.Instance.TeamImgDic[name];
            Button button = itemObjects["BtnTeam"].GetComponent<Button>();
            // _CurrentItem is declared inside the loop, so each listener captures its own item.
            button.onClick.AddListener(() =>
            {
                OnClickTeam(_CurrentItem);
            });
            if (!itemDic.ContainsKey(name))
            {
                itemDic.Add(name, _CurrentItem);
            }
        }
        GameUIUtils.AddViewByPrefab(_EmptyItem, _GridView, -1);
    }

    void OnClickTeam(GameObject obj)
    {
        // Does nothing while no team name is set.
        if (!string.IsNullOrEmpty(currentTeamName))
        {

            CenterToSelected(obj);

            // The item's GameObject name, set to the team name in InitGridView, is the key for the
            // new highlight.
            selectedImgDic[currentTeamName].SetActive(false);
            currentTeamName = obj.name;
            selectedImgDic[currentTeamName].SetActive(true);

            Singleton<CommonDataManager>.Instance.CurrentTeamName = currentTeamName;

            _TeamNameText.text = currentTeamName;
        }
    }

    /// <summary>
    /// 滑动ScrollView使Item位于ViewPoint中心点
    /// </summary>
    /// <param name="_SelectedGo"></param>
    private void CenterToSelected(GameObject _SelectedGo)
    {
        // Width of the ScrollRect's own RectTransform in world units: 800 wide at a lossy scale of
        // 0.5 gives 400.
        float _ContentWidth =
            _ScrollRect.gameObject.GetComponent<RectTransform>().sizeDelta.x *
            _ScrollRect.gameObject.transform.lossyScale.x;
        RectTransform _TargetRect = _SelectedGo.GetComponent<RectTransform>();
        Vector3 vCenter =
            _ViewPointTransform.localPosition + (Vector3)_ViewPointTransform.rect.center;
        Vector3 vTarget = _TargetRect.position;
        // Wraps the target's world x into that width: with 400 and x = 950, x becomes 150.
        vTarget.x %= _ContentWidth;
        // Distance from the target to the viewport center; adding it to the content position moves
        // the target toward that center.
        Vector3 vOffset = vCenter - vTarget;
        vOffset.z = 0f;
        Vector3 vResult = _ContentTransform.position + vOffset;
        // Keeps the content's y so the move is only horizontal.
        vResult.y = _ContentTransform.position.y;
        // move to
        DOTween.To(() => { return _ContentTransform.position; }, x => _ContentTransform.position = x, vResult, 1f);
    }
}
