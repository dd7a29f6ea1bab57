using UnityEngine;

public class LampFlicker : MonoBehaviour {

	public float flickerChance = 0.5f; //% chance that a flicker will occur
	public float flickerAmount; // The effect of each 'flicker' on the brightness of the light source
	public float flickerFrequency; // The rate of flickering (slow = 0.5, fast = 2)

	float originalIntensity; //Keeps track of the light sources original brightness
	float currentPhaseDuration; //Specifies the duration of the current flickering phase (either 'on' or 'off', on = flickering, off = not flickering)

	bool flickering; //Current state (flickering or not)

	void Start () {
		originalIntensity = light.intensity; //Save original intensity to the variable
	}
	
	void Update () {
		if (!Convenience.GameIsPaused()) { //Don't flicker if the game is paused

			// The clock starts at 0, so the first frame counts it below zero and rolls a phase
			// straight away.
			if (currentPhaseDuration >= 0) { //Only bother if there is still time left on the clock
				currentPhaseDuration -= Time.deltaTime; //Subtract from the clock

				if (currentPhaseDuration < 0) { //Phase finished, time to check if flicker apply or not
					// A flickerChance of 1 or more always flickers, and a value below 0 never
					// does.
					if (Random.Range(0f,1f) <= flickerChance) { //Chance to flicker
						flickering=true; //Turn flickering on
						currentPhaseDuration = Random.Range(0.15f,0.3f); //give a duration to the phase
					}
					else { //Failed the chance to flicker
						flickering=false; //turn flickering off
						light.intensity = originalIntensity; //reset the brightness to 100%
						currentPhaseDuration = Random.Range(0.5f,1f); //give a duration to the phase
					}
				}
			}

			if (flickering) { //If flickering is on...
				//Flicker using sine by combining the amount of flicker with a sine function returning a value between 0 and 1 depending on the game's time 
				light.intensity = originalIntensity + flickerAmount * Mathf.Sin(Mathf.Lerp(0,2*Mathf.PI, Time.time * flickerFrequency - Mathf.Floor(Time.time * flickerFrequency)));
			}
		}
	}
}
