/*
 * A plain data record of public fields, with no methods, constructor or checks, so any caller may
 * set them directly.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TUnlockSkinConditionModel {     
    public int ID;
    public string Name;
    public int Type;
    public int UnlockNumber;
    public string Description;
    public int CoinUnlockType;
    public int CoinCount;
    public bool InSpecialGroup;
    public bool InRandomGroup;
}
