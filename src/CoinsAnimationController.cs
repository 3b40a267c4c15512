using UnityEngine;
using DorneTra;
using RenveVel;

public class CoinsAnimationController
{
    public static void ShowCoinsAnimation(GameObject obj, int coins)
    {
        // The "bg" child is optional; when present it is hidden so the coin effect plays over the
        // window instead.
        Transform trans = obj.transform.Find("bg");
        if (trans)
        {
            trans.gameObject.SetActive(false);
        }

        ////从预设初始化
        GameObject animationGo = GameUIUtils.AddViewByPrefab(ResourceUtils.GetPrefabView("CoinsAnimationView"), obj, -1);
        animationGo.GetComponent<CoinsAnimationView>().IncreaseCoins(obj, coins);
    }
}
