using UnityEngine;

/// <summary>
/// Sits on the camera rig, the main camera's topmost parent, and follows the player's position and
/// turn.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public float followSpeed = 5; //How fast the rig catches up with the player

	void LateUpdate () {
		// The rig stands still while the game is paused
		if (!Convenience.GameIsPaused()) {
			Transform player = Convenience.GetPlayer();
			transform.position = Vector3.Lerp(transform.position, player.position, followSpeed * Time.deltaTime);
			transform.rotation = Quaternion.Lerp(transform.rotation, player.rotation, followSpeed * Time.deltaTime);
		}
	}

	// Jumps straight to the player, so the camera doesn't sweep across the level
	public void SnapToPosition() {
		Transform player = Convenience.GetPlayer();
		transform.position = player.position;
		transform.rotation = player.rotation;
	}
}
