using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

//There's three (or four) main states that a Gnome can be in:
//Idle - just standing there doing nothing
//Following Waypoints - walking around the cavern
//Fighting - running after the player and dealing damage
//(Running to player - runs to the player, then starts attacking)

//When a Gnome enters the cavern, it's first in the Idle state.
//It will start searching for a waypoint after a set time
//Once it's following waypoints, it will continuously follow the goal-direction waypoint and eventually arrive at the camp
//where it will stop and return to the Idle state

//If the Gnome has spotted the player, it will enter the RunningToPlayer state.
//In this state it will path to the player (the position of the player when the initial contact was made. 
//When the Gnome is near enough to the player it will transition to the Fighting state
//In the Fighting State the Gnome will attempt different kinds of attacks according to its fight style (the different cases)

//If a gnome gets stuck (as in not moving towards it's goal waypoint for a number of times) it will block its next waypoint
//and search for a new one.


public class GnomeAI : MonoBehaviour {
	
	//steering
	public float walkSpeedMin   = 0.3f;
	public float walkSpeedMax   = 0.5f;
	public float runSpeedMin    = 0.8f;
	public float runSpeedMax    = 1f;
	public float turnSpeed      = 2;
	public float waypointTolerance;
	public float idleWaitTime   = 3;
	public GnomeFightStyle fightStyle;

	//combat
	public float fightDistanceMin   = 0.3f;
	public float fightDistanceMax   = 2f;
	public float attackInterval     = 0.7f;

	//pathing
	private float amIStuckCheckInterval = 0.4f; //how quick gnomes check if on waypoint route
	private float minMovementPerCheck   = 0.2f; //the gnome must move at least this far per check
	private int stuckCount = 0;                 //counter for failed checks
	private int maxStuckCount = 3;              //in a row
	private int stuckEventCount = 0;            //counter of stuck events of this gnome

	//private stuff
	private GnomeBehaviour gnomeBehaviour;
	private Pathfinding pathfinding;

	private Transform player;

	private float walkSpeed;
	private float runSpeed;
	private bool  running;

	private float attackCD; 					//cooldown till next attack is allowed
	
	private List<Vector3> waypoints;

	private Quaternion targetRotation;

	private Vector3 lastWaypoint = new Vector3(); //Tracks last waypoint for connecting up with

	private GnomeAIState state = GnomeAIState.Idle;

	private GnomeAttackHandler attackHandler;

	private List<Waypoint> blockedWaypoints;


	//init

	void Awake() {
		gnomeBehaviour = GetComponent<GnomeBehaviour>();
		pathfinding = GameObject.Find ("Pathfinding").GetComponent<Pathfinding>();

		player = GameObject.Find ("Player").transform;

		attackHandler = GetComponentInChildren<GnomeAttackHandler>();

		// Each gnome gets its own walk and run speed so groups don't move in lockstep.
		walkSpeed = Random.Range(walkSpeedMin, walkSpeedMax);
		runSpeed = Random.Range(runSpeedMin, runSpeedMax);

		targetRotation = transform.rotation;

		lastWaypoint = transform.position;

		waypoints = new List<Vector3>();
		blockedWaypoints = new List<Waypoint>();

		// The first waypoint search waits a second after spawn.
		StartCoroutine(StartThisGnomeIn(1f));

		StartCoroutine(CheckForGettingStuck(amIStuckCheckInterval));
	}

	IEnumerator StartThisGnomeIn(float delay) {
		yield return new WaitForSeconds(delay);

		StartSearchingWaypoint();
	}


	//state handling

	private void StartSearchingWaypoint() {
		state = GnomeAIState.SearchingWaypoint;
		waypoints.Clear();

		//find the closest waypoint
		//if we can't find a near waypoint then we extend the range until we find one
		float rangeTolerance = 0.1f;
		Waypoint waypoint = null;
		while (waypoint == null) {
			// Waypoints blocked by TryNewWaypoint are left out too, unless no other of this height is left.
			List<Waypoint> wrongHeight = pathfinding.GetWaypointsOfWrongHeight(transform.position.y, rangeTolerance);
			waypoint = pathfinding.FindClosestWaypoint(transform.position, wrongHeight.Union(blockedWaypoints).ToList())
				?? pathfinding.FindClosestWaypoint(transform.position, wrongHeight);
			rangeTolerance += 0.2f;
		}

		waypoints.Add(waypoint.ToVector());

		Walk();

	}

	private void StartWalkingToCampPoint() {
		state = GnomeAIState.FollowingWaypoints;
		
		// With every waypoint blocked, the nearest one is taken all the same.
		Waypoint closestWaypoint = pathfinding.FindClosestWaypoint(transform.position, blockedWaypoints)
			?? pathfinding.FindClosestWaypoint(transform.position);
		
		SetPath(pathfinding.PathToWaypointOfType(closestWaypoint, WaypointType.WaitHere).ToVectors());
		
		Walk();
	}

