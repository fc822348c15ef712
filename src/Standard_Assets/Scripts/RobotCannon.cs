/*
 * Turret that charges for one second with effects and sound, then launches a projectile. It fires
 * when autoFire is on and a PlayerController enters or stays in its trigger, or whenever AiFire is
 * called. Shots are at least minTimeBetweenFiring seconds apart, counted from the start of each
 * charge.
 */
using System.Collections;

[System.Serializable]
[UnityEngine.RequireComponent( typeof(UnityEngine.AudioSource) )]
public class RobotCannon : UnityEngine.MonoBehaviour {

	// decl
	public float minTimeBetweenFiring = 5;
	public float projectileSpeed = 5;
	
	public UnityEngine.GameObject chargingShotEffects;
	public UnityEngine.GameObject firedObject;
	public UnityEngine.Transform firingTransform;
	
	public bool autoFire = true;
	
	// private vars
	private UnityEngine.AudioSource fireSound;
	
	/// <summary>
	/// Starting far in the past lets the first shot fire at once.
	/// </summary>
	private float lastFireTime = -100;
	
	// Use this for initialization
	public void Start () {
		fireSound = GetComponent( typeof(UnityEngine.AudioSource) ) as UnityEngine.AudioSource;
	}
	
	// Update is called once per frame
	public void Update () {
	
	}
	
	public IEnumerator Fire() {
		
		// Stamping the time before the delay blocks a second shot during the charge.
		lastFireTime = UnityEngine.Time.time;
		UnityEngine.Object.Instantiate( chargingShotEffects, firingTransform.position, firingTransform.rotation );
		
		fireSound.Play();
		
		yield return new UnityEngine.WaitForSeconds( 1 );
		
		UnityEngine.GameObject theFiredObject = UnityEngine.Object.Instantiate( firedObject, firingTransform.position, firingTransform.rotation ) as UnityEngine.GameObject;
		
		
		
		UnityEngine.Vector3 theFireDir = firingTransform.TransformDirection( UnityEngine.Vector3.forward );
		// The projectile travels along the firing transform's negative forward axis at
		// projectileSpeed.
		theFiredObject.rigidbody.velocity = theFireDir * -projectileSpeed;
		
	}
	

	
	public void OnTriggerEnter( UnityEngine.Collider aCollider ) {
		HandleTrigger( aCollider );
	}
	
	public void OnTriggerStay( UnityEngine.Collider aCollider ) {
		HandleTrigger( aCollider );
	}
	
	void HandleTrigger( UnityEngine.Collider aCollider ) {
		if ( autoFire && UnityEngine.Time.time - lastFireTime > minTimeBetweenFiring ) {
			PlayerController thePC = aCollider.GetComponent( typeof(PlayerController) ) as PlayerController;
				
			if ( thePC ) {
				StartCoroutine( Fire() );
			}
		}
	}
	
	/// <summary>
	/// Ignores autoFire and needs no player; only the cooldown applies.
	/// </summary>
	public void AiFire() {
		
		if ( UnityEngine.Time.time - lastFireTime > minTimeBetweenFiring ) {
			StartCoroutine( Fire() );	
		}
		
	}

}
