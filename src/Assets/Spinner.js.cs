/*
 * Rotates the object each frame; the default turns it 360 degrees per second around y.
 */
using UnityEngine;

[System.Serializable]
public class Spinner : MonoBehaviour {

	public Vector3 rotationVect = new Vector3(0, 360, 0);

	public virtual void  Update (){
		transform.Rotate(rotationVect * Time.deltaTime);
	}
	public virtual void Main(){}
}
