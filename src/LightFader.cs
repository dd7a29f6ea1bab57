using UnityEngine;

public class LightFader : MonoBehaviour {
	public float fadeTime = 1; //How long in seconds until this light decays to darkness

	void Update () {
		// This assumes a starting intensity of 1 fading over fadeTime seconds. A brighter light
		// takes intensity times fadeTime seconds. A fadeTime of 0 divides by zero.
		light.intensity -= Time.deltaTime/fadeTime; //Light fader linearly fades the light
	}
}
