using UnityEngine;

public class ChestAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Called from animation events; forwards to the parent, so the parent must handle these names.
	/// </summary>
	public void chestZoomStart() {

		this.transform.parent.SendMessage("chestZoomStart");
	}

	public void chestZoomEnd() {
		this.transform.parent.SendMessage("chestZoomEnd");
	}

	public void chestOutEnd() {
		this.transform.parent.SendMessage("chestOutEnd");
	}
}
