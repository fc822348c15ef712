/*
 * Destroys its object after lifespanInSeconds, optionally shrinking it to nothing over the final
 * shrinkTime seconds. Setting cancelDeath at any time before the end stops the shrink, restores
 * the original scale and keeps the object alive.
 */
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class SelfDestructor : UnityEngine.MonoBehaviour {

	public float lifespanInSeconds = 0.0f;
	public bool shrinkWhenDying = true;
	public float shrinkTime = 1;
	
	public bool cancelDeath = false;
	
	private bool isShrinking;
	private float shrinkStartTime = -10;
	UnityEngine.Vector3 originalScale;
	
	

	// Use this for initialization
	public void Start () {
		// A lifespan shorter than shrinkTime is only logged, not corrected.
		if ( shrinkWhenDying && lifespanInSeconds < shrinkTime) {
			UnityEngine.Debug.Log( "warning: lifespan is less than self destruct shrink time in object: " + this );  
		}
		
		originalScale = this.gameObject.transform.localScale;
		StartCoroutine( DieAfterLifespan() );
	}
	
	public void Update() {
		if ( isShrinking ){ 
			if ( cancelDeath ) {
				this.transform.localScale = originalScale;
				isShrinking = false;
			}
			else
				this.transform.localScale = originalScale * ( 1 - (UnityEngine.Time.time - shrinkStartTime) / shrinkTime );
		}
	}
	
	public IEnumerator DieAfterLifespan() {
		if ( shrinkWhenDying ) {
			// With lifespan 5 and shrinkTime 1, the object stays full size for 4 s and shrinks
			// during the last 1 s.
			yield return new UnityEngine.WaitForSeconds( lifespanInSeconds - shrinkTime);
			
			isShrinking = true;
			shrinkStartTime = UnityEngine.Time.time;
			
			yield return new UnityEngine.WaitForSeconds( shrinkTime );
			
		} else {
			yield return new UnityEngine.WaitForSeconds( lifespanInSeconds );
		}

		// cancelDeath is checked here at the end, so setting it any time before keeps the object.
		if ( !cancelDeath )
			UnityEngine.Object.Destroy( this.gameObject );
	}
}
