/*
 * Picks which of four projector shadows is shown for a look direction: Start caches each object's
 * Projector, and SetLookDir, which needs Start to have run first, turns all four off and then
 * turns on those that match the signs of the direction.
 */
using UnityEngine;

[System.Serializable]
public class ShadowSwitcher : MonoBehaviour {

	public GameObject lookRightShadowObject;
	public GameObject lookLeftShadowObject;
	public GameObject lookForwardShadowObject;
	public GameObject lookBackShadowObject;

	private Projector lookRightShadow;
	private Projector lookLeftShadow;
	private Projector lookForwardShadow;
	private Projector lookBackShadow;
	
	/// <summary>
	/// Starts at zero, so a first call with a zero direction returns early and leaves the scene's
	/// shadows as they are.
	/// </summary>
	private Vector3 lastLookDir = new Vector3(0, 0, 0);
	
	public virtual void  Start (){
		lookRightShadow = (Projector)(lookRightShadowObject.GetComponent(typeof(Projector)));
		lookLeftShadow = (Projector)(lookLeftShadowObject.GetComponent(typeof(Projector)));
		lookForwardShadow = (Projector)(lookForwardShadowObject.GetComponent(typeof(Projector)));
		lookBackShadow = (Projector)(lookBackShadowObject.GetComponent(typeof(Projector)));
	}
	
	public virtual void  SetLookDir ( Vector3 aLookDir  ){
		if(lastLookDir == aLookDir)
			return;
		lastLookDir = aLookDir;
		HideAllShadows();
		// A positive x shows only the right shadow: (1,0,1) shows just the right one, while
		// (-1,0,1) shows left and forward together.
		if(aLookDir.x > 0)
			lookRightShadow.enabled = true;
		else {
			if(aLookDir.x < 0)
				lookLeftShadow.enabled = true;
			if(aLookDir.z > 0)
				lookForwardShadow.enabled = true;
			else if(aLookDir.z < 0)
				lookBackShadow.enabled = true;
		}
	}
	
	private void  HideAllShadows (){
		lookRightShadow.enabled = false;
		lookLeftShadow.enabled = false;
		lookForwardShadow.enabled = false;
		lookBackShadow.enabled = false;
	}
	public virtual void Main(){}
}
