/*
 * Drifts its object by floatVect units per second, by default up and left.
 */
using UnityEngine;

[System.Serializable]
public class Floater : MonoBehaviour
	{
		public Vector3 floatVect = (new Vector3(-1f, 1f, 0f));
		
		void  Update ()
		{
			transform.position = transform.position + floatVect * Time.deltaTime;
		}
	}
