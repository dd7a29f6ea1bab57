using UnityEngine;

public class ParticleController : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Pauses and resumes only when the state changes, so Play is not called every frame.
		if (particleSystem != null) { //Make sure the object has a particle system
			if (Convenience.GameIsPaused()) {
				if (particleSystem.isPlaying) {
					particleSystem.Pause();
				}
			} else {
				if (particleSystem.isPaused) {
					particleSystem.Play();
				}
			}
		}
	}
}
