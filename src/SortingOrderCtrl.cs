/*
 * Raises a UI canvas or a renderer to a chosen sorting order and later restores it. EnterOverlay,
 * which runs on Start, saves the current order in originOrder and applies order; CancelOverlay
 * puts originOrder back and hides the object. isUI chooses between a Canvas with overrideSorting
 * and a Renderer.
 */
using UnityEngine;

public class SortingOrderCtrl : MonoBehaviour
{
    public int order = 0;
    public int originOrder = 0;
    public bool isUI = true;

    void Start()
    {
        this.EnterOverlay();
    }

	void Update ()
    {

    }

    /// <summary>
    /// 进入覆盖状态。
    /// </summary>
    public void EnterOverlay()
    {
        if (isUI)
        {
            var canvas = this.GetComponent<Canvas>();
            if (canvas == null)
                canvas = this.gameObject.AddComponent<Canvas>();
            canvas.enabled = true;
            // Example: a canvas at 5 with order 10 saves 5 and shows at 10, and CancelOverlay
            // restores 5. Calling EnterOverlay twice without cancelling saves 10 instead.
            originOrder = canvas.sortingOrder;
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            var renderer = this.GetComponent<Renderer>();
            if (renderer == null)
                renderer = this.gameObject.AddComponent<Renderer>();
            originOrder = renderer.sortingOrder;
            renderer.sortingOrder = order;
            if (this.gameObject.GetComponent<ParticleSystem>()!=null)
            {
                this.gameObject.SetActive(true);
            }
        }
        // An object named Toast is not activated here and keeps its current active state.
        if (this.gameObject.name == "Toast")
            return;
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// 取消覆盖状态。
    /// </summary>
    public void CancelOverlay()
    {
        if (isUI)
        {
            var canvas = this.GetComponent<Canvas>();
            if (canvas == null)
                canvas = this.gameObject.AddComponent<Canvas>();
            canvas.overrideSorting = true;
            canvas.sortingOrder = originOrder;
            // The canvas is also disabled, so a later EnterOverlay has to re-enable it.
            this.GetComponent<Canvas>().enabled = false;
        }
        else
        {
            if(this.gameObject.GetComponent<ParticleSystem>()!=null)
            {
                this.gameObject.SetActive(false);
            }
            var renderer = this.GetComponent<Renderer>();
            if (renderer == null)
                renderer = this.gameObject.AddComponent<Renderer>();
            renderer.sortingOrder = originOrder;

        }
        this.gameObject.SetActive(false);
    }
}
