using System;
using System.Collections;
using RenveVel;
using DorneTra;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of a classic game: shows the score and the best, saves the game's record, then
/// runs the common chain and returns to the menu; the close button returns at once.
/// </summary>
public class ClassicScoreView : BaseScoreView
{
    private const float ANIMATION_DURATION = 2f;

    public bool Destroyed = false;

    protected override void BeforeCommonAction()
    {
        AddAction(WaitForShowAd);
    }

    protected override void AfterCommonAction()
    {
        AddAction(ReturnToMenu);
    }

    /// <summary> The name the screen's events are logged under. </summary>
    protected virtual string Tag
    {
        get { return EventConst.CLASSIC_SCORE; }
    }

    protected override void InitView()
    {
        ShowScores();
        UIEventListener.Get(AllObjects["BtnClose"]).onClick = NoAdClick;
    }

    /// <summary> The game's score and the best; a classic game's record is saved and a new best sent. </summary>
    protected virtual void ShowScores()
    {
        int score = Singleton<ScoreController>.Instance.CurrentScore;
        AllObjects["TxtScore"].GetComponent<Text>().text = score.ToString();
        AllObjects["TxtBest"].GetComponent<Text>().text = Singleton<CommonDataManager>.Instance.BestScore.ToString();

        Singleton<GameRecordManager>.Instance.SaveClassicGameRecord(new ClassicGameRecord() { PlayScore = score, PlayTime = DateTime.Now });
        new ClassicDataHelper().SyncBestScore();
    }

    protected override void LogEvent()
    {
        Singleton<EventLogger>.Instance.LogEvent(Tag, "action", "show");
        base.LogEvent();
        EventLogger.ReportAdStatus(Tag);
    }

    private IEnumerator WaitAnimationEnd()
    {
        yield return new WaitForSeconds(ANIMATION_DURATION);
        PerformNextAction();
    }

    private void WaitForShowAd()
    {
        StartCoroutine(WaitAnimationEnd());
    }

    public void NoAdClick(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<EventLogger>.Instance.LogEvent(Tag, "action", "ClickNoAd");
        ReturnToMenu();
    }

    private void ReturnToMenu()
    {
        // Both the chain's last step and the close button reach here; the menu loads once.
        if (Destroyed) return;
        Destroyed = true;
        BSKSceneManager.LoadMenuScene();
        WindowUtil.CloseWindow(gameObject);
    }
}
