using UnityEngine;

public class PlaceholderAI : MonoBehaviour {

	//The AI should always be handling these variables *DO NOT DIRECTLY SET ANY OF THESE, use inbuilt functions*:
	public CharacterController controller;
	public bool jumpedThisStep = false;
	public Vector3 lastGroundedPos = Vector3.zero;
	public bool isDead;
	Transform player;
	bool isGrounded;
	bool seesPlayer;
	bool foundPlayer;
	bool lostPlayer;
	bool isJumping;
	Vector3 targetPosition;
	Quaternion targetRotation;
	
	//Define character stats and components:
	float maxSpeed = 1;
	public float running; //Linear speed, not directional
	public float strafing; //Radial speed, used to determine orbital speed when angle perceived is 90 degrees (e.g. for me, max speed = 2)
	public float maxTurnAngle = 90; //How many degrees the character can turn in a second
	public float perceptionRange = 5; //Gnome can see n meters
	public float perceptionConeAngle = 60; //Angle from each side of the gnome's 'nose'
	float yTurnVelocity = 0f; //Storage before turning is completed
	public float jumpPower = 6; //Initial 'kick' to jump (in meters)
	float currentJumpPower; //storage of the current 'kick'
	float currentYSpeed; //Up or down, storage of current amount left to go, to be worked out before translation
	Vector3 eyePosition = new Vector3(0,1.0875f,0); //Where a gnome perceives its 'eyes' to be and where is perceptable to the player
	Vector3 spawnPoint = Vector3.zero;
	float stopDistance = 2f;
	public Material deadMaterial;
	public Transform leftHandItem;
	public Transform rightHandItem;
	public Transform rootTransform;
	public Transform blood;
	
	void Start () {
		Initialize();
	}
	
