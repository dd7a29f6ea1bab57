using UnityEngine;

/// <summary>
/// Sits beside the menu music's AudioSource on the object tagged "Audio".
/// </summary>
public class CrossFader : MonoBehaviour {

	public float volumeMultiplier = 1; //Lowered by MenuController while the menu fades out

	AudioSource music;

	void Start () {
		music = GetComponent<AudioSource>();
	}

	void Update () {
		// MenuController keeps lowering the multiplier past zero, so it is held within 0..1
		music.volume = Mathf.Clamp(volumeMultiplier, 0f, 1f);
	}
}
