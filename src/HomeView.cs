/*
 * Drives the home screen. Awake indexes child objects by name, and Start uses that index to wire
 * click handlers, show the best score and set the new-skin red dot. Newly unlocked skins are
 * queued and shown one per dialog close, driven by a notification, until the queue is empty. The
 * PvP button's layout and click result come from a remote unlock condition checked in
 * LoadUnlockState, which runs again when the gold-ball dialog closes. Entering classic or PvP logs
 * one-time analytics, sets the current pattern and leaves this screen.
 */
using System.Collections.Generic;
using UnityEngine;
using BSKCore;
using RenveVel;
using DorneTra;
using UnityEngine.UI;
using System;
using Facebook.Unity;
using Controller;
using System.Collections;

public class HomeView : MonoBehaviour {


    /// <summary>
    /// Filled in Awake; the lookups in Start throw KeyNotFoundException if a child such as
    /// "BtnSkins" is absent.
    /// </summary>
    private Dictionary<string, GameObject> allObjects;

    private GameObject _TapBtn;
    private GameObject _Taptop;
    private GameObject _TapBottom;

    private GameObject _Record;
    private Text _MaxScoreTxt;

    private GameObject _RedDot;

    private GameObject _UnlockDialog;
    private SkinUnlockView _UnlockDialogScript;


    private ExitGame exitGame;

    [SerializeField]
    private Button PvPBtn;

    [SerializeField]
    private Button ChallengeBtn;

    [SerializeField]
    private Image PvPBg;

    [SerializeField]
    private Transform PvPPosition;

    [SerializeField]
    private Text PvPLockText;

    [SerializeField]
    private Image PvPLockIcon;

    [SerializeField]
    private Sprite PvPLockBg;

    [SerializeField]
    private Sprite PvPUnLockBg;

    /// <summary>
    /// Stays null until LoadUnlockState runs, and OnClickPvP treats null as unlocked.
    /// </summary>
    private UnlockResult pvpUnlockResult = null;
    private Coroutine coroutine = null;

    /// <summary>
    /// Holds skins still waiting for the unlock dialog; the 1 is only the starting capacity.
    /// </summary>
    Queue<BallSkinModel> skinDialogQueue = new Queue<BallSkinModel>(1);

    /// <summary>
    /// Multiplied by the first frame's deltaTime to give the per-frame scale step, e.g. 1.0 at 60
    /// fps is about 0.0167, so 20 frames grow the text by about 0.33.
    /// </summary>
    public float speed = 1.0f;
    public int totalFrame = 20;
    public float targetSize = 32;
    public float originSize = 24;

