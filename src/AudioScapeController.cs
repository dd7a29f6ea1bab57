using UnityEngine;

/// <summary>
/// Sits beside the game's AudioSource on the object tagged "Audio".
/// </summary>
public class AudioScapeController : MonoBehaviour {
	
	public void modifyMasterVolume(float amount)
	{
		AudioSource source = GetComponent<AudioSource>();
		// The volume is held within 0..1, so fading on past silence does nothing
		source.volume = Mathf.Clamp(source.volume + amount, 0f, 1f);
	}
}
