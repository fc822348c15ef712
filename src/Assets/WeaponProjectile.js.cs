/*
 * Turns a projectile into a damage effect when it hits something damageable on another team,
 * through either a physics collision or a trigger.
 */
using UnityEngine;

[System.Serializable]
public class WeaponProjectile : MonoBehaviour {

	public int team = 1;
	public AttackZone damageEffect;

	public virtual void  Update (){
	}

	public virtual void  OnCollisionEnter ( Collision aCollision  ){
		var damageable = aCollision.collider.GetComponent<Damageable>();
		// Hits on the same team or on non-damageable things leave the projectile alive; otherwise
		// the spawned effect takes this projectile's team before the projectile is destroyed.
		if(damageable && damageable.team != team)
		{
			var attackZone = (AttackZone)(Instantiate(damageEffect, transform.position, transform.rotation));
			attackZone.team = team;
			Destroy(this.gameObject);
		}
	}
	
	public virtual void  OnTriggerEnter ( Collider aCollider  ){
		var damageable = (Damageable)(aCollider.GetComponent(typeof(Damageable)));
		if(damageable && damageable.team != team)
		{
			var attackZone = (AttackZone)(Instantiate(damageEffect, transform.position, transform.rotation));
			attackZone.team = team;
			Destroy(this.gameObject);
		}
	}
	
    public virtual void Main(){}
}
