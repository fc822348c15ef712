/*
 * Plays clips through a pool of audio sources that Start adds to this object, each set to linear
 * rolloff at half volume.
 */
using UnityEngine;

[System.Serializable]
public class SoundPlayer : MonoBehaviour {

	public int audioSourceCount = 8;
	
	private AudioSource[] audioSources;
	
	private float lastPlayedSoundTime = -10;
	
    public virtual void Start() {
    	audioSources = new AudioSource[audioSourceCount];
    	for(var x = 0; x < audioSources.Length; x++) {
    		audioSources[x] = (AudioSource)(gameObject.AddComponent("AudioSource"));
    		audioSources[x].rolloffMode = AudioRolloffMode.Linear;
    		audioSources[x].volume = 0.5f;
    	}
    }
	
	public virtual void  PlayClip ( AudioClip aClip  ){
		// Uses the first idle source; when every source is busy, the clip is dropped.
		for(int x = 0, y = audioSources.Length; x < y; x++)
		{
			if(!audioSources[x].isPlaying)
			{
				audioSources[x].PlayOneShot(aClip);
				break;
			}
		}
	}
	public virtual void Main(){}
}
