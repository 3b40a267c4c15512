/*
 * Shows a set of locked skins in fixed image slots and offers to unlock all of them in return for
 * watching an ad. InitData fills the slots and records the names they show, and only those names
 * are unlocked when a rewarded video or interstitial reports success. Declining records the
 * refusal and closes through the base exit handler.
 */
using RenveVel;
using DorneTra;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpecialSkinUnlockDialog : BaseDialog {

    #region ui & skin object
    [Header("SpecialSkinDialog")]
    [SerializeField]
    private List<Image> BallSkins;
    #endregion

    private List<string> unlockSkinList;



    #region monobehaviour
    protected override void Start()
    {
        base.Start();
        InitData();
        VideoAdReportHelper.ReportVideoImpresstionChance(VideoAdConst.Impresstion_FreeBall);
        Singleton<EventLogger>.Instance.LogEvent("unlock_skin_special", "action", "show");
    }


    #endregion

    private void InitData()
    {
        var _SpecialRandomLockedSkin = Singleton<FreeBallManager>.Instance.SpecialRandomLockedSkin;

        // index counts filled slots, so skins with no sprite leave no gap between the slots.
        int index = 0;
        var _BallSkinSpriteDic = Singleton<BallSkinManager>.Instance.BallSkinSpriteDic;
        unlockSkinList = new List<string>();
        foreach (var _BallSkinModel in _SpecialRandomLockedSkin)
        {
            string _SkinName = _BallSkinModel.Name;
            Sprite _Sprite;
            bool found = _BallSkinSpriteDic.TryGetValue(_SkinName, out _Sprite);
            // Only a matched name fills a slot. More matched skins than BallSkins slots throws.
            if (found)
            {
                BallSkins[index].sprite = _Sprite;
                
                

                unlockSkinList.Add(_SkinName);
                index++;
            }
        }
    }
    #region protected override function

    protected override void OnClickConfirm()
    {
        base.OnClickConfirm();

        Singleton<EventLogger>.Instance.LogEvent("unlock_skin_special", "action", "click");

        // A rewarded video is preferred and an interstitial is the fallback; if neither can show,
        // the click does nothing beyond the base handler and the log.
        if (MopubMediation.Instance.IsCanShow())
        {
            MopubMediation.Instance.ShowRewardVideo("unlockskin",this.AdResultCallBack, null);
        }
        else if (Singleton<InterstitialAdsManager>.Instance.IsCanShow())
        {
            Singleton<InterstitialAdsManager>.Instance.ShowAd("unlockskin", this.AdResultCallBack, null);
        }

    }

    protected override void OnClickExit()
    {
        // Exit reports a cancelled impression and sets the refusal flag before the base handler
        // runs.
        VideoAdReportHelper.ReportVideoAdImpresstionFail(VideoAdConst.FAIL_Cancel);
        Singleton<CommonDataManager>.Instance.MoneyUserFreeBallRefuse = true;
        base.OnClickExit();
    }

    private void AdResultCallBack(AdResult adResult, string name)
    {
        // Both ad types count as success; any other result only closes the dialog.
        if (adResult == AdResult.AD_VIDEO_SUCCESS || adResult == AdResult.AD_Interstitial_SUCCESS)
        {
            // unlock all speciall skins
            Singleton<CommonDataManager>.Instance.MoneyUserFreeBallConfirm = true;
            if (unlockSkinList != null)
            {
                foreach (string skinName in unlockSkinList)
                {
                    // Each skin here is added with true, while the single-skin paths in the other
                    // dialogs pass false.
                    Singleton<BallSkinManager>.Instance.AddUnlockedSkinName(skinName, true);
                }
            }
            Singleton<EventLogger>.Instance.LogEvent("unlock_skin_special", "action", "unlock");



        }
        // Runs for every result, so a failed ad also dismisses the offer.
        CloseDialog();
    }

    #endregion
}
