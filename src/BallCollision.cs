using UnityEngine;
using Controller;

public class BallCollision : MonoBehaviour
{
    private PVPShootController shootController;

    public GameObject shooterView;
    // Start is called before the first frame update
    void Start()
    {
        // shooterView must be set in the Inspector and carry a PVPShootController, otherwise this
        // stays null.
        shootController = shooterView.GetComponent<PVPShootController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (gameObject.name == "ball_2D" && coll.gameObject.name == "ball_2DAI") {

        }
    }
}