    /// <summary>
    /// Runs before Start, so every name lookup in Start can use the filled dictionary.
    /// </summary>
    void Awake() {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);
    }

    void Start() {
        GameObject _BtnSkins = allObjects["BtnSkins"];
        UIEventListener.Get(_BtnSkins).onClick = OnClickSkins;

        exitGame = GetComponent<ExitGame>();

        _Record = allObjects["Record"];
        _MaxScoreTxt = allObjects["MaxScore"].GetComponent<Text>();

        _TapBtn = allObjects["BtnTap"];
        UIEventListener.Get(_TapBtn).onClick = OnClickTap;

        _RedDot = allObjects["RedDot"];
        // Must follow the _RedDot assignment, because InitView toggles it.
        InitView();
        ShowRecord();
        CheckUnlockSkin();

    }

    private void OnDestroy() {
        if (coroutine != null) {
            StopCoroutine(coroutine);
        }
        PvPBtn.onClick.RemoveAllListeners();
    }

    private void ShowRecord() {
        int bestScore = Singleton<CommonDataManager>.Instance.BestScore;
        _MaxScoreTxt.text = bestScore.ToString();

        ClassicGameRecord record = Singleton<GameRecordManager>.Instance.TopClassicGameRecord();
        if (record == null) {
            Debug.Log(" no gameRecord");
        } else {
            Debug.Log("gameRecord: " + record.PlayScore);
        }
        // The record panel shows only for a best score above zero; the classic record above is
        // only logged.
        _Record.SetActive(bestScore > 0);
    }

    private void CheckUnlockSkin() {
        List<BallSkinModel> unlockSkins = Singleton<BallSkinManager>.Instance.NewUnlockedSkins;
        // A null or empty list leaves the queue empty, and no dialog opens.
        if (unlockSkins != null && unlockSkins.Count > 0) {
            Debug.Log("unlock " + unlockSkins.Count);
            foreach (BallSkinModel skin in unlockSkins) {
                skinDialogQueue.Enqueue(skin);
            }

            // Starts the chain by hand; after this, each UnlockSkinDialogClosed notification calls
            // UnLockNext again. The argument is never read.
            UnLockNext(null);
        }
    }




    /// <summary>
    /// Paired with OnDisable, so only an enabled home screen reacts to dialog closes.
    /// </summary>
    private void OnEnable() {
        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationId.UnlockSkinDialogClosed, UnLockNext);


        Singleton<NotificationController>.Instance.AddNotificationListener(NotificationId.OnUnLockGoldBallDialogClosed, ReloadUnlockCondition);
    }

    private void OnDisable() {

        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationId.UnlockSkinDialogClosed, UnLockNext);

        Singleton<NotificationController>.Instance.RemoveEventListener(NotificationId.OnUnLockGoldBallDialogClosed, ReloadUnlockCondition);
    }


    /// <summary>
    /// Each call shows one queued skin. With two skins, the call from Start shows the first and the
    /// first close shows the second. The second close finds the queue empty and takes the else
    /// branch.
    /// </summary>
    private void UnLockNext(Notification notific) {
        if (skinDialogQueue.Count > 0) {
            BallSkinModel skin = skinDialogQueue.Dequeue();
            // One dialog is created and reused for every queued skin. A closed one is replaced:
            // this runs from its OnDestroy, where it still exists but is inactive.
            if (_UnlockDialog == null || !_UnlockDialog.activeSelf) {
                _UnlockDialog = WindowUtil.ShowPopUpWindow("SkinUnlockView");
                _UnlockDialogScript = _UnlockDialog.GetComponent<SkinUnlockView>();
                _UnlockDialogScript.InitView();
            }
            _UnlockDialogScript.Show(skin);
        } else {
            // Reached once every queued skin has been shown, so the manager's list is cleared only
            // after all dialogs.
            Singleton<BallSkinManager>.Instance.ClearNewUnlockedSkins();
            WindowUtil.CloseWindow(_UnlockDialog);
        }
    }

    /// <summary>
    /// The gold-ball dialog may change progress toward the PvP condition, so the button state is
    /// rebuilt.
    /// </summary>
    private void ReloadUnlockCondition(Notification notific) {
        LoadUnlockState();
    }


    /// <summary>
    /// The red dot is set from HasNewSkin in InitView and is hidden here once the skins window
    /// opens.
    /// </summary>
    private void OnClickSkins(GameObject go) {
        WindowUtil.ShowNormalWindow("SkinView");
        _RedDot.SetActive(false);
    }

    private void OnClickPrize(GameObject go) {
        WindowUtil.ShowNormalWindow("PrizeView");
    }

    /// <summary>
    /// Same path as EnterClassicGame but without the analytics events.
    /// </summary>
    private void OnClickTap(GameObject go) {
        WindowUtil.CloseWindow(gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        BSKSceneManager.LoadMainScene();
    }

    public void EnterClassicGame() {
        // Each flag is set false after logging, so each event fires at most once; both can fire on
        // the same click.
        if (Singleton<CommonDataManager>.Instance.FirstChooseMode == true) {
            Singleton<EventLogger>.Instance.LogEvent("choose_mode_first_time", "action", "solo");
            Singleton<CommonDataManager>.Instance.FirstChooseMode = false;
        }

        if (Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock == true) {
            Singleton<EventLogger>.Instance.LogEvent("mode_after_unlock", "action", "solo");
            Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock = false;
        }

        WindowUtil.CloseWindow(gameObject);
        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.Classic;
        BSKSceneManager.LoadMainScene();
    }



    public void OnClickPvP(GameObject gameObject) {
        // PvP counts as locked only when a result exists and says so. The condition is fetched
        // again so the toast uses the current config, and a locked click never enters the game.
        if (pvpUnlockResult != null && !pvpUnlockResult.Unlocked) {
            RemoteConfig.UnlockCondition unlockCondition = UnlockUtils.PvPModeUnlockCondition();
            if (unlockCondition != null) {
                StartCoroutine(AlertLockMessage(PvPLockText, unlockCondition));
            }
            return;
        }

        EnterPvPGame();
    }

    public void OnClickChallenge(GameObject gameObject) {
        EnterAdventureGame();
    }

    private void EnterPvPGame() {
        if (Singleton<CommonDataManager>.Instance.FirstChooseMode == true) {
            Singleton<EventLogger>.Instance.LogEvent("choose_mode_first_time", "action", "pvp");
            Singleton<CommonDataManager>.Instance.FirstChooseMode = false;
        }

        if (Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock == true) {
            Singleton<EventLogger>.Instance.LogEvent("mode_after_unlock", "action", "pvp");
            Singleton<CommonDataManager>.Instance.FirstChooseAfterUnlock = false;
        }

        Singleton<UserDataManager>.Instance.CurrentPattern = BSKGameModel.PvP;
        // The loading popup opens before this window closes.
        WindowUtil.ShowPopUpWindow("PVPLoadingView");
        WindowUtil.CloseWindow(gameObject);
    }

    private void EnterChallengeGame() {
        WindowUtil.ShowPopUpWindow("ChallengeView");
    }

    private void EnterAdventureGame() {
        WindowUtil.ShowNormalWindow("AdventureView");
    }

    private void LoadLockPvPBtn(RemoteConfig.UnlockCondition unlockCondition) {
        // The label sits higher (y 25) to make room for the lock text and icon; the unlocked
        // layout uses y 6.
        PvPPosition.localPosition = new Vector3(0, 25, 0);
        PvPBg.sprite = PvPLockBg;

        PvPLockText.gameObject.SetActive(true);
        PvPLockIcon.gameObject.SetActive(true);
        // desc is a format string filled with current progress, e.g. "Win {0}/5" with CurrentValue
        // 2 gives "Win 2/5". It needs pvpUnlockResult set first, which LoadUnlockState does.
        PvPLockText.text = string.Format(unlockCondition.desc, pvpUnlockResult.CurrentValue);
    }

    private void LoadUnLockPvpBtn() {
        PvPPosition.localPosition = new Vector3(0, 6, 0);
        PvPBg.sprite = PvPUnLockBg;

        PvPLockText.gameObject.SetActive(false);
        PvPLockIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// Swaps in the toast, grows the text for totalFrame frames, then shrinks it by the same
    /// amount. After a one-second wait it restores the progress text.
    /// </summary>
    private IEnumerator AlertLockMessage(Text unlockText, RemoteConfig.UnlockCondition unlockCondition) {

        // Computed once, so both loops use the same step and the scale returns to where it
        // started.
        float deltaScale = speed * Time.deltaTime;

        unlockText.text = unlockCondition.toast;
        for (int i = 0; i < totalFrame; i++) {
            unlockText.gameObject.transform.localScale += new Vector3(deltaScale, deltaScale, 0);
            yield return null;
        }
        for (int i = 0; i < totalFrame; i++) {
            unlockText.gameObject.transform.localScale -= new Vector3(deltaScale, deltaScale, 0);
            yield return null;
        }
        yield return new WaitForSeconds(1.0f);

        // Writes the label field directly; OnClickPvP passes that same label as unlockText.
        PvPLockText.text = String.Format(unlockCondition.desc, pvpUnlockResult.CurrentValue);
    }

    private void InitView() {

        if (Singleton<CommonDataManager>.Instance.HasNewSkin) {
            _RedDot.SetActive(true);
        } else {
            _RedDot.SetActive(false);
        }

        // The challenge button is wired through UIEventListener like the other buttons, not
        // through its Button.onClick.
        UIEventListener.Get(ChallengeBtn.gameObject).onClick = OnClickChallenge;
        LoadUnlockState();
    }

    private void LoadUnlockState() {

        // A null condition means PvP has no requirement and is always unlocked.
        RemoteConfig.UnlockCondition unlockCondition = UnlockUtils.PvPModeUnlockCondition();
        if (unlockCondition == null) {
            pvpUnlockResult = UnlockResult.unlock;
            LoadUnLockPvpBtn();
        } else {
            pvpUnlockResult = UnlockUtils.SatisfyCondition(unlockCondition);
            if (pvpUnlockResult.Unlocked) {
                LoadUnLockPvpBtn();
            } else {
                LoadLockPvPBtn(unlockCondition);
            }
        }
        // Assigned with = rather than +=, so running this again on reload replaces the handler
        // instead of adding a second one.
        UIEventListener.Get(PvPBtn.gameObject).onClick = OnClickPvP;
    }

}
