/*
 * Drives an enemy that walks toward the player along one axis at a time and fires once lined up.
 * Each Update applies a falling move while the enemy is not grounded. While canMove is set, it
 * then starts HuntPlayer, snaps the position to the grid and moves the shadow. Within
 * minFirePerpDist of the player on either axis, HuntPlayer faces the player, plays idle and sends
 * AiFire, then holds canMove false for pauseAfterFiring seconds.
 */
using UnityEngine;
using System.Collections;

[UnityEngine.RequireComponent(typeof (GridClamper))]
[UnityEngine.RequireComponent(typeof (CharacterController))]

[System.Serializable]
public class EnemyController : MonoBehaviour
	{
	public float moveSpeed = (4f);
	public int idleAnimKey;
	public int walkAnimKey = (1);
	public float minFirePerpDist = (0.5f);
	public float pauseAfterFiring = (2f);
	
	public Shadow shadowObject;
	public GameObject weaponObject;
	
	Shadow shadow;
	bool canMove = (true);
	AnimationPlayer animPlayer;
	GridClamper gridClamper;
	CharacterController controller;
	
	public virtual void  Start ()
	{
	animPlayer = (AnimationPlayer)GetComponent(typeof(AnimationPlayer));
	if (animPlayer) animPlayer.PlayAnimation(idleAnimKey);
	
	gridClamper = (GridClamper)GetComponent(typeof(GridClamper));
	
	controller = (CharacterController)GetComponent(typeof(CharacterController));
	
	if (shadowObject) 
		{
			shadow = (Shadow)Instantiate (shadowObject, transform.position, shadowObject.transform.rotation);
			shadow.shadowedObject = gameObject;
		}
	}
	
	public virtual void  Update ()
	{
	// Gravity is a fixed 5 units per second downward, applied even during the pause after firing.
	if (!controller.isGrounded) controller.Move(new Vector3(0, -5 * Time.deltaTime, 0));
	if (!canMove) return;
	
		// A new coroutine starts every frame. Only the firing branch yields, so a move finishes
		// within this call.
		StartCoroutine_Auto(HuntPlayer());		

		gridClamper.ClampToGrid();
		if (shadow) shadow.UpdatePosition();
	}
	
	public virtual IEnumerator HuntPlayer ()
	{
	Vector3 thePlayerPos = GameManager.Singleton().PlayerPos();

	float theXDelta = (thePlayerPos.x - transform.position.x);
	float theZDelta = (thePlayerPos.z - transform.position.z);
	
	float theXDist = Mathf.Abs (theXDelta);
	float theZDist = Mathf.Abs (theZDelta);
	
	if (theXDist > minFirePerpDist && theZDist > minFirePerpDist)
		{
			Vector3 theMoveDir;
			
			// Moves along the axis with the smaller gap so the enemy lines up with the player; a
			// gap of x 1, z 3 moves along x.
			if (theXDist <= theZDist)
				{
					if (theXDelta > 0) 
						theMoveDir = Vector3.right;
					else 
						theMoveDir =Vector3.left;
				}
				else
				{
					if (theZDelta > 0) 
						theMoveDir = Vector3.forward;
					else 
						theMoveDir = Vector3.back;
				}
				
				controller.Move(theMoveDir * moveSpeed * Time.deltaTime);
				transform.LookAt(transform.position + theMoveDir);
				if (animPlayer) animPlayer.PlayAnimation(walkAnimKey);
		}
		else
		{
			Vector3 theLookDir;
			
			if (theXDist > theZDist)
				{
					if (theXDelta > 0) 
						theLookDir = Vector3.right;
					else 
						theLookDir = Vector3.left;
				}
				else
				{
					if (theZDelta > 0) 
						theLookDir = Vector3.forward;
					else 
						theLookDir = Vector3.back;
				}		
				
			transform.LookAt(transform.position + theLookDir);
			if (animPlayer) animPlayer.PlayAnimation(idleAnimKey);
			canMove = (false);
			weaponObject.SendMessage("AiFire");
			yield return new WaitForSeconds (pauseAfterFiring);
			canMove = (true);
		}
	}
	
	
	public void  OnDestroy ()
	{
	if (shadow) Destroy(shadow.gameObject);
	}
	}
