using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Keeps a shadow under the ball's x position and shrinks it as the ball rises.
/// </summary>
[RequireComponent(typeof(Image))]
public class BallShadow : MonoBehaviour
{
    private Image shadowImg;
    public Transform ball;
    public float minScale;
    // Use this for initialization
    void Start()
    {
        shadowImg = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        var shadowPos = shadowImg.transform.position;
        var ballPos = ball.transform.position;
        shadowPos.x = ballPos.x;
        shadowImg.transform.position = shadowPos;
        // The scale is 2.5 divided by the height above the shadow raised to 0.55, clamped between
        // minScale and 1. For example, a height of 10 gives about 0.71. A height at or below zero
        // counts as zero, whose raw value is infinite: the full scale 1.
        float scale = Mathf.Min(1, Mathf.Max(minScale, 2.5f / Mathf.Pow(Mathf.Max(0, ballPos.y - shadowPos.y), 0.55f)));
        shadowImg.transform.localScale = Vector3.one * scale;
    }
}
