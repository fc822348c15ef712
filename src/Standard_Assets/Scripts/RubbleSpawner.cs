/// <summary>
/// Breaks apart on Start: it spawns one rubblePrefab at each spawn transform, applies
/// rubbleMaterial if set, and pushes each piece away from this object with an explosion of radius 3
/// and upward modifier 1. It then plays breakSound, or the main sound player's default break sound,
/// and destroys itself.
/// </summary>
[System.Serializable]
public class RubbleSpawner : UnityEngine.MonoBehaviour {

	public UnityEngine.GameObject rubblePrefab;
	public UnityEngine.Transform[] spawnTransforms;
	
	public float explosionForce = 500;
	
	public UnityEngine.Material rubbleMaterial;
	public UnityEngine.AudioClip breakSound;
	
	// Use this for initialization
	public void Start () {
		UnityEngine.GameObject[] theRubbleObjects= new UnityEngine.GameObject[spawnTransforms.Length];
		
		int j = 0;
		foreach( UnityEngine.Transform t in spawnTransforms ) {
			// The index j keeps each instance in the same slot as its spawn transform.
			theRubbleObjects[j] = UnityEngine.Object.Instantiate( rubblePrefab, t.position, t.rotation ) as UnityEngine.GameObject;
			++j;
		}
		
		foreach( UnityEngine.GameObject r in theRubbleObjects ) {
			if ( rubbleMaterial ) 
				r.renderer.material = rubbleMaterial;
			
			r.rigidbody.AddExplosionForce( explosionForce, this.transform.position, 3, 1);	
		}
		
		if ( !breakSound ) 
			GameManager.Singleton().mainSoundPlayer.PlayClip( GameManager.Singleton().mainSoundPlayer.defaultBreakSound );
		else
			GameManager.Singleton().mainSoundPlayer.PlayClip( breakSound );
		
		UnityEngine.Object.Destroy( this.gameObject );
	}

}
