/*
 * When the player enters the trigger, starts the end cutscene, waits one second, then fades to
 * white and lowers master volume over eight seconds before loading the Finish level.
 */
using UnityEngine;

public class FinishLine : MonoBehaviour {
	
	private float transitionTime;
	private bool theEndIsHere, isFading;
	private float fadeOutDelay = 1f;
	
	void Start () {
		
	}
	
	void Update () {
		if(theEndIsHere) fadeOutDelay -= Time.deltaTime;
		
		if(fadeOutDelay <= 0)
		{
			if(!isFading)
			{
				isFading = true;
				Convenience.GetMaster().transform.GetComponent<GUIHandler>().FadeOut(Color.white, 8f);
				transitionTime = 8f;
			}
			
			
			// Runs every frame after the delay; deltaTime / 8 summed over eight seconds lowers the
			// volume by 1 in total.
			GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioScapeController>().modifyMasterVolume(-Time.deltaTime / 8f);
		}
		
		if(isFading)
		{
			transitionTime -= Time.deltaTime;
			
			if(transitionTime <= 0)
				Application.LoadLevel("Finish");
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player")
		{
			EndGame();
		}
	}
	
	private void EndGame()
	{
		Convenience.ActivateEndGameCutscene();
		theEndIsHere = true;
	}
}
