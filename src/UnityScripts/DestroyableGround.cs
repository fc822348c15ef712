/*
 * When a collider carrying GroundDestroyer enters its trigger, spawns rubble in its place, plus
 * lowerGroundObject half a unit lower if set, then destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class DestroyableGround : MonoBehaviour
	{
	public GameObject rubble;
	public GameObject lowerGroundObject;
	
	void  Start ()
	{
	
	}
	
	public void  OnTriggerEnter ( Collider aCollider  )
	{
	if (aCollider.GetComponent(typeof(GroundDestroyer)))
		{
			Vector3 lowerPos = transform.position;
			lowerPos.y -= 0.5f;
			
			Instantiate(rubble, transform.position, transform.rotation);
			if (lowerGroundObject) Instantiate(lowerGroundObject, lowerPos, transform.rotation);
			
			Destroy(gameObject);
		}
	}
	}
