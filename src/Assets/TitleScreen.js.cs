/*
 * Runs the title screen: it shows the saved high score, starts the game on Return after a short
 * sound delay, and quits on Escape.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(PlayerController))]
public class TitleScreen : MonoBehaviour {
	
	public GUISkin hudSkin;
	
	public GUISkin copySkin;
	
	public AudioSource startSound;
	
	private int highScore;
	
	public virtual void Start() {
		// A missing key reads as 0, which hides the high-score box.
		highScore = PlayerPrefs.GetInt("highScore");
	}

	public virtual void  Update (){
		if(Input.GetKeyDown("return"))
			StartCoroutine(StartGame());
		if(Input.GetKeyDown("escape"))
			Application.Quit();
	}
	
	public virtual IEnumerator StartGame (){
		startSound.Play();
		GameManager.Singleton().savedScore = 0;
		// Waits half a second before loading so the start sound can be heard.
		yield return new WaitForSeconds(.5f);
		Application.LoadLevel("0");
	}

	public virtual void  OnGUI (){
		GUI.skin = hudSkin;
		GUILayout.BeginArea (new Rect (0, 0, Screen.width, Screen.height));
        GUILayout.BeginHorizontal ();
        
        if(highScore > 0)
        	GUILayout.Box("high score: " + highScore);
        // Pushes the version box to the right edge of the row.
        GUILayout.FlexibleSpace ();
        GUILayout.Box("v 1.0");
        GUILayout.EndHorizontal ();
        GUILayout.EndArea ();
        
        GUI.skin = copySkin;
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "(c) 2011 Sample Studio");
    }
    public virtual void Main(){}
}
