/*
 * Spawns a copy of textMeshObject yOffset units above this object, sets its text, and returns the
 * copy.
 */
using UnityEngine;

[System.Serializable]
public class TextSpawner : MonoBehaviour {

	public GameObject textMeshObject;
	public float yOffset;
		
	public virtual GameObject DisplayText ( string aString  ){
		Vector3 newPosition = this.transform.position;
		newPosition.y += this.yOffset;
		GameObject text = (GameObject)Instantiate ( this.textMeshObject, newPosition, Quaternion.identity );
		// The prefab must carry a TextMesh; otherwise tM is null and the assignment below throws.
		TextMesh tM = (TextMesh) text.GetComponent(typeof(TextMesh));
		tM.text = aString;
		return text;
	}
	
	public virtual void  Main (){
	}
}
