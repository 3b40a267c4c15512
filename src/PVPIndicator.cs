/*
 * Hides its own GameObject at start unless the current user pattern is PvP.
 */
using RenveVel;
using UnityEngine;
using UnityEngine.UI;

public class PVPIndicator : MonoBehaviour {

	// Use this for initialization
	void Start () {
        if(Singleton<UserDataManager>.Instance.CurrentPattern != BSKGameModel.PvP)
        {
            gameObject.SetActive(false);
        }
	}
}
