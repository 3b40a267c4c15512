/*
 * Skin resource record. Tone scales R, G and B from 0–255 to Unity's 0–1 range, so 51 becomes 0.2.
 */
using UnityEngine;

public class TBallSkinResModel
{
    public int ID;
    public string BallSkinName;

    public string JPGName;
    public int R;
    public int G;
    public int B;

    public Color Tone
    {
        get
        {
            return new Color(R / 255f, G / 255f, B / 255f);
        }
    }
}
