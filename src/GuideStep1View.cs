using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds a reference to the guide button and does nothing else.
/// </summary>
public class GuideStep1View : MonoBehaviour {

    public Button guideBtn;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

  
}
