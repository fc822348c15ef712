/*
 * Snaps clampedObject to the nearest multiple of gridSize on each axis, based on
 * originalTransform's position. After SetMovingDiagonal, the next call keeps the previous snapped
 * spot. It moves only if the new spot is a full cell away on both x and z, or changes height by a
 * cell.
 */
using UnityEngine;

[System.Serializable]
public class GridClamper : MonoBehaviour
	{
	public float gridSize = (0.5f);
	public GameObject clampedObject;
	public Transform originalTransform;
	
	Vector3 lastClampPos;
	
	bool isMovingDiagonal;
	
	public virtual void  ClampToGrid ()
	{
	Vector3 theOriginalPos = originalTransform.position;
	Vector3 theResultPos;
	
	theResultPos = new Vector3( ClampedCoord(theOriginalPos.x), ClampedCoord(theOriginalPos.y), ClampedCoord(theOriginalPos.z) );		
		
	if (isMovingDiagonal)
		{
			isMovingDiagonal = false;
			
			float xDist = Mathf.Abs (theResultPos.x - lastClampPos.x);
			float zDist = Mathf.Abs (theResultPos.z - lastClampPos.z);
			float yDist = Mathf.Abs (theResultPos.y - lastClampPos.y);
			
			if ((xDist < gridSize || zDist < gridSize) && yDist < gridSize)
				{
					clampedObject.transform.position = lastClampPos;
					return;
				}
		}
	
	lastClampPos = theResultPos;
	clampedObject.transform.position = theResultPos;
	}
	
	public virtual void  SetMovingDiagonal ()
	{
	isMovingDiagonal = true;
	}
	
	public virtual float ClampedCoord ( float aCoord  )
	{
	aCoord /= gridSize;
	// With gridSize 0.5, the value 1.3 becomes 2.6, rounds to 3, and returns 1.5.
	return Mathf.Round(aCoord) * gridSize;
	}
	}
