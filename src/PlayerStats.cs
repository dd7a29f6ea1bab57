/*
 * Tracks the player's health, turns the player into a ragdoll on death, and respawns a fresh model
 * after a delay at the last grounded position. Update drives this each frame: dropping below the
 * world floor zeroes health, and zero health triggers Death once. The countdown that follows then
 * calls Respawn. Start loads the save before anything else, and quitting the application writes
 * it.
 */
using UnityEngine;

public class PlayerStats : MonoBehaviour {
	public int health = 100;
	public bool isDead = false;

	private float respawnDelay;
	
	public Transform damageVisual;
	public Transform modelPrefab;
	public Transform thisModel;
	private Transform damagePoint;

	// Use this for initialization
	private void Start () {
		SaveLoad.Load();
		Initialize();
		
		// If health is still 0 after loading, play starts at full health.
		if (health == 0) health = 100;
	}
	
	// Update is called once per frame
	private void Update () {
		if (transform.position.y <= Convenience.worldFloor) {
			health = 0;
		}
		
		// The isDead check keeps Death to one call per life.
		if (health <= 0 && !isDead) {
			Death();
		}
		
		if (isDead) {
			respawnDelay -= Time.deltaTime;
			if (respawnDelay <= 0) {
				Respawn();
			}
		}

	}

	private void OnApplicationQuit() {
		SaveLoad.Save();
	}
	
	private void Initialize() {
		damagePoint = gameObject.GetComponentInChildren<HealthOrbBehaviour>().transform;
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody body in rigidbodies) {
			if (body != rigidbody) {
				//skips only the rigid body of this object, so its gravity and kinematic settings are left alone.
				body.Sleep(); //Sleeps the rigid body until something touches it.
				body.sleepVelocity = 20; //High threshold (default 0.14) so wiggling rigidbodies go to sleep after movement stops.
				body.sleepAngularVelocity = 20; //Basically same as sleepVelocity above
			}
		}
	}
	
	public void Damage (int damage) {
		if (!isDead) {
			health -= damage;
			if (damagePoint == null) {
				damagePoint = gameObject.GetComponentInChildren<HealthOrbBehaviour>().transform;
			}
				
			Transform instance = Instantiate(damageVisual, damagePoint.position, transform.rotation) as Transform;
			instance.parent = damagePoint;
			// Red rises and green falls as health drops. 100 gives green, 50 gives yellow (1, 1,
			// 0), and 25 gives (1, 0.5, 0).
			Color color = new Color(Mathf.Clamp((1f - (health / 100f)) * 2, 0f, 1f), Mathf.Clamp((health / 100f) * 2, 0f, 1f), 0);
			instance.GetComponentInChildren<Light>().color = color;
			instance.GetComponentInChildren<ParticleSystem>().renderer.material.SetColor("_TintColor", color);
			
			Convenience.GetMaster().DamageVisual(0.8f);
		}
	}
	
	private void Death() {
		isDead = true;
	    GetComponentInChildren<Animator>().enabled = false;
		Convenience.ToggleRigidKinematics(gameObject, false);
		Convenience.ToggleRagdoll(gameObject, true);
		Convenience.ToggleGravity(gameObject, true);
		Convenience.GetMaster().DamageVisual(1.0f);
		Convenience.GetMaster().GetComponent<GUIHandler>().FadeOut(Color.red, 5f, false);
		// Five seconds matches the five-second red fade started above.
		respawnDelay = 5;
	}
	
	/// <summary>
	/// The old model is replaced by a new child instance. Initialize then runs again, so
	/// damagePoint and the rigidbody sleep settings refer to the new model before both cameras snap
	/// to it.
	/// </summary>
	private void Respawn() {
		Destroy(thisModel.gameObject);
		isDead = false;
		health = 100;
		transform.position = gameObject.GetComponent<PlayerMovement>().lastGroundedPos;
		thisModel = Instantiate(modelPrefab, transform.position, transform.rotation) as Transform;
		thisModel.parent = transform;
		Initialize();
		Convenience.GetUltimateParent(Camera.main.transform).GetComponent<CameraFollow>().SnapToPosition();
		Camera.main.GetComponent<CameraControl>().SnapToPosition();
		Convenience.GetMaster().GetComponent<GUIHandler>().FadeOut(Color.red, 2f, true);
	}
}
