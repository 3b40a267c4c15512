/*
 * Lists every ball skin in a grid, marks which are unlocked and which is selected, and lets the
 * player pick an unlocked skin or open an unlock popup for a locked one. Start runs InitData,
 * InitView and InitGridView in that order, because the grid needs the skin data, prefab and grid
 * parent that the first two set. The choice stays local in currentSelectedSkinName until OK or
 * escape writes it to BallSkinManager and broadcasts a grid update. Unlock events and a successful
 * all-skins purchase refresh the existing grid items in place. While the view exists, it sets a
 * flag on the scene's ExitGame object, which OnDestroy clears.
 */
#region namespace

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorneTra;
using RenveVel;
using PRIROLIOCore;

#endregion

public class SkinView : MonoBehaviour
{
    /// <summary>
    /// Prefab name loaded in InitView and cloned once per skin.
    /// </summary>
    private const string ITEM_NAME = "SkinItem";

    #region ui object
    private Dictionary<string, GameObject> allObjects;

    private GameObject _GridView;
    private GameObject _SkinItem;

    private GameObject _NoAdItem;

    private ScrollRect _ScrollRect;

    #endregion

    #region temporary variable

    /// <summary>
    /// Per-skin lookups keyed by skin name, which is also the grid item's object name; they are
    /// filled on the first build in InitGridItem and read by click and selection handling.
    /// </summary>
    private Dictionary<string, GameObject> skinItemDic;

    private Dictionary<string, GameObject> selectedImgDic;

    private Dictionary<string, GameObject> hookImgDic;

    private Dictionary<string, GameObject> skinMaskDic;

    private GameObject _IAPLabel;

    private GameObject _BtnOK;

    private Button _BtnReturn;

    /// <summary>
    /// Selection shown in the grid; it is written back to BallSkinManager only by OnClickOK or
    /// Escape.
    /// </summary>
    private string currentSelectedSkinName;

    private List<string> unlockedSkinList;

    private Dictionary<string, Sprite> skinDic;
    #endregion

    /// <summary>
    /// Found in OnEnable; OnDestroy reads it to clear the flag.
    /// </summary>
    private ExitGame exitGame;

    #region monobehaviour

    [SerializeField] private Animator animator;

    /// <summary>
    /// Runs before Start, so allObjects is ready when InitView looks up its children.
    /// </summary>
    private void Awake()
    {
        allObjects = DorneTra.GameUIUtils.CollectAllGameObjects(this.gameObject);

        
        Singleton<EventLogger>.Instance.LogEvent("show_skins_page", "action", "show");
        // reset HasNewSkin
        Singleton<CommonDataManager>.Instance.HasNewSkin = false;
    }

    private void Start()
    {
        InitData();
        InitView();
        InitGridView();
    }

    private void OnEnable()
    {
        exitGame = FindObjectOfType<ExitGame>().GetComponent<ExitGame>();
        // The flag is set each time the view is enabled and cleared only in OnDestroy.
        exitGame.skinViewEnabled = true;
        NotificationController.Instance.AddNotificationListener(EventConst.EVENT_ESCAPE, new NotificationController.NotificationDelegate(Escape));
        NotificationController.Instance.AddNotificationListener(EventConst.EVENT_UNLOCK_BALL, new NotificationController.NotificationDelegate(CheckUnlockBall));
        
    }

    private void OnDisable()
    {
        NotificationController.Instance.RemoveEventListener(EventConst.EVENT_ESCAPE, new NotificationController.NotificationDelegate(Escape));
        NotificationController.Instance.RemoveEventListener(EventConst.EVENT_UNLOCK_BALL, new NotificationController.NotificationDelegate(CheckUnlockBall));



    }
    #endregion

