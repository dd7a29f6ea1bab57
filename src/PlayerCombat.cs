using UnityEngine;

public class PlayerCombat : MonoBehaviour {

	public float attackCooldown; //Define how long the player's attack should take

	float currentCD; //stores current animation period of attack
	float currentAttackTime; //Used to work out period of player attack usability (e.g PUZZLE POINT: halfway through the pickup window, etc)

	//Work this out to retain in case of object destructions
	Transform mechanicalArm;
	Transform mechBlade;
	public Transform slashVisual;

	bool isAttacking; //Work this out also
	bool isDamaging;

	// Initialize those attributes
	void Start () {
		Physics.IgnoreCollision (collider, Convenience.GetPlayer().collider);
		mechanicalArm = GameObject.FindGameObjectWithTag ("MechArm").transform;
		mechBlade = GameObject.FindGameObjectWithTag ("MechBlade").transform;
	}

	//Basic animation stuffs
	void Update () {

		if (!Convenience.PlayerIsDead() && !Convenience.GameIsPaused()) {

			// A new attack is only accepted once the cooldown is exactly zero.
			if (Input.GetButtonDown ("Attack") && currentCD <= 0 && !Convenience.GetIsGameEnding()) { //If attack is pressed, attack
				isAttacking = true;
				currentCD = attackCooldown;
				Convenience.GetPlayerAnimator().SetBool("attacking", true);
				Transform visual = Instantiate(slashVisual, mechBlade.position, mechBlade.rotation) as Transform;
				visual.parent = mechBlade;
			}

			// The trigger bool is cleared once the attack state has been entered, so the attack
			// plays once instead of looping.
			if (Convenience.GetPlayerAnimator().GetCurrentAnimatorStateInfo(0).IsTag("attack") && Convenience.GetPlayerAnimator().GetBool("attacking")) { //Remember that when at some point the player has attacked state and wants to attack state (say, most of the time...), we need to put it back inside quickly or else it will just automatically attack
				Convenience.GetPlayerAnimator().SetBool("attacking", false);
			}

			if (currentCD > 0) { //flag as long as need be
				currentAttackTime += Time.deltaTime;
				currentCD = Mathf.Max(currentCD - Time.deltaTime, 0);
				// Max clamps the cooldown to exactly 0, so this reset always runs.
				if (currentCD == 0) { //Reset when 'fin'
					isAttacking = false;
					currentAttackTime = 0;
				}
			}

			//Damage management stuff
			if (currentAttackTime > 0.05f && currentAttackTime < 0.35F) { //These are relative to the animation time of the attack. If wished damage can be removed (or re-added to a range) simply by changing these two lines
				isDamaging = true;
			}else{
				isDamaging = false;
			}
		}

		if (!Convenience.PlayerIsDead() && !Convenience.GameIsPaused()) {

			if (mechanicalArm == null) {
				mechanicalArm = GameObject.FindGameObjectWithTag("MechArm").transform;
			}

			// The blade collider follows the arm each frame. It is looked up again if the arm was
			// destroyed.
			transform.position = mechanicalArm.transform.position;
			if (mechBlade == null) {
				mechBlade = GameObject.FindGameObjectWithTag("MechBlade").transform;
			}
			transform.rotation = mechanicalArm.rotation;
		}
	}

	void OnCollisionEnter(Collision collision) {

		if (!Convenience.PlayerIsDead()) {

			if (isDamaging) { //If damaging is 'permitted, get points of contact

				// Every contacted gnome dies, and GnomeBehaviour is responsible for ignoring
				// repeat deaths.
				foreach (ContactPoint point in collision.contacts) {
					//Look for a gnome controller ("hurtbox")
					GnomeBehaviour gob = point.otherCollider.GetComponent<GnomeBehaviour>(); //make sure it's a gnome we're hurting
					if (gob != null) {
						gob.Death(point.point); //Murder them at the point of contact
					}
				}
			}

		}
	}

	public bool IsAttacking() {
		return isAttacking;
	}
}
