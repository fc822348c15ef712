/*
 * When a collider with a PlayerController enters, gives it the weapon, plays the pickup sound
 * through the shared player, then destroys the pickup.
 */
using UnityEngine;

[System.Serializable]
public class WeaponPickup : MonoBehaviour {

	public GameObject weaponObject;
	public AudioClip pickUpSound;

	public virtual void  Update (){
	}

	public virtual void  OnTriggerEnter ( Collider aCollider  ){
		var pc = (PlayerController)(aCollider.GetComponent(typeof(PlayerController)));
		if(pc){
			pc.SetWeaponObject(weaponObject);
			GameManager.Singleton().mainSoundPlayer.PlayClip(pickUpSound);
			Destroy(this.gameObject);
		}
	}
	public virtual void Main(){}
}
