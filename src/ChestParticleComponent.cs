using UnityEngine;

public class ChestParticleComponent : MonoBehaviour {

	public ParticleSystem[] particles;

	// Update is called once per frame
	void Update () {
		// While the game is paused, particles are advanced with unscaled time so they keep
		// playing.
		if(Time.timeScale < 0.01f ) {
			foreach (ParticleSystem p in particles) {
				p.Simulate(Time.unscaledDeltaTime, true, false);
			}
		}
	}
}
