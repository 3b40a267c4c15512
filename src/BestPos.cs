/*
 * On Start, moves this RectTransform's local y from CommonDataManager.LastUnlockLevel and the
 * challenge level count, treating levels as rows of three so that a higher unlock moves it further
 * up.
 */
using UnityEngine;
using RenveVel;

public class BestPos : MonoBehaviour {

	int unlockLineNum;
	// Use this for initialization
	void Start () {
		ChallengeLevel[] levels = PRIROLIOCore.Singleton<ChallengeManager>.Instance.AllChallengeLevel ();
		int count = levels.Length;
		Vector3 pos = GetComponent<RectTransform>().localPosition;
		// Levels 1 to 9 leave the position alone. For example, level 13 gives row (13-1)/3 = 4,
		// which moves y by (4-2)*205 = 410.
		if(	PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel>9&& PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel<=count-9){
		unlockLineNum = (PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel-1) / 3 ;

			GetComponent<RectTransform>().localPosition=new Vector3(pos.x,pos.y+(unlockLineNum-2)*205,pos.z);
		}else if(PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel>count-9){
			// In the last nine levels the row is counted from L-9. For example, with 30 levels,
			// level 25 gives (25-9)/3 = 5, which moves y by 615.
			unlockLineNum = (PRIROLIOCore.Singleton<CommonDataManager>.Instance.LastUnlockLevel-9) / 3 ;
			
			GetComponent<RectTransform>().localPosition=new Vector3(pos.x,pos.y+(unlockLineNum-2)*205,pos.z);
		}
	}
}