	private void StartFighting() {
		state = GnomeAIState.Fighting;

		Run();
	}

	private void StartPathingToPlayer() {
		state = GnomeAIState.RunningToPlayer;

		Vector3 start;
		// Paths from the next waypoint if there is one, else from the last one reached, so the
		// route starts on the network.
		if (waypoints.Count > 0) {
			start = waypoints[0];
		}
		else {
			start = lastWaypoint;
		}

		//Calculating path to player, but if next waypoint goes to player we just fight
		Waypoint startWaypoint = pathfinding.FindClosestWaypoint(start);
		Waypoint endWaypoint = pathfinding.FindClosestWaypoint(player.position);

		// When the player's waypoint is the same or adjacent, the gnome fights directly instead of
		// pathing.
		if (startWaypoint == endWaypoint || startWaypoint.connectedWaypoints.Contains(endWaypoint)) {
			StartFighting();
		}
		else {
			SetPath(pathfinding.PathFromTo(startWaypoint, endWaypoint).ToVectors());
		}
		
		Run();
	}

	private void StartIdling() {
		state = GnomeAIState.Idle;

		// The timer is only acted on if the gnome is still idle when it fires.
		StartCoroutine(WalkAgainIn(idleWaitTime));

		Stop();

		Waypoint closestWaypoint = pathfinding.FindClosestWaypoint(transform.position);
		targetRotation = closestWaypoint.transform.rotation;
	}

	
	//Update

	void Update() {
		if (!Convenience.GameIsPaused() && !gnomeBehaviour.isDead) {

			if (state == GnomeAIState.Fighting) {

				if (Convenience.PlayerIsDead()) {
					StartWalkingToCampPoint();
				}
				else {
					UpdateFighting();
				}
			}
			else if (waypoints.Count > 0) {
				FollowWaypoints();
			}
			else {
				//if empty waypoints and no waypoint idling and not fighting -> just finished waypoint route -> finding new waypoint
				//on fresh gnomes
				if (state == GnomeAIState.SearchingWaypoint) {
					// A gnome that has reached the waypoint it searched for clears blocks and heads for the camp.
					OnEnterWaypointNetwork();
				}

				//on gnomes that just finished their waypoint route
				if (state == GnomeAIState.FollowingWaypoints) {
					StartIdling();
				}

				if (state == GnomeAIState.RunningToPlayer) {
					StartPathingToPlayer();
				}
			}

			//adjusting rotation
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
			// The same lerp runs a second time while running, which roughly doubles the turn rate.
			if (running) {
				//faster turning for running gnomes
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
			}

			//raycast ahead to detect blocking gnomes
			float forwardRange = 1f;
			Vector3 rayDirection = transform.forward * forwardRange;
			Vector3 rayOrigin = transform.position + transform.up;
			
			Ray ray = new Ray(rayOrigin, rayDirection);
			RaycastHit hit;
			// The fourth argument is a layer mask, but NameToLayer returns a layer index, so it is
			// read here as a bit mask of layers.
			if (Physics.Raycast(ray, out hit, forwardRange, LayerMask.NameToLayer("IgnoreRaycast"))) {
				OnGnomeBlocked(hit.collider.gameObject);
			}
			
			//attack handling
			if (attackCD >= 0) {
				attackCD -= Time.deltaTime;
			}
		}
	}

	//state update handling

	private void UpdateFighting() {
		float distance = (transform.position - player.position).magnitude;

		switch (fightStyle) {
		case GnomeFightStyle.Smart:
			if (distance < fightDistanceMin) {
				if (running) {
					TryToAttack();
				}
				
				RunBackwards();
			} 
			else if (distance > fightDistanceMax) {
				Run();
			}
			break;
		case GnomeFightStyle.Aggressive:
			if (distance > fightDistanceMax) {
				Run ();
			}
			else if (distance < fightDistanceMin) {
				Stop();
				TryToAttack();
			}
			break;
		case GnomeFightStyle.Shooter:
			if (distance > fightDistanceMax) {
				Run ();
			}
			else if (distance < fightDistanceMax - 1f) {
				RunBackwards();
			}
			else {
				Stop();
			}
			TryToAttack();

			break;
		}

		// Flattens the target to the gnome's height so it only turns around the vertical axis.
		targetRotation = Quaternion.LookRotation(VectorToMyHeight(player.position) - transform.position);

		//check if still a sight to player (may got lost after pathing to him)
		//if not: start new pathing
		Vector3 direction = player.position - transform.position;
		// Anything but the player hit between gnome and player counts as lost sight and starts a new path.
		RaycastHit hit;
		if (Physics.Raycast(transform.position + transform.up, direction, out hit, direction.magnitude) && hit.collider.transform.root != player) {
			StartPathingToPlayer();
		}


	}

	private void OnEnterWaypointNetwork() {
		blockedWaypoints.Clear();

		StartWalkingToCampPoint();
	}

	private void SetPath (List<Vector3> newPath) {
		waypoints = newPath;
	}

