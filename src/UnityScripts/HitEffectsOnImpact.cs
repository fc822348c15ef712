/*
 * While isActive, spawns hitEffects when its trigger touches a Damageable other than
 * callbackObject. It then sends DidHitObject to callbackObject if one is set.
 */
using UnityEngine;

[System.Serializable]
public class HitEffectsOnImpact : MonoBehaviour
	{
	public GameObject hitEffects;
	public bool isActive;
	public GameObject callbackObject;
	
	public void  OnTriggerEnter ( Collider aCollider  )
	{
		if (!isActive) return;
		
		if (aCollider.gameObject != callbackObject)
			{
			if (aCollider.GetComponent(typeof(Damageable)))
				{
				Instantiate (hitEffects, transform.position, transform.rotation);
				if (callbackObject) callbackObject.SendMessage("DidHitObject");
				}
			}
	}
	}
