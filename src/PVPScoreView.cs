/*
 * Shows the end-of-match result of a player-versus-AI game and sends the player back to the menu.
 * InitView looks up the result panels by name and then calls ShowResult. ShowResult compares the
 * two GoalSetting scores and activates exactly one of the win, lose or draw panels. It also logs
 * analytics, records the outcome for the AI level, saves the match and wires the OK button. The
 * base-class hooks queue a three-second wait before the common actions and the return to the menu
 * after them, while the OK button plays a disappear animation and returns one second later.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class PVPScoreView : BaseScoreView 
{

	#region 私有变量
	/// <summary>
	/// Outcome codes passed to AILevelRecord; a draw counts as AI_FAIL because only a strictly
	/// higher AI score maps to AI_WIN.
	/// </summary>
	const int AI_WIN = 1;
	const int AI_FAIL = 0;

	Text _TheirsResultText;
	Text _OurResultText;

	GameObject _WinView;
	GameObject _LoseView;

	GameObject _DrawView;
	GameObject _ResultView;

	GameObject _GameOverView;

	public Button _OkBtn;

	public GoalSetting playerGoalSetting;
	public GoalSetting aiGoalSetting;
    #endregion

    /// <summary>
    /// Set by the first ReturnToMenu call, so a later call from the queued action or the button
    /// path cannot load the menu or close the window a second time.
    /// </summary>
    public bool Destroyed = false;

    Animator[] anims;

    Queue<UnityEngine.Events.UnityAction> Actions = new Queue<UnityEngine.Events.UnityAction>();

    protected override void BeforeCommonAction() 
    {
        AddAction(WaitForShowAd, false);
    }

    protected override void AfterCommonAction()
    {
        AddAction(ReturnToMenu, false);
    }

    protected override void InitView() 
    {
        // Keys must match entries in AllObjects, and ShowResult runs last because it needs every
        // one of these lookups assigned.
        _WinView = AllObjects["WinView"];
        _LoseView = AllObjects["LoseView"];
        _DrawView = AllObjects["DrawView"];
        _ResultView = AllObjects["ResultContent"];
        _GameOverView = AllObjects["GameOver"];
        _TheirsResultText = AllObjects["Result_Theirs"].GetComponent<Text>();
        _OurResultText = AllObjects["Result_Ours"].GetComponent<Text>();
        ShowResult();
    }

    protected override void LogEvent() 
    {
        Singleton<EventLogger>.Instance.LogEvent("pvp_score", "action", "show");
        Singleton<EventLogger>.Instance.LogEvent("internet_when_result", "result", Application.internetReachability == NetworkReachability.NotReachable ? "0" : "1");
        ReportAdState("pvp_score");
    }

    public void ShowResult()
    {
        _GameOverView.SetActive(false);
        _ResultView.SetActive(true);
        AIMode aiMode = Resources.Load("Configs/AISetting") as AIMode;
        int playerCurrentScore = playerGoalSetting.currentScore;
        int aICurrentScore = aiGoalSetting.currentScore;

        // Rich-text color tags colour the AI score orange and the player score blue.
        _TheirsResultText.text = "<color=#ff7f44>" + aICurrentScore + "</color>";
        _OurResultText.text = "<color=#00C1EA>" + playerCurrentScore + "</color>";

        string playerResult = string.Empty;
        // The three comparisons are exhaustive and mutually exclusive, so exactly one theme is
        // shown and playerResult is always set; for example, player 3 and AI 2 give "win".
        if (playerCurrentScore > aICurrentScore)
        {
            ShowWinTheme();
            playerResult = "win";
        }
        if (aICurrentScore > playerCurrentScore)
        {
            ShowLoseTheme();
            playerResult = "lose";
        }
        if (aICurrentScore == playerCurrentScore)
        {
            ShowDrawTheme();
            playerResult = "draw";
        }
        //Show ai challenge level result analytics  
        Singleton<EventLogger>.Instance.LogEvent("pvp_result", "result", aiMode.AIChallengeLevel + "_" + playerResult);
        // The flag is cleared after logging, so the first-time events fire only for the first PvP
        // result.
        if(Singleton<CommonDataManager>.Instance.IsFirstPVP)
        {
            Singleton<EventLogger>.Instance.LogEvent("pvp_first_time", "action", "show");
            Singleton<EventLogger>.Instance.LogEvent("first_result_pvp","action",string.Format("{0}-{1}",aiMode.AIChallengeLevel, playerResult));
            Singleton<CommonDataManager>.Instance.IsFirstPVP = false;
        }

        // Player 3 against AI 5 records AI_WIN for the current challenge level, while a 4-4 draw
        // records AI_FAIL.
        AILevelRecord.Instance.UpdateAILevelRecord(aiMode.AIChallengeLevel, aICurrentScore > playerCurrentScore ? AI_WIN : AI_FAIL);
        Singleton<GameRecordManager>.Instance.SavePvPGameRecord(new PvPGameRecord() { PlayScore = playerCurrentScore, PlayTime = DateTime.Now, AILevel = aiMode.AIChallengeLevel, AIScore = aICurrentScore });
        UIEventListener.Get(_OkBtn.gameObject).onClick = NoAdClick;
    }
    /// <summary>
    /// Holds the action sequence for three seconds so the result animation can play, then continues
    /// with the next queued action.
    /// </summary>
    private IEnumerator WaitAnimationEnd() {
        yield return new WaitForSeconds(3f);
        PerformNextAction();
    }
    private void WaitForShowAd() {
        StartCoroutine(WaitAnimationEnd());
    }
    private void OnApplicationPause(bool pauseStatus)
    {
        //Application in pause status        
        if (pauseStatus)
            Singleton<EventLogger>.Instance.LogEvent("pause_game", "action", "pvp_score");
    }
    private void ShowDrawTheme()
    {
        _WinView.SetActive(false);
        _LoseView.SetActive(false);
        _DrawView.SetActive(true);
    }

    private void ShowWinTheme()
    {
        Singleton<SoundController>.Instance.PlayWin();
        _WinView.SetActive(true);
        _LoseView.SetActive(false);
        _DrawView.SetActive(false);
    }

    private void ShowLoseTheme()
    {
        Singleton<SoundController>.Instance.PlayLose();
        _WinView.SetActive(false);
        _LoseView.SetActive(true);
        _DrawView.SetActive(false);
    }

    public void AnimOver_2()
    {
        Singleton<EventLogger>.Instance.LogEvent("pvp_score", "action", "ClickNoAd");
        ReturnToMenu();
    }

    public void NoAdClick(GameObject gameObject)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();

        // Every Animator under the result panel gets the Disappear trigger, and the one-second
        // delay below lets it play before leaving.
        anims = _ResultView.GetComponentsInChildren<Animator>();
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].SetTrigger("Disappear");
        }
        // Invoke finds the method by its name, so renaming AnimOver_2 silently breaks the return
        // to the menu.
        Invoke("AnimOver_2", 1f);
    }

    private void ReturnToMenu() 
    {
        if (Destroyed) return;
        Destroyed = true;
        BSKSceneManager.LoadMenuScene();
        WindowUtil.CloseWindow(gameObject);
    }

    private void ReportAdState(string location)
    {
        EventLogger.ReportAdStatus(location);
    }

    protected override string AdCallbackLocation 
    {
        get 
        {
            return "pvp_end-"; 
        }
    }

}
