/*
 * Moves the object by speed per unscaled second while acc changes speed in scaled time.
 */
using UnityEngine;

public class CameraAccrate : MonoBehaviour {

   public Vector3 acc = Vector3.zero;
   public  Vector3  speed = new Vector3(0, 4, 0);


    
	void Start () {
		
	}
	
	
	void Update () {
        transform.Translate(speed * Time.unscaledDeltaTime); 
        speed += acc * Time.deltaTime;
	}

}
