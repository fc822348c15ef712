/*
 * Fire spawns attackEffect here; setting its team works because AttackZone deals damage in Start.
 */
using UnityEngine;

[System.Serializable]
public class MeleeWeapon : MonoBehaviour
	{
	public int team = (1);
	public AttackZone attackEffect;
	
	public void  Fire ()
	{
		AttackZone theAttack = (AttackZone)Instantiate (attackEffect, transform.position, transform.rotation);
		theAttack.team = team;
	}
	}
