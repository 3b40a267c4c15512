using RenveVel;
using UnityEngine.UI;

/// <summary>
/// Result screen of an event game: as the classic one, with the game's score and the best in the
/// event, logged as the event's.
/// </summary>
public class EventScoreView : ClassicScoreView
{
    protected override string Tag
    {
        get { return EventConst.EVENT_SCORE; }
    }

    protected override void ShowScores()
    {
        EventManager eventManager = Singleton<EventManager>.Instance;
        AllObjects["TxtScore"].GetComponent<Text>().text = eventManager.CurrentGameRecord.PlayScore.ToString();
        AllObjects["TxtBest"].GetComponent<Text>().text = eventManager.MaxScoreInEvent(eventManager.CurrentEvent.event_id).ToString();
    }
}
