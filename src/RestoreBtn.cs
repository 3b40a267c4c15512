/*
 * Shows a loading popup and stops the UI root from taking raycasts, then two seconds later closes
 * the popup and lets raycasts through again.
 */
using RenveVel;
using UnityEngine;

public class RestoreBtn : MonoBehaviour {

    GameObject dialog;
    CanvasGroup rootCanvasGroup;

    public void ShowLoading() {
        dialog = DorneTra.WindowUtil.ShowPopUpWindow("LoadingDialog", -1, false);
        rootCanvasGroup = GameObject.Find("UIRoot").GetComponent<CanvasGroup>();
        if (rootCanvasGroup != null) {
            rootCanvasGroup.blocksRaycasts = false;
        }
        // DismissLoading is called by name after two seconds, and it checks each reference for
        // null before using it.
        this.Invoke("DismissLoading", 2);
    }

    public void DismissLoading() {
        if (dialog != null) {
            DorneTra.WindowUtil.CloseWindow(dialog);
        }
        if (rootCanvasGroup != null) {
            rootCanvasGroup.blocksRaycasts = true;
        }
    }
}
