/*
 * Registers itself with GameManager at Start and forwards PlayClip to the SoundPlayer on its
 * object, giving other scripts one shared player.
 */
using UnityEngine;

[UnityEngine.RequireComponent(typeof (SoundPlayer))]

[System.Serializable]
public class MainSoundPlayer : MonoBehaviour
	{
	public AudioClip defaultBreakSound;
	SoundPlayer soundPlayer;
	
	void  Start ()
	{
	soundPlayer = (SoundPlayer)GetComponent(typeof(SoundPlayer));
	GameManager.Singleton().mainSoundPlayer = this;
	}
	
	public virtual void  PlayClip ( AudioClip aClip  )
	{
		soundPlayer.PlayClip(aClip);
	}
	}
