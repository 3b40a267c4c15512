using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Invisible raycast target that accepts clicks only inside the attached PolygonCollider2D shape.
/// </summary>
[RequireComponent(typeof(PolygonCollider2D))]
public class UIPolygon : Image
{

    private PolygonCollider2D _polygon;

    protected UIPolygon()
    {
        useLegacyMeshGeneration = true;
    }


    private PolygonCollider2D polygon
    {
        get
        {
            if (_polygon == null)
            {
                _polygon = GetComponent<PolygonCollider2D>();
            }
            return _polygon;
        }
    }


    /// <summary>
    /// Emptying the mesh draws nothing, but the graphic still receives raycasts.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }


    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        // The screen point is projected to world space through the event camera (none on a
        // screen-space overlay canvas, where world space is screen space), then tested against
        // the collider.
        return polygon.OverlapPoint(eventCamera ? (Vector2)eventCamera.ScreenToWorldPoint(screenPoint) : screenPoint);
    }
}
