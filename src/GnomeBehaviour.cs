/*
 * Runs a gnome's senses, gravity and death. Each unpaused frame, LookForPlayer checks range, view
 * cone and line of sight, telling GnomeAI only when sight is gained or lost, while gravity moves
 * the CharacterController. Death swaps the animated body for a ragdoll, pushes it away from the
 * player, spawns blood and drops both hand items. Afterwards Update only toggles the ragdoll
 * kinematic with pause.
 */
using UnityEngine;

public class GnomeBehaviour : MonoBehaviour {
	
	public float verticalSpeed;
	public float maxTurnAngle = 90.0f;
	
	public float perceptionRange = 5;
	public float perceptionConeAngle = 60;
	private Vector3 eyePosition = new Vector3(0, 1.0875f, 0);
	
	public bool jumpedThisStep;
	private bool seesPlayer, foundPlayer, lostPlayer;
	public bool isDead;
	
	private CharacterController controller;
	private Transform player;
	public float strafing, running;
	
	public Material deadMaterial;
	public Transform leftHandItem, rightHandItem, rootTransform, blood;
	
	private GnomeAI gnomeAI;
	
	void Start ()
	{
		Initialize();
	}
	
	void Update () {
		if(!isDead && !Convenience.GameIsPaused())
		{
			LookForPlayer();
						
			verticalSpeed -= Convenience.gravity * Time.deltaTime;
			controller.Move(transform.up * verticalSpeed * Time.deltaTime);
			// Standing on the ground, so a fall starts from rest
			if(controller.isGrounded)
				verticalSpeed = Mathf.Max(verticalSpeed, 0);
			
			// Clears the attack request once the animator has entered a state tagged attack.
			if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsTag("attack"))
				GetComponent<Animator>().SetBool("attacking", false);
		}
		
		if(isDead)
		{
			if(Convenience.GameIsPaused())
			{
				Convenience.ToggleRigidKinematics(gameObject, true);
			}
			
			else
			{
				Convenience.ToggleRigidKinematics(gameObject, false);
			}
		}
	}
	
	void LookForPlayer()
	{
		// Both flags are per-frame events; seesPlayer holds the lasting state.
		foundPlayer = false;
		lostPlayer = false;
		//check distance
		float distance = Vector3.Distance(transform.position + eyePosition, player.position + eyePosition);
		
		// A dead player counts as lost, once, if the gnome was seeing them.
		if(Convenience.PlayerIsDead())
		{
			if(seesPlayer)
			{
				seesPlayer = false;
				lostPlayer = true;
			}
		}
		
		else
		{
			if(distance <= perceptionRange)
			{
				if(PlayerWithinVisionCone())
				{
					// The ray runs eye to eye and is cast only as far as the player, so objects
					// behind them do not block sight.
					Ray ray = new Ray(transform.position + eyePosition, Vector3.Normalize(player.position + eyePosition - (transform.position + eyePosition)) * distance);
					RaycastHit hit;
					// Any hit along the line but the player's own colliders counts as blocked sight.
					if(Physics.Raycast(ray, out hit, distance) && hit.collider.transform.root != player)
					{
						if(seesPlayer)
						{
							seesPlayer = false;
							lostPlayer = true;
						}
					}
					
					else
					{
						if(!seesPlayer)
						{
							seesPlayer = true;
							foundPlayer = true;
						}
					}
				}
				
				else if(seesPlayer)
				{
					seesPlayer = false;
					lostPlayer = true;
				}
			}
			
			else if(seesPlayer)
			{
				seesPlayer = false;
				lostPlayer = true;
			}
		}
		
		// At most one event fires per frame, and none while sight stays unchanged.
		if(foundPlayer)
		{
			gnomeAI.OnPlayerFound();
		}
		
		else if(lostPlayer)
		{
			gnomeAI.OnPlayerLost();
		}
	}
	
	bool PlayerWithinVisionCone()
	{
		// The angle between the flat forward and the flat direction to the player, on the XZ plane
		// ignoring height. The allowed angle is perceptionConeAngle degrees.
		float angleToPlayer = Vector2.Angle(new Vector2(transform.forward.x, transform.forward.z), new Vector2(player.position.x, player.position.z) - new Vector2(transform.position.x, transform.position.z));
		
		// Vector2.Angle is unsigned, so 60 allows 60 degrees either side, a 120-degree cone.
		if(angleToPlayer <= perceptionConeAngle)
		{
			return true;
		}

		return false;
	}
	
	public void Death(Vector3 forcePoint)
	{
		// Repeated calls do nothing once dead.
		if(!isDead)
		{
			gameObject.AddComponent<DeathHandler>();
			isDead = true;
			GetComponent<GnomeControlScript>().enabled = false;
			GetComponent<Animator>().enabled = false;
			controller.enabled = false;
			// The root body's physics, the animator and the controller are shut off so only the
			// ragdoll under rootTransform moves.
			rigidbody.Sleep();
			collider.enabled = false;
			
			Convenience.ToggleRagdoll(rootTransform.gameObject, true);
			Convenience.ToggleGravity(rootTransform.gameObject, true);
			
			// Colliders still enabled after the ragdoll switch are set to ignore the player's
			// collider.
			Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
			foreach(Collider col in colliders)
			{
				if(col.enabled)
					Physics.IgnoreCollision(col, player.collider);
			}
			
			renderer.material = deadMaterial;
			
			// The blast centre sits 2 units toward the player and just below the gnome, so the
			// force throws the body away from the player and slightly up.
			Vector3 forcePos = transform.position + Vector3.Normalize(player.position - transform.position) * 2;
			forcePos.y = transform.position.y - 0.1f;
			rootTransform.rigidbody.AddExplosionForce(7500, forcePos, 12.5f);
			
			// Blood spawns at forcePoint, follows the ragdoll root and points toward the player.
			Transform bloodInstance = Instantiate(blood, forcePoint, blood.rotation) as Transform;
			bloodInstance.parent = rootTransform;
			bloodInstance.transform.forward = Vector3.Normalize(player.position - transform.position);
			
			// Each hand item loses its joint and parent so it falls free as its own object.
			Destroy(rightHandItem.GetComponent<FixedJoint>());
			rightHandItem.gameObject.AddComponent<DeathHandler>();
			rightHandItem.transform.parent = null;
			
			Destroy(leftHandItem.GetComponent<FixedJoint>());
			leftHandItem.gameObject.AddComponent<DeathHandler>();
			leftHandItem.transform.parent = null;
		}
	}
	
	//	U T I L I T Y
	void Initialize()
	{
		// Every body but the root one is put to sleep with sleep thresholds of 20, so ragdoll
		// parts settle back to sleep readily until Death.
		Rigidbody[] rigidbodies = gameObject.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody body in rigidbodies)
		{
			if(body != rigidbody)
			{
				body.Sleep();
				body.sleepVelocity = 20;
				body.sleepAngularVelocity = 20;
			}
		}
		
		controller = GetComponent<CharacterController>();
		player = GameObject.FindGameObjectWithTag("Player").transform;

		gnomeAI = GetComponent<GnomeAI>();
	}
}
