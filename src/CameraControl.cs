using UnityEngine;

/// <summary>
/// Sits on the main camera and turns it to look at the player.
/// </summary>
public class CameraControl : MonoBehaviour {

	public float turnSpeed = 5; //How fast the camera turns toward the player

	void LateUpdate () {
		Quaternion lookAtPlayer = Quaternion.LookRotation(Convenience.GetPlayer().position - transform.position);
		transform.rotation = Quaternion.Lerp(transform.rotation, lookAtPlayer, turnSpeed * Time.deltaTime);
	}

	// Turns straight to the player, skipping the smooth turn
	public void SnapToPosition() {
		transform.rotation = Quaternion.LookRotation(Convenience.GetPlayer().position - transform.position);
	}
}
