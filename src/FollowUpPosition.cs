/*
 * Each frame, including in edit mode, places this object at the target's position plus Offset.
 * Rotation is left alone.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FollowUpPosition : MonoBehaviour
{
    [Header("需要同步位置的物体")]
    public Transform target;

    [Header("偏移位置")]
    public Vector3 Offset = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        // Does nothing while no target is set.
        if (target)
        {
            transform.position = target.position + Offset;
        }
    }
}
