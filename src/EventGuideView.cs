/*
 * Guide overlay for the current event. Start closes it when EventManager has no event; otherwise
 * it hands the banner OnEventClick and clears FirstShowEvent. A tap hint runs as a chain of
 * DOTween callbacks: BeginTap, ClickAnimationOne, ClickAnimationTwo, then ClickAnimationComplete,
 * which schedules BeginTap again. The chain repeats until OnDestroy cancels the pending Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EventGuideView : MonoBehaviour
{
    [SerializeField]
    private EventBanner eventBanner;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private GameObject _TapHand;
    [SerializeField]
    private GameObject _TapRound;
    [SerializeField]
    private GameObject _TapCircle;

    private float scale = 0.9f;

    void Start()
    {
        EventInfoModel info = Singleton<RenveVel.EventManager>.Instance.CurrentEvent;
        if (info == null)
        {
           
            DorneTra.WindowUtil.CloseWindow(gameObject);
            return;
        }

        eventBanner.LoadEvent(OnEventClick);

        Singleton<RenveVel.CommonDataManager>.Instance.FirstShowEvent = false;
    }

    void OnDestroy()
    {
        // Stops the 0.3 s restart that ClickAnimationComplete schedules, ending the loop.
        CancelInvoke("BeginTap");
    }

    void BeginTap()
    {
        _TapRound.SetActive(true);
        _TapCircle.SetActive(false);
        _TapHand.SetActive(true);

        ClickAnimationOne();
    }

    void ClickAnimationOne()
    {
        _TapHand.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.12f);
        _TapRound.GetComponent<Image>().CrossFadeAlpha(0.5f, 0.12f, false);
        // The ring's 0.12 s scale tween drives the chain: its OnComplete starts step two, while
        // the hand scale and the fade run alongside it.
        _TapRound.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).OnComplete(ClickAnimationTwo);
    }

    void ClickAnimationTwo()
    {
        _TapCircle.SetActive(true);
        _TapRound.SetActive(false);
        _TapHand.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f);
        // A zero-length tween snaps the ring back to 0.4, so the next ClickAnimationOne grows it
        // to full size again.
        _TapRound.transform.DOScale(new Vector3(0.4f, 0.4f, 1f), 0f);
        _TapCircle.GetComponent<Image>().CrossFadeAlpha(0f, 0.38f, false);
        _TapCircle.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.38f).OnComplete(ClickAnimationComplete);
    }

    void ClickAnimationComplete()
    {
        // Likewise resets the circle, so every pass grows it from 0.8 to 1.2.
        _TapCircle.transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0f);
        _TapCircle.SetActive(false);

        // One full cycle lasts about 0.12 + 0.38 + 0.3 = 0.8 s.
        Invoke("BeginTap", 0.3f);
    }

    private void OnEventClick()
    {
        Singleton<EventLogger>.Instance.LogEvent(EventConst.START_ENTER_EVENT, "action", "guide");
		DorneTra.WindowUtil.ShowPopUpWindow("EventActivityView", -1, true);
		DorneTra.WindowUtil.CloseWindow(gameObject);
        //cancel gameGuide
        BSKCore.Singleton<BSKCore.NotificationController>.Instance.SendNotification((uint)GameNotifyEvent.GameTutorialFinish);
    }


}
