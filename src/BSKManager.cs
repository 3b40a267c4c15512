using UnityEngine;
using BSKCore;
using RenveVel;

public class BSKManager : MonoSingleton<BSKManager>
{
    // Use this for initialization
    void Awake()
    {
        // Touching GameController.Instance here creates or finds that singleton before other code
        // needs it.
        if (GameController.Instance != null)
        {
            return;
        }
    }

    // Use this for initialization
    void Start()
    {

    }
}
