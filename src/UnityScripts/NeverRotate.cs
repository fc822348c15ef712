/*
 * Resets the rotation every frame to the one held at Start, or to identity when alwaysIdentityRot
 * is set.
 */
using UnityEngine;

[System.Serializable]
public class NeverRotate : MonoBehaviour
	{
	public bool alwaysIdentityRot;
	Quaternion originalRotation;
	
	void  Start ()
	{
	originalRotation = transform.rotation;
	if (alwaysIdentityRot) originalRotation = Quaternion.identity;
	}
	
	void  Update ()
	{
	transform.rotation = originalRotation;
	}	
	}
