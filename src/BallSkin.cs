using UnityEngine;
using RenveVel;
public class BallSkin : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.UI.Image _BallSkin;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Copies the sprite every frame, so skin changes show without an event. The copy is
        // skipped while the image is unassigned or no skin is set.
        if (_BallSkin && Singleton<BallSkinManager>.Instance.CurrentBallSkin != null)
        {
            _BallSkin.sprite = Singleton<BallSkinManager>.Instance.CurrentBallSkin;
        }
    }
}
