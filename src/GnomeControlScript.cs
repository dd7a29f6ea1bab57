/*
 * Drives a gnome's Animator in FixedUpdate from GnomeBehaviour's running and strafing values,
 * freezes it while paused, and adjusts the capsule collider from animation curves in the jump,
 * fall and roll states. Jumps start from locomotion when GnomeBehaviour reports one, and the
 * landing is matched to the ground below.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class GnomeControlScript : MonoBehaviour {
	public bool useCurves;
	
	[System.NonSerialized]
	public float animSpeed = 1.5f;		
	public float lookSmoother = 3.0f;
	
	private Animator anim;							
	private AnimatorStateInfo currentBaseState;	
	private AnimatorStateInfo layer2CurrentState;
	private CapsuleCollider col;	
	
	/// <summary>
	/// Full-path state hashes, compared with nameHash to tell which base-layer state is playing.
	/// </summary>
	static int idleState = Animator.StringToHash("Base Layer.Idle");
	static int locoState = Animator.StringToHash("Base Layer.Locomotion");
	static int jumpState = Animator.StringToHash("Base Layer.Jump");
	static int jumpDownState = Animator.StringToHash("Base Layer.JumpDown");
	static int fallState = Animator.StringToHash("Base Layer.Fall");
	static int rollState = Animator.StringToHash("Base Layer.Roll");
	
	void Start () {
		anim = GetComponent<Animator>();
		col = GetComponent<CapsuleCollider>();
		
		// A second layer, when present, is given full weight.
		if(anim.layerCount == 2)
			anim.SetLayerWeight(1, 1);
	}
	
	void FixedUpdate () 
	{
		if(Convenience.GameIsPaused())
		{
			// Speed 0 freezes the animation in place while the state info stays current.
			anim.speed = 0;
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		}
		
		else
		{
			// "Speed" takes running and "Direction" takes strafing.
			float direction = GetComponent<GnomeBehaviour>().strafing;
			float speed = GetComponent<GnomeBehaviour>().running;
			
			anim.SetFloat("Speed", speed);			
			anim.SetFloat("Direction", direction);
			anim.speed = animSpeed;
			currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
			
			if(currentBaseState.nameHash == locoState)
			{
				if(GetComponent<GnomeBehaviour>().jumpedThisStep == true)
					anim.SetBool("Jump", true);
			}
			else if(currentBaseState.nameHash == jumpState)
			{
				// The Jump flag stays set until the transition into the jump has finished.
				if(!anim.IsInTransition(0))
				{					
					if(useCurves)
					{
						col.height = anim.GetFloat("ColliderHeight");
					}
					
					anim.SetBool("Jump", false);		
				}
	
				// The ray starts 1 unit above the feet, so a hit more than 1.75 away means ground
				// at least 0.75 below; then the root's height is pulled onto the landing point
				// between 35% and 50% of the clip.
				Ray landingRay = new Ray(transform.position + Vector3.up, -Vector3.up);
				RaycastHit landingHit = new RaycastHit();
	
				if(Physics.Raycast(landingRay, out landingHit))
				{
					if(landingHit.distance > 1.75f)			
						anim.MatchTarget(landingHit.point, Quaternion.identity, AvatarTarget.Root, 
									new MatchTargetWeightMask(new Vector3(0, 1, 0), 0), 0.35f, 0.5f);		
				}			
			}
			else if(currentBaseState.nameHash == jumpDownState)
			{
				col.center = new Vector3(0, anim.GetFloat("ColliderY"), 0);
			}
			else if(currentBaseState.nameHash == fallState)
			{
				col.height = anim.GetFloat("ColliderHeight");
			}
			else if(currentBaseState.nameHash == rollState)
			{
				if(!anim.IsInTransition(0))
				{					
					if(useCurves)
					{
						col.height = anim.GetFloat("ColliderHeight");
					}
					
					col.center = new Vector3(0, anim.GetFloat("ColliderY"), 0);
				}
			}
			else if(currentBaseState.nameHash == idleState)
			{
				
			}
		}
	}
}
