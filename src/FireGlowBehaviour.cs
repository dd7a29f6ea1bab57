/*
 * Makes a light flicker by swinging its intensity and range on sine waves around their starting
 * values, and by wobbling its position on three axes with random amplitudes and speeds picked once
 * in Start. Nothing changes while the game is paused.
 */
using UnityEngine;

public class FireGlowBehaviour : MonoBehaviour {
	
	public float intensityPulseAmount = 0.05f,
		intensityPulseFrequency = 1f,
		rangePulseAmount = 0.1f,
		rangePulseFrequency = 1.5f,
		maximumPositionalVariance = 0.1f;
	
	private Vector3 randomPositionVariance, flickerSpeeds;
	
	// The light's own intensity, range and spot, which the pulse and wobble swing around
	private float baseIntensity, baseRange;
	private Vector3 basePosition;
	
	void Start ()
	{
		// Captured once, so the light must already hold its resting values when Start runs.
		baseIntensity = light.intensity;
		baseRange = light.range;
		basePosition = transform.position;
		
		// Each axis gets its own amplitude and, below, its own speed of 0.5 to 2 cycles per
		// second, so the axes drift out of step.
		randomPositionVariance = new Vector3(
			Random.Range(-maximumPositionalVariance, maximumPositionalVariance),
		 	Random.Range(-maximumPositionalVariance, maximumPositionalVariance),
		 	Random.Range(-maximumPositionalVariance, maximumPositionalVariance)
		);
		
		flickerSpeeds = new Vector3(
			Random.Range(0.5f, 2f),
			Random.Range(0.5f, 2f),
			Random.Range(0.5f, 2f)
			);
	}
	
	void Update ()
	{
		if(!Convenience.GameIsPaused())
		{
			// The fractional part of time × frequency maps onto one sine period, so the pulse
			// repeats frequency times per second.
			light.intensity = baseIntensity + intensityPulseAmount * (Mathf.Sin(Mathf.Lerp(0, 2 * Mathf.PI, 
			           (Time.time*intensityPulseFrequency) - Mathf.Floor((Time.time*intensityPulseFrequency))
		     )) * 2);
		
			// As with intensity, the sine is doubled, so range swings by up to twice
			// rangePulseAmount, e.g. 0.1 gives ±0.2.
			light.range = baseRange + rangePulseAmount * (Mathf.Sin(Mathf.Lerp(0, 2 * Mathf.PI, 
				(Time.time*rangePulseFrequency) -  Mathf.Floor((Time.time*rangePulseFrequency))
				)) * 2);
		
			transform.position = basePosition + new Vector3(
				randomPositionVariance.x * (Mathf.Sin(Mathf.Lerp(0, 2 * Mathf.PI, 
					(Time.time*flickerSpeeds.x) - Mathf.Floor((Time.time*flickerSpeeds.x))
				 )) * 2),
				randomPositionVariance.y * (Mathf.Sin(Mathf.Lerp(0, 2 * Mathf.PI, 
					(Time.time*flickerSpeeds.y) - Mathf.Floor((Time.time*flickerSpeeds.y))
				 )) * 2),
				randomPositionVariance.z * (Mathf.Sin(Mathf.Lerp(0, 2 * Mathf.PI, 
				    (Time.time*flickerSpeeds.z) - Mathf.Floor((Time.time*flickerSpeeds.z))	
				)) * 2)
			);
		}
	}
}
