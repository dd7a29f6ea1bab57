using UnityEngine;

/// <summary>
/// The convenience library: shared constants and shortcuts to the master, the player and ragdolls.
/// The Menu and Finish scenes have no MasterController, so GetMaster gives null there and
/// GameIsPaused gives false.
/// </summary>
public static class Convenience {

	public const float gravity = 9.81f; //Downward acceleration of the player and the gnomes
	public const float worldFloor = -100f; //Anything that falls below this height is lost
	public const string settingsFileName = "Settings.cfg"; //Written into the data folder from the menu

	//	M A S T E R
	public static MasterController GetMaster() {
		return Object.FindObjectOfType(typeof(MasterController)) as MasterController;
	}

	public static bool GameIsPaused() {
		MasterController master = GetMaster();
		// Scenes without a master are never paused
		if (master == null) {
			return false;
		}
		return master.gameIsPaused;
	}

	public static bool GetIsGameEnding() {
		return GetMaster().endCutScene;
	}

	public static void ActivateEndGameCutscene() {
		GetMaster().endCutScene = true;
	}

	public static bool GetIsDebugMode() {
		return GetMaster().debugMode;
	}

	public static int GetGameState() {
		return GetMaster().gameState;
	}

	public static void SetGameState(int state) {
		GetMaster().gameState = state;
	}

	public static void SetMouseSensitivity(int sensitivity) {
		GetMaster().mouseSensitivity = sensitivity;
	}

	// 100% sensitivity gives a multiplier of 1
	public static float GetMouseSensitivityMultiplier() {
		return GetMaster().mouseSensitivity / 100f;
	}

	//	P L A Y E R
	public static Transform GetPlayer() {
		return GameObject.FindGameObjectWithTag("Player").transform;
	}

	// Searched in the children every time, because the model is replaced on respawn
	public static Animator GetPlayerAnimator() {
		return GetPlayer().GetComponentInChildren<Animator>();
	}

	public static int GetPlayerHealth() {
		return GetPlayer().GetComponent<PlayerStats>().health;
	}

	public static void SetPlayerHealth(int health) {
		GetPlayer().GetComponent<PlayerStats>().health = health;
	}

	public static bool PlayerIsDead() {
		return GetPlayer().GetComponent<PlayerStats>().isDead;
	}

	//	U T I L I T Y
	// The topmost parent; a transform without a parent is its own root
	public static Transform GetUltimateParent(Transform child) {
		return child.root;
	}

	public static void ToggleGravity(GameObject target, bool useGravity) {
		foreach (Rigidbody body in target.GetComponentsInChildren<Rigidbody>()) {
			body.useGravity = useGravity;
		}
	}

	public static void ToggleRigidKinematics(GameObject target, bool isKinematic) {
		foreach (Rigidbody body in target.GetComponentsInChildren<Rigidbody>()) {
			body.isKinematic = isKinematic;
		}
	}

	/// <summary>
	/// Switches each body's collider with the ragdoll; bodies are woken when it goes on and put to
	/// sleep when it goes off.
	/// </summary>
	public static void ToggleRagdoll(GameObject target, bool ragdollOn) {
		foreach (Rigidbody body in target.GetComponentsInChildren<Rigidbody>()) {
			// A body may have no collider of its own
			if (body.collider != null) {
				body.collider.enabled = ragdollOn;
			}
			if (ragdollOn) {
				body.WakeUp();
			} else {
				body.Sleep();
			}
		}
	}

	// Snaps the camera rig and the camera, as PlayerStats.Respawn does
	public static void FixCameraPosition() {
		GetUltimateParent(Camera.main.transform).GetComponent<CameraFollow>().SnapToPosition();
		Camera.main.GetComponent<CameraControl>().SnapToPosition();
	}

	/// <summary>
	/// A sine of the game time mapped onto 0..1, one full cycle every period seconds.
	/// </summary>
	public static float zeroToOneTimeSine(float period) {
		return (Mathf.Sin(Time.time / period * 2f * Mathf.PI) + 1f) / 2f;
	}
}