    #region init
    private void InitData()
    {
        // InitGridItem reads this list on every build and refresh to decide which masks to hide.
        unlockedSkinList = Singleton<BallSkinManager>.Instance.UnlockedSkinNameList;
        selectedImgDic = new Dictionary<string, GameObject>();
        skinMaskDic = new Dictionary<string, GameObject>();
        hookImgDic = new Dictionary<string, GameObject>();
        skinItemDic = new Dictionary<string, GameObject>();
        skinDic = Singleton<BallSkinManager>.Instance.BallSkinSpriteDic;
        currentSelectedSkinName = Singleton<BallSkinManager>.Instance.CurrentBallSkinName;
    }

    public void Normal()
    {
        animator.SetBool("normal", true);
    }
    public void Enter()
    {
        animator.SetBool("normal", false);
    }
    /// <summary>
    /// Plays the out trigger, then Close runs by name 0.1 seconds later.
    /// </summary>
    public void Out()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        animator.SetTrigger("out");
        Invoke("Close", .1f);
    }

    public void Close()
    {
        DorneTra.WindowUtil.CloseWindow(this.gameObject);
    }
    private void InitView()
    {

        _BtnOK = allObjects["BtnOK"].gameObject;
        UIEventListener.Get(_BtnOK).onClick = this.OnClickOK;

        GameObject _BtnBuy = allObjects["BtnBuy"].gameObject;
        UIEventListener.Get(_BtnBuy).onClick = this.OnClickBuy;

        _NoAdItem = allObjects["NoAdBlock"];


        _BtnReturn = allObjects["ButtonReturn"].GetComponent<Button>();
        // Existing listeners are cleared first, so Out is bound only once.
        _BtnReturn.onClick.RemoveAllListeners();
        _BtnReturn.onClick.AddListener(Out);

        _ScrollRect = allObjects["SkinScrollRect"].GetComponent<ScrollRect>();

        _IAPLabel = allObjects["IAPLabel"];
        // When every skin is owned, whether by purchase or by unlocking, the buy label is hidden
        // and the Bought animation trigger is set.
        if (Singleton<CommonDataManager>.Instance.IsAllSkinBought || Singleton<BallSkinManager>.Instance.IsAllSkinUnlock())
        {
            this.GetComponent<Animator>().SetTrigger("Bought");
            _IAPLabel.SetActive(false);
        }

        if (Singleton<CommonDataManager>.Instance.IsNoAdBought)
        {
            _NoAdItem.SetActive(false);
        }

        _GridView = allObjects["Grid"].gameObject;
        // Only the prefab is loaded here; the items themselves are created in InitGridView.
        _SkinItem = DorneTra.ResourceUtils.GetPrefabView(ITEM_NAME);
    }

    public void NormalPos()
    {
        _ScrollRect.verticalNormalizedPosition = 1f;
    }

    #endregion

    #region button event

    private void OnClickBuy(GameObject go)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // A purchase is tried only when the config and product list are loaded, and always for the
        // first product; any exception is logged and not rethrown.
        if (Singleton<UserDataManager>.Instance.UserConfig != null && Singleton<UserDataManager>.Instance.UserConfig.mProducts != null)
        {
            try
            {

                PlatfromHelper.Instance.PurchaseItem("limited_product", Singleton<UserDataManager>.Instance.UserConfig.mProducts[0].product_id, IAPResult);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e.LogMessage());
            }


        }
    }

    private void IAPResult(PlatfromHelper.PurchaseResult result, string productId)
    {
        // Results for any other product id are ignored.
        if (!Singleton<UserDataManager>.Instance.UserConfig.mProducts[0].product_id.Equals(productId))
        {
            return;
        }
        if (result == PlatfromHelper.PurchaseResult.ok)
        {
            Singleton<UserDataManager>.Instance.IAPBuyAllSkin();

            _IAPLabel.SetActive(false);

            UpdateGridView();
            // The price text loses its first character before parsing, e.g. "$4.99" becomes 4.99.
            double value = Convert.ToDouble(Singleton<UserDataManager>.Instance.UserConfig.mProducts[0].price.Substring(1));
            // Revenue and the buy-all notification are sent only when there is no config or the
            // user is not flagged IsLadyUser; the success event is logged either way.
            if (Singleton<UserDataManager>.Instance.UserConfig == null || !Singleton<UserDataManager>.Instance.UserConfig.IsLadyUser)
            {
                Singleton<EventLogger>.Instance.IAP("AllSkin", value);
                NotificationController.Instance.SendNotification((uint)EventConst.EVENT_BUY_ALL_SKIN, new object[] { });
            }
            Singleton<EventLogger>.Instance.LogEvent("buy_all_skins", "action", "success");
            GetComponent<Animator>().SetTrigger("Bought");
            _ScrollRect.verticalNormalizedPosition = 1;
 

            AppsFlyerLogger.TrackingInAppEvents("buyallskin", 4.99f, 1);
        }
        else
        {
            // IAP fail
        }

    }
    #endregion

    #region grid view
    /// <summary>
    /// Creates one item per entry in skinDic, taking names by index from SkinNameDic; with 3
    /// sprites, it reads SkinNameDic[0] to [2]. Each item is named after its skin, so click
    /// handlers can find it in the lookup dictionaries.
    /// </summary>
    private void InitGridView()
    {
        for (int i = 0; i < skinDic.Count; i++)
        {
            string _CurrentSkinName = Singleton<BallSkinManager>.Instance.SkinNameDic[i];

            GameObject _CurrentItem = DorneTra.GameUIUtils.AddViewByPrefab(_SkinItem, _GridView, -1);
            _CurrentItem.name = _CurrentSkinName;

            _CurrentItem = InitGridItem(_CurrentItem, _CurrentSkinName, false);

            // Add throws on a repeated name, so each index must map to a distinct skin.
            skinItemDic.Add(_CurrentSkinName, _CurrentItem);
        }
        _ScrollRect.verticalNormalizedPosition = 1;
    }

    /// <summary>
    /// Re-applies state to the existing items in the same index order, with isUpdate set so that
    /// nothing is added to the lookup dictionaries again.
    /// </summary>
    private void UpdateGridView()
    {
        for (int i = 0; i < skinItemDic.Count; i++)
        {
            string _CurrentSkinName = Singleton<BallSkinManager>.Instance.SkinNameDic[i];
            InitGridItem(skinItemDic[_CurrentSkinName], _CurrentSkinName, true);
        }
    }

    /// <summary>
    /// Applies a skin's sprite, click handler, locked mask and selection marks to one item. It only
    /// turns the mask off and the marks on, never the reverse, so a refresh shows newly unlocked
    /// skins and leaves any marks already set.
    /// </summary>
    private GameObject InitGridItem(GameObject _CurrentItem, string skinName, bool isUpdate)
    {
        Dictionary<string, GameObject> _AllItemObjects = GameUIUtils.CollectAllGameObjects(_CurrentItem);

        Image _SkinImage = _AllItemObjects["ImgSkin"].GetComponent<Image>();
        _SkinImage.sprite = skinDic[skinName];

        Button _ChooseItemBtn = _AllItemObjects["Button"].GetComponent<Button>();
        // Clearing before adding keeps refreshes from stacking handlers, and the lambda captures
        // this item so a click passes it to OnChooseBall.
        _ChooseItemBtn.onClick.RemoveAllListeners();
        _ChooseItemBtn.onClick.AddListener(() => { OnChooseBall(_CurrentItem); });

        GameObject _SkinMaskObject = _AllItemObjects["SkinMask"];
        if (unlockedSkinList.Contains(skinName))
        {
            _SkinMaskObject.SetActive(false);
        }

        GameObject _SelectedImageObject = _AllItemObjects["SelectedImg"];
        GameObject _HookImageObject = _AllItemObjects["ImgHook"];
        if (skinName.Equals(currentSelectedSkinName))
        {
            _SelectedImageObject.SetActive(true);
            _HookImageObject.SetActive(true);
        }

        // Registered only on the first build, because Add would throw on names that are already
        // present.
        if (!isUpdate)
        {
            skinMaskDic.Add(skinName, _SkinMaskObject);
            selectedImgDic.Add(skinName, _SelectedImageObject);
            hookImgDic.Add(skinName, _HookImageObject);
        }

        return _CurrentItem;
    }
    #endregion

    #region button event

    /// <summary>
    /// Click to save the personal config and close the dialog.
    /// </summary>
    private void OnClickOK(GameObject obj)
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        // Commits the grid choice and tells listeners to refresh before the view animates out.
        Singleton<BallSkinManager>.Instance.CurrentBallSkinName = currentSelectedSkinName;
        NotificationController.Instance.SendNotification(EventConst.EVENT_UPDATE_GRIDVIEW, new object[] { });
        Out();
    }

    private void Escape(Notification notific)
    {
        var gameObj = notific.sender.gameObject;
        // Acts only when this view is the sender's last child, i.e. the topmost window, and then
        // commits the selection the same way as OK.
        if (gameObj.transform.childCount >= 1 && gameObj.transform.GetChild(gameObj.transform.childCount - 1).name == this.gameObject.name)
        {
            Singleton<BallSkinManager>.Instance.CurrentBallSkinName = currentSelectedSkinName;
            NotificationController.Instance.SendNotification(EventConst.EVENT_UPDATE_GRIDVIEW, new object[] { });
            Out();
        }
    }

    private void CheckUnlockBall(Notification notific)
    {
        UpdateGridView();
    }

    #endregion

    #region on click ball
    private void OnChooseBall(GameObject go)
    {
        GameObject _MaskObject = skinMaskDic[go.name];
        // An inactive mask means the skin is unlocked, so the click selects it; an active mask
        // opens the unlock popup instead.
        if (!_MaskObject.activeInHierarchy)
        {
            ChangeSelectedImageActive(go.name);
        }
        else
        {
            OpenUnlockWindow(go);
        }
    }

    private void ChangeSelectedImageActive(string skinName)
    {
        // An empty name means nothing is selected yet, so there are no marks to clear.
        if (!string.IsNullOrEmpty(currentSelectedSkinName))
        {
            this.selectedImgDic[currentSelectedSkinName].SetActive(false);
            this.hookImgDic[currentSelectedSkinName].SetActive(false);
        }
        this.selectedImgDic[skinName].SetActive(true);
        this.hookImgDic[skinName].SetActive(true);
        this.currentSelectedSkinName = skinName;
    }

    private void OpenUnlockWindow(GameObject go)
    {
        // Sets the tried model that SkinDialog reads when it starts.
        Singleton<BallSkinManager>.Instance.UpdateTriedBallModel(go.name);
        BallSkinModel _BallSkinModel = Singleton<BallSkinManager>.Instance.CurrentTriedBallModel;
       
        // -1 and 0 open SkinDialog, 1 opens the coin popup, and any other value opens nothing.
        if (_BallSkinModel.CoinUnlockType == -1 || _BallSkinModel.CoinUnlockType == 0)
        {
            Logger.I("打开unlock窗口 成就解锁 type: " + _BallSkinModel.CoinUnlockType, "Logger");
            DorneTra.WindowUtil.ShowPopUpWindow("SkinDialog", -1,true);


        }
        else if (_BallSkinModel.CoinUnlockType == 1)
        {
            Logger.I("打开unlock窗口 金币解锁 type: " + _BallSkinModel.CoinUnlockType, "Logger");
            DorneTra.WindowUtil.ShowPopUpWindow("SkinCoinUnlockDialog", -1, true);
        }
    }
    #endregion

    private void OnDestroy()
    {
        exitGame.skinViewEnabled = false;
    }
}
