/*
 * Every half second checks whether any watched object remains. Once none do, it wins the game or
 * loads levelName, and isLoadingLevel stops this from happening twice.
 */
using UnityEngine;

[System.Serializable]
public class LoadLevelOnceObjectsDie : MonoBehaviour
	{
	public GameObject[] objectsToWatch;
	public string levelName;
	public bool isLastLevel = (false);
	
	float lastCheckTime = (-10f);
	bool isLoadingLevel;
	
	void  Update ()
	{
	if (isLoadingLevel) return;
	if (Time.time - lastCheckTime <= 0.5f) return;
	lastCheckTime = Time.time;
	
	// An empty watch list counts as all gone.
	bool shouldLoadLevel = false;
	for (int n=0; n < objectsToWatch.Length; n++)
		{
		if (objectsToWatch[n].gameObject) 
			{
			shouldLoadLevel = true;
			break;
			}
		}
		
		if (!shouldLoadLevel)
			{
			isLoadingLevel = true;
			
			if (isLastLevel)
				{
				GameManager.Singleton().WinGame();
				}
				else 
				{
				GameManager.Singleton().LoadLevel(levelName);
				}
			}
	}
	}
