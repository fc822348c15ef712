/*
 * Keeps the camera across scene loads and registers it with GameManager for reset.
 */
using UnityEngine;

[System.Serializable]
public class MainCamera : MonoBehaviour
	{
	
	public virtual void  Awake ()
	{
	MonoBehaviour.DontDestroyOnLoad(gameObject);
	}
	
	void  Start ()
	{
	GameManager.Singleton().mainCameraObject = gameObject;
	}
	}
