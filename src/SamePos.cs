/*
 * Each frame, pins this object to ball's local position plus 110 upward and 140 sideways:
 * rightward when isLeft is false, leftward otherwise.
 */
using UnityEngine;

public class SamePos : MonoBehaviour
{

    public GameObject  ball;
    public bool isLeft = true;
    // Update is called once per frame
    void Update()
    {
        if (!isLeft)
        {
            transform.localPosition = new Vector3(ball.transform.localPosition.x + 140, ball.transform.localPosition.y + 110, 0);
        }
        else
        {
            transform.localPosition = new Vector3(ball.transform.localPosition.x - 140, ball.transform.localPosition.y + 110, 0);
        }
    }
}
