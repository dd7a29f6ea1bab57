using UnityEngine;

public class LightController : MonoBehaviour {
	public int triggerAmbienceState; //Defines the point in the game that this lamp comes on (by referring to the ambience number)

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The lamp stays on for this state and every later one, not just the matching state.
		if (Ambience.GetCurrentState()>=triggerAmbienceState) { //If the game is in the correct phase
			if (!light.enabled) { //And the lamp has not yet been turned on, turn the lamp on
				light.enabled = true;
			}
			// The colour is copied every frame while lit, so it follows ambient light changes
			// live.
			light.color = RenderSettings.ambientLight; //Lamp color = the ambience color
		}else if (light.enabled) { //If the game is not yet in the correct phase, but the light is enabled, dsiable the light
			light.enabled = false;
		}
	}
}
