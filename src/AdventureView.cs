using BSKCore;
using RenveVel;
using UnityEngine;
using UnityEngine.UI;

public class AdventureView : MonoBehaviour
{
    public ScrollRect _ScrollRect;
    public GameObject _Grid;
    public GameObject _ItemPrefab;

    public Animator animator;

    private ExitGame exitGame;

    private void Start()
    {
        Singleton<AdventureManager>.Instance.Init();
        AdventureLevel[] _AdventureLevelList = Singleton<AdventureManager>.Instance.AllAdventureLevel();
        for (int i = 0; i < _AdventureLevelList.Length; i++)
        {
            GameObject item = DorneTra.GameUIUtils.AddViewByPrefab(_ItemPrefab, _Grid, -1);
            if (item == null)
            {
#if UNITY_EDITOR
                Debug.Log("Error " + _AdventureLevelList[i].ToString());
#endif
            }
            AdventureItemView itemLogic = item.GetComponent<AdventureItemView>();
            itemLogic.LoadView(_AdventureLevelList[i]);
        }
        _ScrollRect.verticalNormalizedPosition = 1;
        if (AdventureManager.Instance.NeedShowFailDialog)
        {
            AdventureManager.Instance.ShowAdventureDialog(AdventureManager.Instance.CurrentLevel);
        }
    }

    private void OnEnable()
    {
        if (exitGame == null)
        {
            exitGame = FindObjectOfType<ExitGame>().GetComponent<ExitGame>();
        }
        exitGame.skinViewEnabled = true;
        Singleton<NotificationController>.Instance.AddNotificationListener((uint)KEY.ESCAPE, Escape);
    }
    private void OnDisable()
    {
        Singleton<NotificationController>.Instance.RemoveEventListener((uint)KEY.ESCAPE, Escape);
        exitGame.skinViewEnabled = false;
    }

    public void OnClickReturn()
    {
        Singleton<SoundController>.Instance.PlayButtonPress();
        animator.SetTrigger("out");
    }

    public void Close()
    {
        DorneTra.WindowUtil.CloseWindow(gameObject);
        Singleton<AdventureManager>.Instance.CurrentLevel = null;
    }

    private void Escape(Notification notific)
    {
        if (notific.sender.gameObject.transform.childCount >= 1
                    && notific.sender.gameObject.transform.GetChild(notific.sender.gameObject.transform.childCount - 1).name == gameObject.name)
        {
            DorneTra.WindowUtil.CloseWindow(gameObject);
            Singleton<AdventureManager>.Instance.CurrentLevel = null;
        }
    }
}
