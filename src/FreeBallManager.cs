using System.Collections.Generic;
using UnityEngine;
using RenveVel;
using DorneTra;

/// <summary>
/// The free-ball offer of the score screen: users who are not "good" users may unlock the locked
/// skins of the special group for one ad, until they accept or refuse it once.
/// </summary>
public class FreeBallManager : Singleton<FreeBallManager>
{
    private const string DIALOG_NAME = "SpecialSkinUnlockDialog";

    private List<BallSkinModel> specialSkins = new List<BallSkinModel>();

    /// <summary> The locked skins of the special group, in table order. </summary>
    public List<BallSkinModel> SpecialRandomLockedSkin = new List<BallSkinModel>();

    /// <summary> Reads the special group from the skin table; BallSkinManager must be ready. </summary>
    public void Init()
    {
        specialSkins.Clear();
        var spriteDic = Singleton<BallSkinManager>.Instance.BallSkinSpriteDic;
        foreach (var condition in Singleton<CSVModelManager>.Instance.GetTUnlockSkinConditionModels())
        {
            if (condition.InSpecialGroup)
            {
                BallSkinModel model = new BallSkinModel(condition);
                Sprite sprite;
                spriteDic.TryGetValue(model.Name, out sprite);
                model.BallSprite = sprite;
                specialSkins.Add(model);
            }
        }
        UpdateLockedSkins();
    }

    private void UpdateLockedSkins()
    {
        SpecialRandomLockedSkin.Clear();
        List<string> unlocked = Singleton<BallSkinManager>.Instance.UnlockedSkinNameList;
        foreach (var model in specialSkins)
        {
            if (!unlocked.Contains(model.Name))
            {
                SpecialRandomLockedSkin.Add(model);
            }
        }
    }

    /// <summary>
    /// Opens the offer and returns its window, or returns null when it is not due. The score view's
    /// chain waits for its dismissal, so it opens at once over the score view (the current pop-up),
    /// as the reconnect dialog of that chain does, instead of waiting in the pop-up queue behind it.
    /// </summary>
    public GameObject TryShowFreeBallView()
    {
        CommonDataManager data = Singleton<CommonDataManager>.Instance;
        if (data.IsGoodUser || data.MoneyUserFreeBallRefuse || data.MoneyUserFreeBallConfirm)
        {
            return null;
        }

        UpdateLockedSkins();
        if (SpecialRandomLockedSkin.Count == 0)
        {
            return null;
        }
        return WindowUtil.ShowPopUpWindow(DIALOG_NAME, -1, true);
    }
}
