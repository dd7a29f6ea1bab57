/*
 * Times a gnome's weapon attack and damages the player once, by attackDamage, when the weapon
 * trigger touches them during the attack's damaging phase.
 */
using UnityEngine;

public class GnomeAttackHandler : MonoBehaviour {

	public int attackDamage = 10;
	public float attackDuration = 1.0f;
	
	private PlayerStats player;
	private bool isAttacking, isDamaging;
	private float currentAttackTime;
	
	void Start () {
		// Keeps the weapon from colliding with its own gnome and with the player's combat
		// collider.
		Physics.IgnoreCollision(collider, Convenience.GetUltimateParent(transform).collider);
		Physics.IgnoreCollision(collider, Convenience.GetPlayer().GetComponentInChildren<PlayerCombat>().collider);
		player = Convenience.GetPlayer().GetComponent<PlayerStats>();
	}
	
	void Update () {
		// Once detached from its parent, the weapon removes its collider and this script.
		if(transform.parent == null)
		{
			Destroy(collider);
			Destroy(this);
		}
		
		else if(isAttacking)
		{
			// Counts down to 0; damage opens once half a second has passed, e.g. a 1-second attack
			// can hit only in its last 0.5 seconds.
			currentAttackTime = Mathf.Max(currentAttackTime - Time.deltaTime, 0);
			
			if(currentAttackTime == 0) 
			{
				isAttacking = false;
				isDamaging = false;
			}
			
			else if(currentAttackTime <= attackDuration - 0.5f) isDamaging = true;
		}
		
		else if(currentAttackTime > 0)
		{
			currentAttackTime = 0;
		}
	}
	
	void OnTriggerStay(Collider col)
	{
		if(!Convenience.PlayerIsDead())
		{
		
			if(isDamaging)
			{
				if(col.tag == player.tag)
				{
					// Clearing both flags ends the attack, so one swing hits at most once.
					player.Damage(attackDamage);
					isAttacking = false;
					isDamaging = false;
				}
			}
		}
	}
	
	public void Attack()
	{
		isAttacking = true;
		currentAttackTime = attackDuration;
	}
}
