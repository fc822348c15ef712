/*
 * Deals damage once, when created. Start finds colliders within radius of the offset point, turned
 * by this object's rotation, and starts TakeDamage on each Damageable whose team differs.
 */
using UnityEngine;

[System.Serializable]
public class AttackZone : MonoBehaviour
	{
	public int team = (1);
	public int damage = (10);
	public float radius = (5f);
	public Vector3 offset = new Vector3(0,0,0);
	
	void  Start ()
	{
	Collider[] theColliders = Physics.OverlapSphere(transform.position + transform.TransformDirection(offset), radius);
	
	Damageable theDmgable;
	foreach (Collider theCollider in theColliders) {
		theDmgable = (Damageable)theCollider.GetComponent (typeof(Damageable));
		if (theDmgable && theDmgable.team != team) theDmgable.StartCoroutine_Auto(theDmgable.TakeDamage(damage));
	}
	}
	}
