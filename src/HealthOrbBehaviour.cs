using UnityEngine;

public class HealthOrbBehaviour : MonoBehaviour {

	Light glow; //reference to the orbs point light component
	float pulseAmount; //The magnitude of the orb to pulse
	float pulseFrequency; //the frequency of the pulsing
	Color colour = new Color(0,1,0,1); //color of the orb
	float health; //The "health" the orb is displaying (its actually max HP-damage taken, ie. the remaining health)
	float baseIntensity;
	float baseRange;

	// Use this for initialization
	void Start () {
		// This needs a Light on this object or a child. Without one, glow is null and Start
		// throws.
		glow = gameObject.GetComponentInChildren<Light>(); 
		baseIntensity = glow.intensity;
		health = Mathf.Clamp (Convenience.GetPlayerHealth()/100f, 0f, 1f); //Grab player health via the convenience library, convert it to a value between 0 and 1
		// Health 1 gives a period factor of 0.5 and a pulse of 0.2. Health 0 gives 2 and 2, so a
		// low-health orb pulses harder.
		pulseFrequency = Mathf.Lerp (2,.5f, health); //The lowe/higher the health = the faster it pulses 
		pulseAmount = Mathf.Lerp (2,.2f, health); //The lower/higher the health = the greater the amount of pulse
	}
	
	// Update is called once per frame
	void Update () {
		if (!Convenience.GameIsPaused()) {
			if (!Convenience.PlayerIsDead()) {

				// A whole bunch of colour shenanigans, BASICALLY:
				//		Green = good, Yellow = Warning, Red = Bad

				health = Mathf.Clamp (Convenience.GetPlayerHealth()/100f, 0f, 1f);
				pulseFrequency = Mathf.Lerp (2,.5f, health);
				pulseAmount = Mathf.Lerp (2,.2f, health);
				// Red rises from 0 at full health to 1 at half health and below, and green falls
				// from 1 at half health to 0 at zero. Both are dimmed by the pulse in proportion
				// to missing health, so at health 1 there is no colour pulse at all.
				colour = new Color(Mathf.Clamp((1f-health)*2,0,1)*(1-Convenience.zeroToOneTimeSine(1/pulseFrequency)*(1-health)), Mathf.Clamp(health*2,0,1)*(1-Convenience.zeroToOneTimeSine(1/pulseFrequency)*(1-health)),0,1);
				glow.color = colour;
				renderer.material.color = colour;
				
				// The intensity only ever dips below baseIntensity. With a pulse of 2 at zero
				// health, it can drop as far as baseIntensity - 2.
				glow.intensity = baseIntensity - pulseAmount*Convenience.zeroToOneTimeSine(1/pulseFrequency); //Fluctuate the amount of light emmitted
				
			}
			else{
				//Switch it off when u die
				glow.intensity = 0;
				// The orb is not re-lit here. It only recovers if PlayerIsDead later returns
				// false.
				renderer.material.color = Color.black;
			}

			
		}

	}
}
