/// <summary>
/// Rubble piece that falls under physics for activePhysicsTime seconds after spawning and is then
/// frozen as kinematic. After its first collision, a RubbleMagnet trigger it touches captures it:
/// the piece turns into a trigger, becomes non-kinematic again and flies at a constant speed toward
/// the magnet, and any SelfDestructor on it is stopped from destroying it.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.Collider))]
public class RubblePixel : UnityEngine.MonoBehaviour {

	// status vars
	public float magnetFlightSpeed = 3;
	public float activePhysicsTime = 1;
	
	// these are used to check if we've already been collected, also used for movement if we have
	private bool isActive;
	/// <summary>
	/// Set once on capture, so later trigger events are ignored.
	/// </summary>
	private bool isMagnetized;
	private UnityEngine.Transform magnetTransform;
	
	private float spawnTime = -10;
	
	// Use this for initialization
	public void Start () {
		spawnTime = UnityEngine.Time.time;
	}
	
	public void FixedUpdate() {
	
		// follow the magnet if it is magnetized
		if ( isMagnetized ) {
			
			UnityEngine.Vector3 theMagnetPos = magnetTransform.position;
			// The piece aims two units above the magnet's position.
			theMagnetPos.y += 2;
			
			UnityEngine.Vector3 theMagnetDir = theMagnetPos - this.transform.position;
			theMagnetDir = theMagnetDir.normalized;
			

			// Velocity is set rather than added, so flight speed stays at magnetFlightSpeed.
			this.rigidbody.velocity = theMagnetDir * magnetFlightSpeed;
			
			SelfDestructor theSelfDestructor = GetComponent( typeof(SelfDestructor) ) as SelfDestructor;
			if ( theSelfDestructor )
				theSelfDestructor.cancelDeath = true;
			
		} else if ( UnityEngine.Time.time - spawnTime > activePhysicsTime ) {
			// Pieces that are not captured stop simulating after the settle time and stay where
			// they landed.
			this.rigidbody.isKinematic = true;
		}
		
		
	}
	
	public void OnCollisionEnter( UnityEngine.Collision aCollision ) {
		// The first collision arms the piece for magnet capture.
		isActive = true;
		
	}
	
	public void OnTriggerEnter( UnityEngine.Collider aCollider ) {
		HandleTrigger( aCollider );
	}
	
	public void OnTriggerStay( UnityEngine.Collider aCollider ) {
		HandleTrigger( aCollider );
	}
	
	public void OnTriggerExit( UnityEngine.Collider aCollider ) {
		HandleTrigger( aCollider );
	}
	
	public void HandleTrigger( UnityEngine.Collider aCollider ) {
		if ( isActive && !isMagnetized ) {
			RubbleMagnet theMagnet = aCollider.GetComponent( typeof(RubbleMagnet) ) as RubbleMagnet;
			
			if ( theMagnet ) {
				isMagnetized = true;
				// As a trigger it passes through other colliders on its way to the magnet.
				this.collider.isTrigger = true;
				magnetTransform = aCollider.transform;
				
				this.rigidbody.isKinematic = false;
			}
		}
		
	}
	

}
