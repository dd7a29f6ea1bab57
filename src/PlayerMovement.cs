/*
 * Reads mouse and keyboard each frame to turn, move and jump the player through a
 * CharacterController, and sets the animator's locomotion, grounded and landing values. While the
 * game is ending, Update just runs the player forward along the finish line's heading. Otherwise
 * it tracks time in the air, turns by mouse, lets HandleMovement smooth the horizontal velocity,
 * boosts a jump while the button is held, then applies gravity and moves. moveDirection carries
 * the vertical speed from one frame to the next. The static helpers find the Player-tagged object
 * and read its state.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {
	public float runSpeed;
	public float backwardSpeed;
	public float strafeSpeed;
	private float landingTimer;

	/// <summary>
	/// These are the integer values written to the animator's "locomotion" parameter.
	/// </summary>
	private const int _LOCOMOTION_IDLE = 0;
	private const int _LOCOMOTION_RUNNING = 1;
	private const int _LOCOMOTION_WALKING = 2;
	private const int _LOCOMOTION_STRAFING = 3;

	private float currentMouseSpeed;
	private float currentJumpPower;

	private float airTime;
	/// <summary>
	/// Updated on every frame the controller reports ground contact. PlayerIsFalling and the
	/// respawn in PlayerStats both read it.
	/// </summary>
	public Vector3 lastGroundedPos;

	private Vector3 currentMovement;
	private Quaternion targetRotation;

	private PlayerCombat combatHandler;
	
	private bool isJumping;
	private bool isGrounded;
	private bool isJumpBoosting;

	private float turnSpeed = 2.5f;
	public float maxTurnAngle = 90f;
	
	public float landingAnimationDuration = 0.4f;

	//Mouse controller
	private float minimumMouseMovement = 5;
	private float maximumMouseMovement = 300;

	//Jumping
	private float jumpManeuverabilityVariable = 1f;
	public float minimumJumpPower = 1f;
	public float maximumJumpPower = 6f;
	public float jumpSensitivityMultiplier = 2f;
	
	public CharacterController controller;

	private Animator anim;
	private Vector3 moveDirection = Vector3.zero;
	private Vector3 movementVelocity = Vector3.zero;

	private void Start() {
		targetRotation = transform.rotation;
		anim = Convenience.GetPlayerAnimator();
		combatHandler = GetComponentInChildren<PlayerCombat>();
	}
	
	private void Update() {
		if (!Convenience.PlayerIsDead()) {
			if (anim == null) {
				anim = Convenience.GetPlayerAnimator();
			}
			
			if (!Convenience.GameIsPaused()) {
				if (Convenience.GetIsGameEnding()) {
					targetRotation = GameObject.FindGameObjectWithTag("FinishLine").transform.rotation;
					transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetRotation.eulerAngles.y, transform.eulerAngles.z));
					moveDirection = new Vector3(0, 0, runSpeed);
					anim.SetInteger("locomotion", _LOCOMOTION_RUNNING);
					
					isGrounded = controller.isGrounded;
					
					RaycastHit hit;
					// A short downward ray also counts as ground when the controller alone does
					// not report it. Ray normalises its direction, so only the 0.1 maximum
					// distance sets the reach.
					if (!isGrounded && Physics.Raycast(new Ray(transform.position + transform.up * 0.1f, (-transform.up) * 0.3f), out hit, 0.1f)) {
						isGrounded = true;
					}
					
	
					anim.SetBool("grounded", isGrounded);
					
					moveDirection = transform.TransformDirection(moveDirection);
					// moveDirection is rebuilt on every frame of this branch, so this pulls down
					// by only one frame's gravity and never builds up speed.
					moveDirection.y -= Convenience.gravity * Time.deltaTime;
					controller.Move(moveDirection * Time.deltaTime);
	
				}
				else {
					isGrounded = controller.isGrounded;
					
					RaycastHit hit;
					if (!isGrounded && Physics.Raycast(new Ray(transform.position + transform.up * 0.1f, (-transform.up) * 0.3f), out hit, 0.1f)) {
						isGrounded = true;
					}
					
					if (!isGrounded) {
						airTime += Time.deltaTime;
					}
					else {
						// Only falls longer than half a second start the landing timer. Shorter
						// hops reset airTime without it.
						if (airTime > 0.5f) {
							landingTimer = landingAnimationDuration;
						}
						airTime = 0;
					}
					
					if (landingTimer > 0) {
						landingTimer = Mathf.Max(landingTimer - Time.deltaTime, 0);
					}
				
				
					// The axis value is divided by 500, clamped to between 5 and 305, then reduced
					// by 5. A value of 3000 gives 6, so 1. Any value whose size is under 2500
					// gives 0, and the turn is capped at 300.
					currentMouseSpeed = Mathf.Sign(Input.GetAxis("Mouse X")) * 
						(Mathf.Clamp(Mathf.Abs(Input.GetAxis("Mouse X") / 500f), minimumMouseMovement, maximumMouseMovement + minimumMouseMovement) - minimumMouseMovement);
					// The 1920 / Screen.width factor doubles the turn on a 960-pixel-wide screen.
					currentMouseSpeed *= Convenience.GetMouseSensitivityMultiplier() * (1920f / Screen.width);
					targetRotation = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y + currentMouseSpeed * turnSpeed * Time.deltaTime, transform.eulerAngles.z);
					// Only the yaw is taken from targetRotation, and the current pitch and roll
					// are kept.
					transform.rotation = Quaternion.Euler(new Vector3(transform.eulerAngles.x, targetRotation.eulerAngles.y, transform.eulerAngles.z));
					
					
					// This uses the controller's own flag, not the ray-widened isGrounded, so
					// ground movement and lastGroundedPos only update on real contact.
					if (controller.isGrounded) {
						Convenience.ToggleGravity(gameObject, false);
						
						isJumping = false;
						lastGroundedPos = transform.position;
						HandleMovement();
					}
					//*** JUMP boosting
					else if (isJumpBoosting && isJumping && currentJumpPower < maximumJumpPower) {
						if (currentJumpPower + Time.deltaTime * jumpSensitivityMultiplier <= maximumJumpPower) {
							currentJumpPower += Time.deltaTime * jumpSensitivityMultiplier;
							moveDirection.y += Time.deltaTime * jumpSensitivityMultiplier;
						}
						else {
							moveDirection.y += maximumJumpPower - currentJumpPower;
							currentJumpPower = maximumJumpPower;
						}
					}
					
					if ((!isGrounded && moveDirection.y <= 0) || isJumping) {					
						HandleMovement(true);
					}
					
					if (!isGrounded && moveDirection.y <= 0) {
						Convenience.ToggleGravity(gameObject, false);
					}
					
					// The jump starts from the ray-widened isGrounded, so a small gap below the
					// feet still allows it.
					if (Input.GetButtonDown("Jump") && isGrounded) {
						currentJumpPower = minimumJumpPower;
						moveDirection.y = minimumJumpPower;
						isJumping = true;
						isJumpBoosting = true;
						jumpManeuverabilityVariable = 1f;
					}
					
					if (Input.GetButtonUp("Jump")) {
						isJumpBoosting = false;
					}
					
					// moveDirection.y persists between frames, so while airborne this subtraction
					// builds up falling speed.
					moveDirection.y -= Convenience.gravity * Time.deltaTime;
					
					controller.Move(moveDirection * Time.deltaTime);
					
	
					
					// Hitting a ceiling cancels only upward speed, and a fall already under way is
					// kept.
					if ((controller.collisionFlags & CollisionFlags.Above) != 0) { //Bump head
						if (moveDirection.y > 0) {
							moveDirection.y = 0;
						}
					}
				}
			}
			
		}
		else {
			// Clearing the flags means PlayerIsJumping reports false and no boost carries over
			// past death.
			isJumping = false;
			isJumpBoosting = false;
		}

	}
	
	private void HandleMovement(bool jumping = false) {
		
		// Forward input is clamped with backwardSpeed as its lower bound and runSpeed as its upper
		// bound.
		currentMovement = new Vector3(Input.GetAxis("Horizontal") * strafeSpeed, 0, Mathf.Clamp(Input.GetAxis("Vertical") * runSpeed, backwardSpeed, runSpeed));
	
		HandleAnimations();
	
		currentMovement = transform.TransformDirection(currentMovement);
		// Strafe and forward speeds combine, so 3 and 4 give 5, which is scaled back to runSpeed
		// 4.
		if (currentMovement.magnitude > runSpeed) {
			currentMovement = currentMovement.normalized * runSpeed;
		}
		
		if (!jumping) {
			moveDirection = Vector3.SmoothDamp(new Vector3(moveDirection.x, 0, moveDirection.z), new Vector3(currentMovement.x, 0, currentMovement.z), 
												ref movementVelocity, 0.1f);
		}
		else { //During jump, the vertical velocity is kept while the horizontal one follows input
			
			if (Input.GetButton("Horizontal") || Input.GetButton("Vertical")) {
				// The value is set to 1 at each jump. On the first airborne frame with a direction
				// held, it drops and is clamped to 0.2, and later frames leave it there. Steering
				// therefore smooths over 0.2 s, and 0.25 s with no direction held.
				if (jumpManeuverabilityVariable > 0.2f) { //Make difference between moving and still in the air
					jumpManeuverabilityVariable -= Time.deltaTime;
					
					if (jumpManeuverabilityVariable > 0.2f) { //difference from mid-air if holding a direction button
						jumpManeuverabilityVariable = 0.2f;
					}
				}
				
				moveDirection = Vector3.SmoothDamp(new Vector3(moveDirection.x, moveDirection.y, moveDirection.z), new Vector3(currentMovement.x, moveDirection.y, currentMovement.z),
													ref movementVelocity, jumpManeuverabilityVariable);
			}
			else {
				moveDirection = Vector3.SmoothDamp(new Vector3(moveDirection.x, moveDirection.y, moveDirection.z), new Vector3(currentMovement.x, moveDirection.y, currentMovement.z), 
													ref movementVelocity, 0.25f);
			}
		}
	}
	
	/// <summary>
	/// Nothing is changed while the combat handler reports an attack. The landing pose overrides
	/// locomotion.
	/// </summary>
	private void HandleAnimations() {
		if (!combatHandler.IsAttacking()) {
			if (landingTimer > 0) {
				anim.SetBool("landing", true);
			}
			else {
				anim.SetBool("landing", false);
				if (Input.GetAxis("Vertical") > 0) {
					anim.SetInteger("locomotion", _LOCOMOTION_RUNNING);
				}
				else if (Input.GetAxis("Vertical") < 0) {
					anim.SetInteger("locomotion", _LOCOMOTION_WALKING);
				}
				else if (Input.GetAxis("Horizontal") != 0 || currentMouseSpeed != 0) {
					anim.SetInteger("locomotion", _LOCOMOTION_STRAFING);
				}
				else {
					anim.SetInteger("locomotion", _LOCOMOTION_IDLE);
				}
			}
			
			// Grounded turns false only after 0.1 s in the air, so brief contact losses don't
			// flicker the animation.
			if (airTime >= 0.1f) {
				anim.SetBool("grounded", false);
			}
			else {
				anim.SetBool("grounded", true);
			}
		}
	}
	
	#region Static methods
	/// <summary>
	/// Each call searches the scene for the Player tag.
	/// </summary>
	public static bool PlayerIsJumping() {
		return GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerMovement>().isJumping;
	}
	
	public static bool PlayerIsFalling() {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		
		// Returns true only when the player is measurably below the last grounded height. Equal or
		// higher gives false.
		if (!Mathf.Approximately(player.transform.position.y, player.GetComponent<PlayerMovement>().lastGroundedPos.y)) {
			if (player.transform.position.y < player.GetComponent<PlayerMovement>().lastGroundedPos.y) {
				return true;
			}
		}
		
		return false;
	}
	#endregion
}
