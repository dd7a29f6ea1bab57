using UnityEngine;

/// <summary>
/// Added to dead gnomes and their dropped hand items; removes the object once removeDelay seconds
/// of unpaused time have passed.
/// </summary>
public class DeathHandler : MonoBehaviour {
	
	public float removeDelay = 10f;
	
	void Update ()
	{
		// The clock stands still while the game is paused
		if(!Convenience.GameIsPaused())
		{
			removeDelay -= Time.deltaTime;
			if(removeDelay <= 0)
				Destroy(gameObject);
		}
	}
}
