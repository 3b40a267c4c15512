/*
 * Confirms the team choice in a popup that shows TeamManager's current team logo. Yes closes every
 * window, logs a choose_team event with the team name and opens StartView; close shuts only this
 * popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorneTra;
using RenveVel;
using BSKCore;

public class ConfirmView : MonoBehaviour
{
    private Dictionary<string, GameObject> allObjects;

    void Awake()
    {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }


    // Use this for initialization
    void Start()
    {
        GameObject btnYes = allObjects["BtnYes"];
        UIEventListener.Get(btnYes).onClick = OnClickYes;

        GameObject btnClose = allObjects["BtnClose"];
        UIEventListener.Get(btnClose).onClick = OnClickClose;

        // Read in Start, so the logo reflects the team that ChooseTeamView stored before opening
        // this popup.
        Image logo = allObjects["TeamLogo"].GetComponent<Image>();
        logo.sprite = Singleton<TeamManager>.Instance.CurrentTeamSprite;
    }

    void OnClickClose(GameObject go)
    {
        WindowUtil.CloseWindow(gameObject);
    }

    void OnClickYes(GameObject obj)
    {
        WindowUtil.CloseAllWindow();
        Singleton<EventLogger>.Instance.LogEvent("choose_team", "action",
                    "TeamName : " + Singleton<TeamManager>.Instance.CurrentTeamName);
        WindowUtil.ShowNormalWindow("StartView", -1);
    }

    // Update is called once per frame
    void Update()
    {

    }

}
