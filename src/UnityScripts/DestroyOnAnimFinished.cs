/*
 * Destroys its object when it receives the AnimFinished message that AnimationFrames sends.
 */
using UnityEngine;

[System.Serializable]
public class DestroyOnAnimFinished : MonoBehaviour
	{
	public void  AnimFinished (  )
	{
	Destroy (gameObject);
	}
	}
