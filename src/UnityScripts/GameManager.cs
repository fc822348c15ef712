/*
 * Keeps game-wide state in one shared instance that scene scripts reach through Singleton. It
 * holds the player, camera and sound player that those scripts register, plus paused, won and over
 * flags. Score and level actions go through the player's PlayerController, so playerObject must be
 * set first. Pause saves fixedDeltaTime and stops time; Unpause restores it.
 */
using UnityEngine;

[System.Serializable]
public class GameManager
	{
	static GameManager instance = new GameManager();

	public static GameManager Singleton() {
		return instance;
	}

	public virtual Vector3 PlayerPos() 
	{
		return playerObject.transform.position;
	}
	
	
	public MainSoundPlayer mainSoundPlayer;
	public GameObject playerObject;
	public GameObject mainCameraObject;
	public int savedScore;
	
	float originalFixedDeltaTime;
	bool isPaused;
	bool isGameWon;
	bool isGameOver;
	
	public virtual void AddPoints(int aPoints)
	{
	// Zero and negative amounts are dropped here, before they reach the player.
	if (aPoints <= 0) return;
	((PlayerController)playerObject.GetComponent(typeof(PlayerController))).AddPoints(aPoints);
	}
	
	public virtual int Score() 
	{
		return ((PlayerController)playerObject.GetComponent(typeof(PlayerController))).Points();
	}
		
	public virtual void  LoadLevel ( string aLevelName  )
		{
			((PlayerController)playerObject.GetComponent(typeof(PlayerController))).StartCoroutine_Auto(((PlayerController)playerObject.GetComponent(typeof(PlayerController))).LoadLevel(aLevelName));
		}
	
	public virtual void  LoseGame ()
	{
	isGameOver = true;
	}
	
	public virtual void  WinGame ()
	{
	((PlayerController)playerObject.GetComponent(typeof(PlayerController))).StartCoroutine_Auto(((PlayerController)playerObject.GetComponent(typeof(PlayerController))).WinGame());
	}
	
	public virtual void  MarkGameWon ()
	{
	isGameWon = true;
	isGameOver = true;
	}
	
	public virtual bool  IsGameOver ()
	{
	return isGameOver;
	}
	
	public virtual bool  IsGameWon ()
	{
	return isGameWon;
	}
	
	public virtual void  ResetGame ()
	{
	savedScore = 0;
	isGameWon = false;
	isGameOver = false;
	
	// The camera survives scene loads, so it is destroyed here before the title scene is loaded.
	MonoBehaviour.Destroy(mainCameraObject);
		
	Application.LoadLevel("title");
	}
	
	public virtual bool  IsPaused ()
	{
	return isPaused;
	}
	
	public virtual void  Pause ()
	{
	originalFixedDeltaTime = Time.fixedDeltaTime;
	
	isPaused = true;
	Time.fixedDeltaTime = 0;
	Time.timeScale = 0;
	}
	
	public virtual void  Unpause ()
	{
	if (!isPaused) return;
	
	Time.fixedDeltaTime = originalFixedDeltaTime;
	Time.timeScale = 1;
	isPaused = false;
	}
	}
