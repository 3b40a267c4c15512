using RenveVel;
using DorneTra;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result screen of an event game: shows the score and the best in the event, then runs the
/// common chain and returns to the menu; the close button returns at once.
/// </summary>
public class EventScoreView : BaseScoreView
{
    private const float ANIMTION_DURATION = 2f;

    public bool Destoried = false;

    protected override void BeforeCommonAction()
    {
        AddAction(WaitForShowAd);
    }

    protected override void AfterCommonAction()
    {
        AddAction(ReturnToMenu);
    }

    protected override void InitView()
    {
        EventManager eventManager = Singleton<EventManager>.Instance;
        AllObjects["TxtScore"].GetComponent<Text>().text = eventManager.CurrentGameRecord.PlayScore.ToString();
        AllObjects["TxtBest"].GetComponent<Text>().text = eventManager.MaxScoreInEvent(eventManager.CurrentEvent.event_id).ToString();
        UIEventListener.Get(AllObjects["BtnClose"]).onClick = NoAdClick;
    }

    protected override void LogEvent()
    {
        Singleton<EventLogger>.Instance.LogEvent(EventConst.EVENT_SCORE, "action", "show");
        base.LogEvent();
        EventLogger.ReportAdStatus(EventConst.EVENT_SCORE);
    }

    private System.Collections.IEnumerator WaitAnimationEnd()
    {
        yield return new WaitForSeconds(ANIMTION_DURATION);
        PerformNextAction();
    }

    private void WaitForShowAd()
    {
        StartCoroutine(WaitAnimationEnd());
    }

    public void NoAdClick(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        Singleton<EventLogger>.Instance.LogEvent(EventConst.EVENT_SCORE, "action", "ClickNoAd");
        ReturnToMenu();
    }

    private void ReturnToMenu()
    {
        // Both the chain's last step and the close button reach here; the menu loads once.
        if (Destoried) return;
        Destoried = true;
        BSKSceneManager.LoadMenuScene();
        WindowUtil.CloseWindow(gameObject);
    }
}