	private void FollowWaypoints() {
		Vector3 nextWaypoint = VectorToMyHeight(waypoints[0]);	
		targetRotation = Quaternion.LookRotation(nextWaypoint - transform.position);

		float distance = (transform.position - VectorToMyHeight(nextWaypoint)).magnitude;
		// Waypoints are checked in 2D, ignoring height, within waypointTolerance.
		if (distance <= waypointTolerance) {
			lastWaypoint = waypoints[0];
			waypoints.Remove(waypoints[0]);
		}
	}
	
	public void OnPlayerFound() {
		if (!pathfinding.debugDontSeePlayer && !Convenience.PlayerIsDead() ) {
			StartPathingToPlayer();
		}
	}
	
	public void OnPlayerLost() {

		// A gnome already running to the player keeps its path when sight is lost.
		if (!pathfinding.debugDontSeePlayer && !Convenience.PlayerIsDead()
		    && state != GnomeAIState.RunningToPlayer) {
			if (state == GnomeAIState.Fighting) {
				StartPathingToPlayer();
			}
			else {
				StartSearchingWaypoint();
			}
		}
	}

	private void Jump() {
		gnomeBehaviour.verticalSpeed = 6;
	}
	
	private void Walk() {
		gnomeBehaviour.running = walkSpeed;
		running = false;
	}
	
	private void Run() {
		gnomeBehaviour.running = runSpeed;
		running = true;
	}

	private void RunBackwards() {
		gnomeBehaviour.running = -runSpeed;
		running = false;
	}

	private void Stop() {
		gnomeBehaviour.running = 0;
		running = false;
	}
	
	private void Attack() {
		if (Convenience.PlayerIsDead()) {
			BugSlayer.Slay("The player is dead, following waypoints!");
			StartWalkingToCampPoint();
		}
		GetComponentInChildren<Animator>().SetBool("attacking", true);
		attackHandler.Attack();
	}
	

	private void TryToAttack() {
		if (Convenience.PlayerIsDead()) {
			StartWalkingToCampPoint();
		}

		if (attackCD <= 0) {
			Attack();
			attackCD = attackInterval;
		}
	}
	
	//Error handling

	private void OnGnomeStuck() {
		// Shooters that are fighting are allowed to stand still, so they never count as stuck.
		if (state != GnomeAIState.Fighting || fightStyle != GnomeFightStyle.Shooter) {
			stuckEventCount++;
			// After more than 6 stuck events, any state gives up on its waypoint and searches for
			// a new one.
			if (stuckEventCount > 6){
				//too many stuck events, search a new waypoint
				TryNewWaypoint();
				stuckEventCount = 0;
			}
			else if (state == GnomeAIState.Idle ||
			    state == GnomeAIState.FollowingWaypoints ||
			    state == GnomeAIState.RunningToPlayer) {
				TryNewWaypoint();
			}
		}
	}

	private void TryNewWaypoint() {
		//mark the next, unreachable waypoint as blocked
		//and search a new waypoint
		if (waypoints.Count > 0) {
			// The closest waypoint to the next target is blocked so the next search avoids it.
			blockedWaypoints.Add(pathfinding.FindClosestWaypoint(waypoints[0]));
		}
		StartSearchingWaypoint();
	}

	private void OnGnomeBlocked(GameObject blocker) {
		if (state == GnomeAIState.FollowingWaypoints || state == GnomeAIState.RunningToPlayer) {
			GameObject otherGnomeObject = blocker.transform.root.gameObject;
			GnomeAI otherGnome = otherGnomeObject.GetComponent<GnomeAI>();
			
			//skip gnomes following waypoints so that they don't jump after each other all the time
			if (otherGnome != null && otherGnome.GetState() != GnomeAIState.FollowingWaypoints && otherGnome != this) {
				Jump ();
			}
		}
	}
	

	public GnomeAIState GetState() {
		return state;
	}

	private Vector3 VectorToMyHeight(Vector3 v) {
		return new Vector3(v.x, transform.position.y, v.z);
	}

	//co-routines

	IEnumerator CheckForGettingStuck(float waitInterval) {
		Vector3 lastPosition = transform.position;
		yield return new WaitForSeconds(waitInterval);

		float movedDistance = (lastPosition - transform.position).magnitude;

		// Idle gnomes standing still don't count; three slow checks in a row, 1.2 seconds by
		// default, raise a stuck event.
		if (movedDistance < minMovementPerCheck && state != GnomeAIState.Idle) {
			stuckCount++;

			if (stuckCount == maxStuckCount) {
				OnGnomeStuck();
				stuckCount = 0;
			}
		}
		else {
			stuckCount = 0;
		}

		StartCoroutine(CheckForGettingStuck(waitInterval));
	}
	
	IEnumerator WalkAgainIn(float delay) {
		yield return new WaitForSeconds(delay);
		
		if (state == GnomeAIState.Idle) {
			StartWalkingToCampPoint();
		}
	}
}
