/*
 * Holds an object's health and handles hits. TakeDamage subtracts the damage, tints every child
 * renderer with damagedColor for 0.05 seconds, then either calls Die or restores the saved colors.
 * Die awards pointValue for objects not on team 1 and spawns deathSpawnObject. It then hands death
 * to the PlayerController on deathCallbackObject, or destroys this object if none is set.
 */
using UnityEngine;
using System.Collections;
using System.Text;

[System.Serializable]
public class Damageable : MonoBehaviour
	{
	public int team;
	public GameObject deathSpawnObject;
	public int health = (20);
	public Color damagedColor = (Color.red);
	public GameObject deathCallbackObject;
	public int pointValue = (100);
	
	public IEnumerator TakeDamage ( int aDamage )
	{
	if (aDamage < 0)
		{
		Debug.Log (new StringBuilder("WARNING! Negative damage on object: ").Append(gameObject));
		yield break;
		}
		
	health -= aDamage;
	
	Renderer[] theRenderers = GetComponentsInChildren<Renderer>();
	Color[] theOldColors = new Color[theRenderers.Length];
	
	for (int n=0; n < theRenderers.Length; n++)
		{
		theOldColors[n] = theRenderers[n].material.color;
		theRenderers[n].material.color = damagedColor;
		}
	
	yield return new WaitForSeconds (0.05f);
	
	if (health <= 0) 
		{
		Die ();
		}
		 else 
		{
		for (int n=0; n < theRenderers.Length; n++)
			{
			// Renderers may be destroyed during the wait, so each one is checked before its color
			// is restored.
			if (theRenderers[n]) theRenderers[n].material.color = theOldColors[n];
			}
			yield break;
		}
	}
	
	public void  Die (  )
	{
	if (team != 1 && pointValue > 0) GameManager.Singleton().AddPoints(pointValue);
	if (deathSpawnObject) Instantiate(deathSpawnObject, transform.position, transform.rotation);
	
	if (deathCallbackObject) ((PlayerController)deathCallbackObject.GetComponent(typeof(PlayerController))).StartCoroutine_Auto(((PlayerController)deathCallbackObject.GetComponent(typeof(PlayerController))).Die());
	else Destroy(gameObject);
	}
	}
