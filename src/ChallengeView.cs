/*
 * Challenge list screen. On Start it initializes ChallengeManager, creates one item prefab per
 * level under the grid in settings order and lets each ChallengeItemView draw itself. It then
 * shifts the grid and wires the return button to close this window.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIROLIOCore;
using DorneTra;
using RenveVel;

public class ChallengeView : MonoBehaviour {

	public ScrollRect _ScrollRect;
	public GameObject _Grid;
	public Button _ReturnBtn;
	public GameObject _ItemPrefab;
	
	public float GridStartVerticalOffSet;
	// Use this for initialization
	void Start () {
		// Init returns early after its first run, so reopening this screen reuses the loaded data.
		Singleton<ChallengeManager> .Instance.Init ();
		ChallengeLevel[] levels = Singleton<ChallengeManager> .Instance.AllChallengeLevel ();
		for(int i=0;i<levels.Length;i++){
			GameObject item = DorneTra.GameUIUtils.AddViewByPrefab (_ItemPrefab, _Grid);
			ChallengeItemView itemView = item.GetComponent<ChallengeItemView> ();
			itemView.LoadView(levels[i]);

		}
		// The offset is added once, after all items exist, moving the grid by the inspector value
		// GridStartVerticalOffSet.
		_Grid.transform.localPosition=_Grid.transform.localPosition+new Vector3(0,GridStartVerticalOffSet,0);
		UIEventListener.Get (_ReturnBtn.gameObject).onClick = this.OnClickReturn;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnClickReturn(GameObject go){
		WindowUtil.CloseWindow (this.gameObject);
	}
}
