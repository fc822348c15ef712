/*
 * Once GameManager reports the game over, covers the screen with a won or died message and the
 * saved score. It adds a note when that score beats the high score stored in PlayerPrefs. Restart
 * and exit buttons both store the higher score first; restart then unpauses and resets the game,
 * and exit quits.
 */
using UnityEngine;
using System.Text;

[System.Serializable]
public class GameOverScreen : MonoBehaviour
	{
	public GUISkin gameOverSkin;

	public void  OnGUI ()
	{
	if (!GameManager.Singleton().IsGameOver()) return;
	
	GUI.skin = gameOverSkin;
	
	string theText = null;
	
	if (GameManager.Singleton().IsGameWon())
		{
		theText = ("\nyou won the game!");
		}
		else
		{
		theText = ("\nyou died");
		}
		
	int theHighScore = PlayerPrefs.GetInt("highScore");
	
	int theNewScore = GameManager.Singleton().savedScore;
	
	theText += (new StringBuilder("\n\nscore: ").Append(theNewScore));
	
	if (theNewScore > theHighScore) theText += ("\nnew high score!");
	
	GUI.Box(new Rect (0,0,Screen.width,Screen.height), theText);
	
	GUILayout.BeginArea(new Rect (0, 0, Screen.width, Screen.height));
		
		GUILayout.BeginHorizontal ();
			// Flexible space on every side centers the buttons.
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical ();
			GUILayout.FlexibleSpace();
		
				if( GUILayout.Button( "restart" ) )
				{
					if (theNewScore > theHighScore) PlayerPrefs.SetInt("highScore", theNewScore);
					GameManager.Singleton().Unpause();
					GameManager.Singleton().ResetGame();
				}
				
				if( GUILayout.Button( "exit game" ) )
				{
					if (theNewScore > theHighScore) PlayerPrefs.SetInt("highScore", theNewScore);
					Application.Quit();
				}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical ();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal ();
		
	GUILayout.EndArea();
	}
	}
