/*
 * Fires three projectiles from one point in a fan, and spaces out AI-triggered shots by the time
 * of the last shot.
 */
using UnityEngine;

[System.Serializable]
public class SpreadShot : MonoBehaviour {
	
	public Rigidbody projectileObject;
	
	public Transform firingTransform;
	
	public float projectileSpeed = 5;
	
	public float secsBetweenAiShots = 0.2f;
	
	public AudioSource audioSource;
	
	/// <summary>
	/// Starts far in the past so the first AiFire goes through; Fire sets it, so any shot restarts
	/// the AI wait.
	/// </summary>
	private float lastFireTime = -10;
	
	public virtual void  Fire (){
		if(audioSource)
			audioSource.Play();
		lastFireTime = Time.time;
		var bullet = (Rigidbody)(Instantiate(projectileObject, firingTransform.position, firingTransform.rotation));
		var bullet1 = (Rigidbody)(Instantiate(projectileObject, firingTransform.position, firingTransform.rotation));
		var bullet2 = (Rigidbody)(Instantiate(projectileObject, firingTransform.position, firingTransform.rotation));
		bullet.velocity = firingTransform.TransformDirection((Vector3.forward) * projectileSpeed);
		// The diagonals are not normalized, so the side shots move about 1.41 times faster: a
		// speed of 5 gives about 7.07.
		bullet1.velocity = firingTransform.TransformDirection((Vector3.forward + Vector3.left) * projectileSpeed);
		bullet2.velocity = firingTransform.TransformDirection((Vector3.forward + Vector3.right) * projectileSpeed);
	}
	
	public virtual void  AiFire (){
		if(Time.time - lastFireTime < secsBetweenAiShots)
			return;
		Fire();
	}
	public virtual void Main(){}
}
