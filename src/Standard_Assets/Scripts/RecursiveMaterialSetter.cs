/// <summary>
/// Assigns one material to every renderer on this object and its children; Start applies
/// overrideMaterial when it is set, and SetMaterial can be called again later.
/// </summary>
[System.Serializable]
public class RecursiveMaterialSetter : UnityEngine.MonoBehaviour {

	public UnityEngine.Material overrideMaterial;
	
	// Use this for initialization
	public void Start () {
		if ( overrideMaterial ) 
			SetMaterial( overrideMaterial );
	}
	
	public void SetMaterial( UnityEngine.Material aMaterial ) {
		UnityEngine.Renderer[] theRenderers = null;
		
		theRenderers = GetComponentsInChildren<UnityEngine.Renderer>();
	
		foreach( UnityEngine.Renderer r in theRenderers ) {
			r.material = aMaterial;
		}	
	}
}
