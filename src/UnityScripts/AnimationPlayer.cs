/*
 * Switches between AnimationFrames prefabs by index. PlayAnimation ignores indices out of range
 * and repeats of the current one; otherwise it deallocates the running animation and instantiates
 * the requested one as a child.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class AnimationPlayer : MonoBehaviour
	{
	public AnimationFrames[] animations;
	public Transform animationTransform;
	
	int currentAnimIndex = -1;
	AnimationFrames currentAnim;
	
	public void  PlayAnimation ( int aAnimIndex  )
	{
	if (aAnimIndex < 0 || aAnimIndex >= animations.Length)
		{
			Debug.Log (new StringBuilder("Warning!  Anim index out of range: ").Append(aAnimIndex).Append(" in object: ").Append(this));
			return;
		}
		
		if (currentAnimIndex == aAnimIndex) return;
		
		if (currentAnim) currentAnim.Dealloc();
		currentAnimIndex = aAnimIndex;
		
		currentAnim = (AnimationFrames)GameObject.Instantiate(animations[aAnimIndex], 
				transform.position, transform.rotation);
		
		currentAnim.transform.parent = transform;
		// This is set before the clone's Start runs, and Start is where its first frame is placed
		// under this transform.
		currentAnim.animationTransform = animationTransform;
		}
	}