	void Update () {

		if (!Convenience.GameIsPaused () && !isDead) { //If the game is paused, stop everything
			isGrounded = controller.isGrounded;
			jumpedThisStep = false; //Reset jump logic

			RaycastHit hit;
			// The controller's grounded flag can miss small gaps, so a 0.2-unit downward ray
			// counts as grounded too.
			if (!isGrounded && Physics.Raycast(new Ray(transform.position, -transform.up*0.2f), out hit, 0.2f)) {
				isGrounded = true;
			}

			if (!Convenience.GameIsPaused()) {
				LookForPlayer(); //Check for player
				if (seesPlayer) { //If so, target the player
					targetPosition = player.position;
				}else{ //Otherwise return home
					if (Vector3.Distance(transform.position, spawnPoint)<=stopDistance) { //Wander around the spawn point
						// When close to home, a fresh point 2 units from spawn is picked in a
						// random direction every frame. That makes the gnome jitter rather than
						// walk a path.
						targetPosition = spawnPoint + Quaternion.AngleAxis(Random.Range(-180f, 180f), Vector3.up) * Vector3.forward*2; 
					}else{
						targetPosition = spawnPoint;
					}
				}
				
				//Set up rotation according to the target
				targetRotation = Quaternion.LookRotation(new Vector3(targetPosition.x, transform.position.y, targetPosition.z) - transform.position);

				// Speed ramps at 2 per second up to a cap of 1 while chasing, or 0.4 while
				// roaming. Within stopDistance it ramps down to 0.
				if (Vector3.Distance(transform.position, targetPosition)>=stopDistance) { //If not at destination/too close to the player
					if (seesPlayer) {
						maxSpeed = 1;
					}else{
						maxSpeed = 0.4f;
					}

					//What follows are just very basic ways of applying accel to the character controllers for now
				
					//Should WALK
					if (running < maxSpeed) {
						running += Time.deltaTime*2; 
					}
						
					if (running > maxSpeed) {
						running = maxSpeed;
					}
				}else{ //same thing but for deceleration - should STOP
					if (running > 0) {
						running -= Time.deltaTime*2; 
					}
						
					if (running < 0) {
						running = 0;
					}
				
					if (seesPlayer) {
					}
				}
						
				// Turning speed is capped at maxTurnAngle degrees per second, eased in over about
				// 0.1 seconds.
				transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, Mathf.SmoothDampAngle(transform.eulerAngles.y, targetRotation.eulerAngles.y, ref yTurnVelocity, 0.1f, maxTurnAngle), transform.eulerAngles.z)); //Perform the turn to face the target (kind of...)
				
				if (controller.isGrounded) { //Define logic for controller when it's grounded
					lastGroundedPos = transform.position; //keep track of the last known ground position
					currentYSpeed = Mathf.Max(currentYSpeed, 0); //Standing on the ground, so a fall starts from rest
					// Spawn is captured on the first grounded frame. Because Vector3.zero marks it
					// as unset, a gnome grounded exactly at the origin would re-capture its spawn.
					if (spawnPoint == Vector3.zero) { //Keeps track of its origin
						spawnPoint = lastGroundedPos;
					}
					if (isJumping) { //If the controller is said to be jumping
						jumpedThisStep = true; //flags the jump logic, controller should consider itself grounded as soon as this flag is up
						currentYSpeed=0; //reset the jump timer
						isJumping = false; //and no longer considered to be jumping
					}
				}else if (transform.position.y <= Convenience.worldFloor) {
					Destroy (gameObject);
				}

				if (foundPlayer) { //Called when player is first spotted
					OnPlayerFound();
				}else if (lostPlayer) { //Same but for being lost (not seen)
					OnPlayerLost();
				}

				currentYSpeed -= Convenience.gravity * Time.deltaTime; //Apply gravity as per convenience library
				// Vertical motion is scaled by 1.25, so gravity acts 25% stronger than
				// Convenience.gravity.
				controller.Move(Vector3.up * currentYSpeed * Time.deltaTime *1.25f); //Execute gravity / upwards 'jump' phase
				
				// Hitting a ceiling while moving up cancels the rise so the gnome falls back
				// instead.
				if ((controller.collisionFlags & CollisionFlags.Above) != 0 && currentYSpeed > 0) { //Keep the gnome from falling up, please...
					currentYSpeed = 0;
				}
			}
		}
		if (isDead) {
			// The ragdoll bodies are frozen during pause and released again afterwards.
			if (Convenience.GameIsPaused()) { //If death is occuring while paused, freeze the rag doll in place (proper)
				Convenience.ToggleRigidKinematics(gameObject, true);
			}else { //Otherwise, thaw
				Convenience.ToggleRigidKinematics(gameObject, false);
			}
		}
	}

	public void OnPlayerFound() { //Called when player is found

		if (isGrounded) {
			transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetRotation.eulerAngles.y, transform.eulerAngles.z)); //Force the character to turn instead of having it slightly turn	
		}
	}
	
	public void OnPlayerLost() { //Called when the player is lost (becomes unseen)

	}

	/// <summary>
	/// foundPlayer and lostPlayer are true only on the frame when sight changes. Both are cleared
	/// at the start of each call.
	/// </summary>
	void LookForPlayer() { //Custom function to check if player has been found
		if (player == null) { //At the very least, update the variable that keeps track of the player's last known position for index
			player = Convenience.GetPlayer();
		}
		foundPlayer = false; //Reset conditional states
		lostPlayer = false; //reset conditional states

		// The same eye offset is added to both points, so it cancels out. This is plain
		// centre-to-centre distance.
		float playerDist = Vector3.Distance (transform.position + eyePosition, player.position+eyePosition); //Get distance to player
		if (playerDist<=perceptionRange) { //If within a chosen range
			//Check if within field vision, etc
			if (PlayerWithinVisionCone()) {
				//Check if any objects are blocking the line of sight, the player's own colliders aside
				RaycastHit hit;
				if (Physics.Raycast(new Ray(transform.position+eyePosition, Vector3.Normalize(player.position+eyePosition-(transform.position+eyePosition))*playerDist), out hit, playerDist) && hit.collider.transform.root != player) { //If something is in the way
					if (seesPlayer) { //But we were perceving it before...
						seesPlayer = false; //No more of this perception
						lostPlayer = true; //We lost the player this frame
					}
				}else { //If nothing is in the way
					if (!seesPlayer) { //But we hadn't percieved it before
						seesPlayer = true; //begin our obsession with the player
						foundPlayer = true; //Fires an event, more of an initializer
					}
				}
			}else { //Not in vision cone
				if (seesPlayer) { //But we saw it before
					seesPlayer = false; //no longer see
					lostPlayer = true; //and lost
				}
			}
		}else { //if the player is not wihtin range (regardless of visibility/obstructions)
			if (seesPlayer) { //But we saw it before
				seesPlayer = false; //no longer see
				lostPlayer = true; //and lost
			}
		}
	}
	
	//Some more supporting functions
	bool PlayerWithinVisionCone() {
		// The unsigned angle, 0 to 180, between the flat forward and the flat direction to the
		// player, so left and right count alike. perceptionConeAngle is half the cone width.
		float angleToPlayer = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), new Vector2(player.position.x, player.position.z) - new Vector2(transform.position.x, transform.position.z) );

		if (angleToPlayer<=perceptionConeAngle) {
			return true;
		}

		return false;
	}
	
	bool RelativePositionIsClear(Vector3 relativePosition) {
		Debug.DrawRay(transform.position + controller.center, relativePosition);
		RaycastHit hit;
		if (Physics.CapsuleCast(transform.position + Vector3.up, transform.position + Vector3.up*1.5f, 0.25f, relativePosition, out hit, relativePosition.magnitude)) {
			return false;
		}
		return true;
	}

	public void Death(Vector3 forcePoint) { //When a gnome 'dies'

		// Guarded so that repeated hits do not add handlers or spawn blood again.
		if (!isDead) {
			gameObject.AddComponent<DeathHandler>();
			isDead = true; //set dead flag
			GetComponent<GnomeControlScript>().enabled = false; //Disable AI
			GetComponent<Animator>().enabled = false; //and animator
			controller.enabled = false; //and collider
			rigidbody.Sleep(); //and not use physics
			collider.enabled = false; //and not use colliders

			//Death actions
			Convenience.ToggleRagdoll(rootTransform.gameObject, true); //enable ragdoll
			Convenience.ToggleGravity (rootTransform.gameObject, true); //enable physics on the ragdoll

			foreach (Collider col in gameObject.GetComponentsInChildren<Collider>()) { //Worth having?
				if (col.enabled) {
					// Stops the dead gnome's parts from colliding with the player.
					Physics.IgnoreCollision(col, player.collider);
				}
			}

			renderer.material = deadMaterial; //For now, it's just a grey dude... yuck :(

			// The blast origin is 2 units toward the player and just below the feet, so the body
			// flies away from the player and slightly upward.
			Vector3 explosionPoint = transform.position + Vector3.Normalize(player.position - transform.position)*2; //explosion 'from' point
			explosionPoint.y = transform.position.y-0.1f;
			rootTransform.rigidbody.AddExplosionForce(7500, explosionPoint, 12.5f);

			//Spawn a blood spurt at the point of impact
			Transform bloodSpurt = Instantiate (blood, forcePoint, blood.rotation) as Transform;
			bloodSpurt.parent = rootTransform;
			bloodSpurt.transform.forward = Vector3.Normalize(player.position - transform.position);

			//Easy self-destruct phase for held items
			Destroy (rightHandItem.GetComponent<FixedJoint>());
			rightHandItem.gameObject.AddComponent<DeathHandler>();
			rightHandItem.transform.parent = null;
			Destroy (leftHandItem.GetComponent<FixedJoint>());
			leftHandItem.gameObject.AddComponent<DeathHandler>();
			leftHandItem.transform.parent = null;
		}

	}



	void Initialize () { //A one of setup function to determine if a character should have things like ragdoll joints disabled
		Rigidbody[] allRigidbodies = gameObject.GetComponentsInChildren<Rigidbody>(); //gets all the rigidbodies in the character
		foreach (Rigidbody rb in allRigidbodies) {
			// Only the child ragdoll bodies are put to sleep. The high sleep thresholds keep them
			// asleep until the ragdoll is enabled.
			if (rb!=rigidbody) { //If the rigid body is not the parent's (strange bugs)
				rb.Sleep(); //Put the ragdoll rigidbody to sleep
				rb.sleepVelocity = 20; //Don't let the rigidbody go so easily
				rb.sleepAngularVelocity = 20; //again, don't let it go
			}
		}

		targetRotation = transform.rotation; 
		targetPosition = transform.position;
		// This needs an object tagged "Player" when the scene starts.
		player = GameObject.FindGameObjectWithTag("Player").transform;
	}
}
