using UnityEngine;

/// <summary>
/// Crazy hoops: the hoop it is put on rises and sinks without end. It moves the ring's board, so
/// the net and the goal triggers beside the ring go with it and a goal still counts where the ring
/// is; each entry of the board puts it back at its place, and the swing goes on from there.
/// </summary>
public class RingCtrl : MonoBehaviour
{
    private const float AMPLITUDE = 80f;
    private const float PERIOD = 4f;

    private Transform board;
    private float homeY;

    void Start()
    {
        board = transform.parent;
        homeY = board.localPosition.y;
    }

    void Update()
    {
        Vector3 position = board.localPosition;
        position.y = homeY + AMPLITUDE * Mathf.Sin(Time.time * 2 * Mathf.PI / PERIOD);
        board.localPosition = position;
    }
}
