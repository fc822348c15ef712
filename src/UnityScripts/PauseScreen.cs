/*
 * Toggles the GameManager pause on the Pause button. While paused, it draws a full-screen box with
 * unpause, restart and exit buttons. Restart unpauses before resetting so time runs again in the
 * title scene. Exit stores the saved score as the high score when it is higher, then quits.
 */
using UnityEngine;

[System.Serializable]
public class PauseScreen : MonoBehaviour
	{	
	public GUISkin pauseSkin;
	
	public void  Update ()
	{
		// Update still runs with timeScale at zero, so this button can also unpause.
		if (Input.GetButtonDown("Pause"))
			{
			if (GameManager.Singleton().IsPaused())
				{
				GameManager.Singleton().Unpause();
				}
				else
				{
				GameManager.Singleton().Pause();
				}
			}
	}
	
	public void  OnGUI ()
	{
	if (!GameManager.Singleton().IsPaused()) return;
	
	GUI.skin = pauseSkin;
		
	GUI.Box(new Rect (0,0,Screen.width,Screen.height), "\npaused");
		
		GUILayout.BeginArea(new Rect (0, 0, Screen.width, Screen.height));
		
		GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical ();
			GUILayout.FlexibleSpace();
					
				if( GUILayout.Button( "unpause" ) )
				{
					GameManager.Singleton().Unpause();
				}
				
				if( GUILayout.Button( "restart" ) )
				{
					GameManager.Singleton().Unpause();
					GameManager.Singleton().ResetGame();
				}
				
				if( GUILayout.Button( "exit game" ) )
				{
					int theHighScore = PlayerPrefs.GetInt("highScore");
					int theNewScore = GameManager.Singleton().savedScore;
					
					if (theNewScore > theHighScore)
						PlayerPrefs.SetInt("highScore", theNewScore);
			
					Application.Quit();
				}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical ();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();
		
	GUILayout.EndArea();
	}
	}
