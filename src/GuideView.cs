/*
 * Drives the tutorial overlay on top of a separately opened GuideShootView window. It loops a
 * tap-hint animation, marks one orange point per goal, and after the third goal ends the tutorial
 * and loads the menu. It reads guideShootView.CloseGuideAnimation to stop the hint loop and sets
 * guideShootView.isPlaying to stop free throws. GOAL and the id-21 notification sent by each throw
 * arrive through listeners added in OnEnable.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuideView : MonoBehaviour {

    private GameObject _GuideShootView;
    private GuideShootView guideShootView;
    private Dictionary<string, UnityEngine.GameObject> allObjects;

    private List<GameObject> _OrangePoints = new List<GameObject>();

    private List<GameObject> _OrangeBGs = new List<GameObject>();

   

    private GameObject _TapCircle;
    private GameObject _TapRound;
    private GameObject _TapHand;
    private GameObject _TapText;

    private bool IsShouldShowAnimation = true;
    private bool isTimeCloseHand;

    [SerializeField]
    private Animator animator;

    private int goalNumber = 0;

    private float AnimationTime = 2f;
    private float totalTime = 0;

    private bool enableLog;

    private void Awake()
    {
        // Opened in Awake so the shooting view exists before Start and Update read guideShootView.
        _GuideShootView = WindowUtil.ShowThreeDWindow("GuideShootView");
        guideShootView = _GuideShootView.GetComponent<GuideShootView>();
        guideShootView.InitViews();
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

        // Read once here; after the first tap, Update clears both this copy and the stored flag,
        // so the first-click event is logged a single time.
        enableLog = Singleton<CommonDataManager>.Instance.EveryFirstClick;

        InitView();
    }

    void InitView()
    {
        // Index i of _OrangePoints and _OrangeBGs is the marker for goal i+1, so both lists must
        // stay three long and in this order.
        _OrangePoints.Add(allObjects["OrangeOne"]);
        _OrangePoints.Add(allObjects["OrangeTwo"]);
        _OrangePoints.Add(allObjects["OrangeThree"]);

        _TapCircle = allObjects["TapCircle"];
        _TapRound = allObjects["TapRound"];
        _TapHand = allObjects["TapHand"];
        _TapText = allObjects["TapText"];

        _OrangeBGs.Add(allObjects["OrangePointOne"]);
        _OrangeBGs.Add(allObjects["OrangePointTwo"]);
        _OrangeBGs.Add(allObjects["OrangePointThree"]);
    }

    private void OnEnable()
    {
        BSKCore.Singleton<NotificationController>.Instance.AddNotificationListener(NotificationConst.GOAL, OnGoal);
        BSKCore.Singleton<NotificationController>.Instance.AddNotificationListener(21u, CloseHand);


    }

    private void OnDisable()
    {
        BSKCore.Singleton<NotificationController>.Instance.RemoveEventListener(NotificationConst.GOAL, OnGoal);
        BSKCore.Singleton<NotificationController>.Instance.RemoveEventListener(21u, CloseHand);
    }

    private void OnDestroy()
    {
        StopCoroutine(GuideAnimation());
        StopCoroutine(OnLoadingRewardView());
        StopCoroutine(OrangeAnimation());
    }

    // Use this for initialization
    void Start()
    {
       
        // The first hint runs at once; Update repeats it every AnimationTime seconds.
        StartCoroutine(GuideAnimation());

        // Logged only while the shared flag is set, and the flag is cleared right after.
        if (Singleton<CommonDataManager>.Instance.EveryEnterStart)
        {
            Singleton<EventLogger>.Instance.LogEvent("enter_game", "action", "guideview");
            Singleton<CommonDataManager>.Instance.EveryEnterStart = false;
        }

    }

    private void OnGoal(Notification notific)
    {
        // The count goes up before OrangeAnimation starts, which reads goalNumber to pick its
        // marker; a count above three would index past the three-entry lists.
        goalNumber++;

      
        StartCoroutine(OrangeAnimation());

        if(goalNumber == 3)
        {
            // Stops the free-throw branch in GuideShootView.Update.
            guideShootView.isPlaying = false;
            GuideComplete();
        }

        Singleton<EventLogger>.Instance.LogEvent("show_guide", "pass", "score_" + goalNumber);
    }

    private void GuideComplete()
    {
        Singleton<EventLogger>.Instance.LogEvent("show_guide", "pass", "cool");

        // GuideShootView.Explode handles this by hiding the ball and spawning the effects.
        BSKCore.Singleton<NotificationController>.Instance.SendNotification(NotificationConst.EXPLODE);
        Singleton<CommonDataManager>.Instance.HadShowGuide = true;


        animator.SetTrigger("over");

     

        // Close is looked up by name, so renaming it breaks this call; the menu loads 0.6 s after
        // the over trigger.
        Invoke("Close", 0.6f);
    }
    void Close()
    {
        BSKSceneManager.LoadMenuScene();
    }

    IEnumerator OnLoadingRewardView()
    {
        yield return new WaitForSeconds(1f);
        WindowUtil.CloseWindow(gameObject);
        WindowUtil.CloseWindow(_GuideShootView);
        WindowUtil.ShowNormalWindow("RewardBallSkinView", -1);
        Singleton<CommonDataManager>.Instance.HadShowGuide = true;
    }

    IEnumerator OrangeAnimation()
    {
        // The point pops to full size, then its background pulses to 1.7 and back, taking 0.35 s
        // in all.
        _OrangePoints[goalNumber - 1].transform.DOScale(new Vector3(1, 1, 1), 0.1f);

        yield return new WaitForSeconds(0.1f);

        Singleton<SoundController>.Instance.PlayGuide();

        _OrangeBGs[goalNumber - 1].transform.DOScale(new Vector3(1.7f, 1.7f, 1.7f), 0.15f);

        yield return new WaitForSeconds(0.15f);

        _OrangeBGs[goalNumber - 1].transform.DOScale(new Vector3(1, 1, 1), 0.1f);
    }

    private void CloseHand(Notification notific)
    {
        HideTapHint();
        StopCoroutine(GuideAnimation());
        // Makes the next GuideAnimation run start by hiding the hint and waiting 0.2 s.
        isTimeCloseHand = true;
    }


    private void HideTapHint()
    {
        _TapHand.SetActive(false);
        _TapText.SetActive(false);
        _TapRound.SetActive(false);
        _TapCircle.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {
        // The hint loop runs until the first free throw sets CloseGuideAnimation.
        if (!guideShootView.CloseGuideAnimation)
        {
            totalTime += Time.deltaTime;

            // Restarts every 2 s. One run, tweens included, ends about 1.35 s after it starts, or
            // 1.55 s after a throw, inside the period.
            if (totalTime >= AnimationTime)
            {
                StartCoroutine(GuideAnimation());
                totalTime = 0;
            }
        }

        if(Input.GetMouseButtonDown(0) && enableLog)
        {
            enableLog = false;
            Singleton<CommonDataManager>.Instance.EveryFirstClick = false;
            Singleton<EventLogger>.Instance.LogEvent("first_click", "action", "guide");
        }


    }

    IEnumerator GuideAnimation()
    {
        if (isTimeCloseHand)
        {
            HideTapHint();
            isTimeCloseHand = false;
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.05f);
        // Two tap cues, the second 0.8 s after the first.
        ClickAnimationOne();

        yield return new WaitForSeconds(0.8f );
        ClickAnimationOne();

    }

    private void ClickAnimationOne()
    {
        // Checked again here because a cue scheduled earlier can fire after a free throw has set
        // the flag.
        if (!guideShootView.CloseGuideAnimation)
        {
            _TapRound.SetActive(true);
            _TapCircle.SetActive(false);

            _TapHand.SetActive(true);
            _TapText.SetActive(true);

            _TapHand.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.12f);
            _TapRound.GetComponent<Image>().CrossFadeAlpha(0.5f, 0.12f, false);
            // ClickAnimationTwo follows once the round finishes its 0.12 s growth.
            _TapRound.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f).OnComplete(ClickAnimationTwo);
           
        }
        else
        {
            HideTapHint();
        }
    }

    private void ClickAnimationTwo()
    {
            _TapCircle.SetActive(true);
            _TapRound.SetActive(false);

            _TapHand.transform.DOScale(new Vector3(1f, 1f, 1f), 0.12f);
            // Snaps TapRound back to 0.2 so the next cue grows it from there.
            _TapRound.transform.DOScale(new Vector3(0.2f, 0.2f, 1f), 0f);
            _TapCircle.GetComponent<Image>().CrossFadeAlpha(0f, 0.38f, false);
            _TapCircle.transform.DOScale(new Vector3(1f, 1f, 1f), 0.38f).OnComplete(ClickAnimationComplete);
            
    }

    private void ClickAnimationComplete()
    {
        // Resets the scale to 0.5 so the next expansion starts from the same size.
        _TapCircle.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0f);
        _TapCircle.SetActive(false);
           
        
    }
}
