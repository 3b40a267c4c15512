/*
 * Shows its Image only while an IntVariable's value equals toggleIndex. It checks every frame and
 * reapplies only when the value differs from the last one applied.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ToggleControl : MonoBehaviour {

    public IntVariable toggleVariable;
    public int toggleIndex; 
    int appliedValue;

    Image image;
	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
        Toggle();
	}
	
	// Update is called once per frame
	void Update () {
        if (appliedValue != toggleVariable.Value)
        {
            Toggle();
        }
	}



    void Toggle()
    {
        image.enabled = toggleIndex == toggleVariable.Value;
        appliedValue = toggleVariable.Value;
    }
}
