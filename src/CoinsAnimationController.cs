/*
 * Starts the coin reward animation on a window: hides its bg child if it has one, then adds a
 * CoinsAnimationView and runs it with the coin count.
 */
using UnityEngine;
using DorneTra;
using RenveVel;

public class CoinsAnimationController
{
    public static void ShowCoinsAnimation(GameObject window, int coins)
    {
        Transform bg = window.transform.Find("bg");
        if (bg)
        {
            bg.gameObject.SetActive(false);
        }

        ////从预设初始化
        GameObject animationGo = GameUIUtils.AddViewByPrefab(ResourceUtils.GetPrefabView("CoinsAnimationView"), window, -1);
        animationGo.GetComponent<CoinsAnimationView>().IncreaseCoins(window, coins);
    }
}
