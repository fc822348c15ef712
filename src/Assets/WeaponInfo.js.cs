/*
 * Holds two tunable timing values; the component has no behavior of its own.
 */
using UnityEngine;

[System.Serializable]
public class WeaponInfo : MonoBehaviour {

	public float fireTime = 1.0f;
	public float cooldownTime = 0.5f;

	public virtual void  Update (){
	}
	public virtual void Main(){}
}
