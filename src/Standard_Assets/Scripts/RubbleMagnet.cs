/// <summary>
/// Marker component. RubblePixel looks for it on trigger colliders to start flying toward it.
/// </summary>
[System.Serializable]
public class RubbleMagnet : UnityEngine.MonoBehaviour {



	// Update is called once per frame
	public void Update () {
	
	}
}
