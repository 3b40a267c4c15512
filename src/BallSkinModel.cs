/*
 * Wraps one skin's unlock rule read from a TUnlockSkinConditionModel. The constructor copies the
 * fields once, Description fills the stored text with the required amount, and IsUnlocked compares
 * live progress against UnlockNum. Progress is read from the CommonDataManager and ScoreController
 * singletons on every access, so nothing here caches an unlocked state.
 */
using System;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using RenveVel;

public class BallSkinModel
{
    public int ID;
    public string Name;
    public Sprite BallSprite;
    private string description;
    public int UnlockType;
    public int UnlockNum;
    public int CoinUnlockType;
    public int CoinUnlockNum;
    public bool InSpecialGroup;
    public bool InRandomGroup;
    /// <summary>
    /// BallSprite is not set here; callers assign it separately. The coin fields are stored, but
    /// IsUnlocked never reads them.
    /// </summary>
    public BallSkinModel(TUnlockSkinConditionModel model)
    {
        ID = model.ID;
        Name = model.Name;
        description = model.Description;
        UnlockType = model.Type;
        UnlockNum = model.UnlockNumber;
        CoinUnlockType = model.CoinUnlockType;
        CoinUnlockNum = model.CoinCount;
        InSpecialGroup = model.InSpecialGroup;
        InRandomGroup = model.InRandomGroup;
    }

    public string Description
    {
        get
        {
            // The raw description is used as a format string with UnlockNum as argument {0}:
            // "Score {0} points" with UnlockNum 50 reads "Score 50 points".
            return String.Format(description, UnlockNum);
        }
    }

    public bool IsUnlocked
    {
        get
        {
            // UnlockType selects the counter: 1 is consecutive login days, 2 current score, 3 play
            // sessions, 4 clean count, 5 goals, 6 and 7 the sizes of two stored name lists, and 8
            // try-skin times. Any other value stays locked. All checks use >=, so an UnlockNum of
            // 0 unlocks types 2 to 5 and 8 whenever the counter is non-negative.
            switch (UnlockType)
            {
                case 1:
                    {
                        string value = CommonDataManager.Instance.ContinuousGameDays;
                        // A null or empty stored string means there is no record yet, so the skin
                        // stays locked. Otherwise the JSON is parsed again on every read:
                        // ContinuousDay 3 against UnlockNum 3 unlocks.
                        if (!string.IsNullOrEmpty(value))
                        {
                            LoginTimeModel continuousGameDays = JsonMapper.ToObject<LoginTimeModel>(value);
                            if (continuousGameDays.ContinuousDay >= UnlockNum)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case 2:
                    if (ScoreController.Instance.CurrentScore >= UnlockNum)
                    {
                        return true;
                    }
                    break;
                case 3:
                    if (CommonDataManager.Instance.PlaySessions >= UnlockNum)
                    {
                        return true;
                    }
                    break;
                case 4:
                    if (ScoreController.Instance.CleanCount >= UnlockNum)
                    {
                        return true;
                    }
                    break;
                case 5:
                    if (CommonDataManager.Instance.GoalsNum >= UnlockNum)
                    {
                        return true;
                    }
                    break;
                case 6:
                    {
                        string usedNames = CommonDataManager.Instance.UseDifferentSkinNames;
                        if (!string.IsNullOrEmpty(usedNames))
                        {
                            List<string> normalSkinNames = JsonMapper.ToObject<List<string>>(usedNames);
                            if (normalSkinNames.Count >= UnlockNum)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case 7:
                    {
                        string triedNames = CommonDataManager.Instance.TryDifferentSkinNames;
                        if (!string.IsNullOrEmpty(triedNames))
                        {
                            List<string> trySkinNames = JsonMapper.ToObject<List<string>>(triedNames);
                            if (trySkinNames.Count >= UnlockNum)
                            {
                                return true;
                            }
                        }
                    }
                    break;
                case 8:
                    if (CommonDataManager.Instance.TrySkinTimes >= UnlockNum)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            return false;
        }
    }
}
