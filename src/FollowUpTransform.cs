/*
 * Copies the target's position plus Offset and its world rotation every frame, in play mode only.
 */
using UnityEngine;

public class FollowUpTransform : MonoBehaviour
{
    [Header("需要同步位置的物体")]
    public Transform target;

    [Header("偏移位置")]
    public Vector3 Offset = Vector3.zero;

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            // Offset is added in world space and is not rotated with the target.
            transform.position = target.position + Offset;
            transform.rotation = target.rotation;
        }
    }
}
