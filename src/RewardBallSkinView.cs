/*
 * Shows a randomly chosen ball skin as a reward and adds it to the unlocked skins; the cool button
 * logs an event, closes this window and loads the menu.
 */
using BSKCore;
using RenveVel;
using DorneTra;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardBallSkinView : MonoBehaviour {

    private Dictionary<string, GameObject> allObjects;
    private Image _BallSprite;
    private Dictionary<int, string> skinNameDic;

    // Use this for initialization
    void Start () {
        allObjects = GameUIUtils.CollectAllGameObjects(gameObject);

        var btnCool = allObjects["BtnCool"];
        _BallSprite = allObjects["RewardBall"].GetComponent<Image>();
        
        // Set before LoadSkin, so the button works even if the skin lookup throws.
        UIEventListener.Get(btnCool).onClick = LoadMenuScene;

        LoadSkin();
    }

    void LoadSkin()
    {
        System.Random rand = new System.Random();

        // The upper bound is exclusive, giving a value from 1 to 9; SkinNameDic must hold that
        // key, and BallSkinSpriteDic the name it maps to.
        int randomIndex = rand.Next(1, 10);

        skinNameDic = Singleton<BallSkinManager>.Instance.SkinNameDic;

        Singleton<BallSkinManager>.Instance.AddUnlockedSkinName(skinNameDic[randomIndex], false);

        _BallSprite.sprite = Singleton<BallSkinManager>.Instance.BallSkinSpriteDic[skinNameDic[randomIndex]];
    }


	
    void LoadMenuScene(GameObject obj)
    {
        
        Singleton<EventLogger>.Instance.LogEvent("show_guide", "pass", "cool");
        WindowUtil.CloseWindow(gameObject);
        BSKSceneManager.LoadMenuScene();
    }

	// Update is called once per frame
	void Update () {
		
	}
}
