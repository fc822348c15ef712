/// <summary>
/// Moves this object to the shadowed object's position plus a fixed offset whenever UpdatePosition
/// is called; it does not move on its own.
/// </summary>
[System.Serializable]
public class Shadow : UnityEngine.MonoBehaviour {

	
	public UnityEngine.Vector3 offset = new UnityEngine.Vector3();
	public UnityEngine.GameObject shadowedObject;
	
	public void UpdatePosition() {
		this.transform.position = shadowedObject.transform.position + offset;
	}
}
