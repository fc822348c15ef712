/*
 * Has no behaviour; its presence marks a collider that DestroyableGround breaks on contact.
 */
using UnityEngine;

[System.Serializable]
public class GroundDestroyer : MonoBehaviour
	{	
	void  Start ()
	{
	}
	
	void  Update ()
	{
	}
	}
