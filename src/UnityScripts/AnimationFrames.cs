/*
 * Plays a flipbook animation by instantiating one prefab per frame under animationTransform and
 * destroying the previous frame object each time. Start shows frame 0. Update advances once more
 * than secsPerFrame seconds have passed since the last LoadFrame. Past the last frame it wraps to
 * 0, or, when loop is false, sends AnimFinished to callbackObject. Dealloc removes the frame and
 * this object.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class AnimationFrames : MonoBehaviour
	{
	public Transform animationTransform;
	public GameObject[] frameObjects;
	public float secsPerFrame = (0.2f);
	public bool loop = (true);
	public GameObject callbackObject;
	
	float lastFrameSwitchTime = (-100f);
	int currentFrameIndex;
	GameObject currentFrameObject;
	
	void  Start ()
	{
	if (frameObjects.Length == 0)
		{
			Debug.Log (new StringBuilder("Warning! AnimationFrames with length 0!  Object: ").Append(this));
			return;
		}
		
		LoadFrame(0);
	}
	
	void  Update ()
	{
		if (frameObjects.Length == 1) return;
		
		if (Time.time - lastFrameSwitchTime <= secsPerFrame) return;
		
		currentFrameIndex++;
		if (currentFrameIndex > frameObjects.Length-1)
		{
			// Without looping the index stays past the end and the timer is not reset, so every
			// later Update sends AnimFinished again.
			if (!loop)
			{
				if (callbackObject) callbackObject.SendMessage("AnimFinished");
				return;
			}
			currentFrameIndex = 0;
		}
		
		LoadFrame(currentFrameIndex);
	}
	
	public void LoadFrame(int aIndex)
	{
		if (currentFrameObject) Destroy(currentFrameObject);
		
		currentFrameObject = (GameObject)GameObject.Instantiate(frameObjects[aIndex], 
				animationTransform.position, 
				animationTransform.rotation);
		
		currentFrameObject.transform.parent = animationTransform;
		currentFrameObject.transform.localScale = new Vector3(1,1,1);
		
		lastFrameSwitchTime = Time.time;
	}
	
	public void Dealloc()
	{
	if (currentFrameObject) Destroy(currentFrameObject);
	Destroy (gameObject);
	}
	}
