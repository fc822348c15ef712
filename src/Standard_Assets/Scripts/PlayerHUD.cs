/*
 * Draws health, pixel count and score from the sibling PlayerController in one row across the top
 * of the screen with hudSkin, and hides the row once the player is dead.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(PlayerController) )]
public class PlayerHUD : UnityEngine.MonoBehaviour {

	public UnityEngine.GUISkin hudSkin;
	
	private PlayerController player;
	
	// Use this for initialization
	public void Start () {
		player = GetComponent( typeof( PlayerController ) ) as PlayerController;	
	}
	
	public void OnGUI () {
		
		if ( player.IsDead() )
			return;
		
		GUI.skin = hudSkin;
		GUILayout.BeginArea( new Rect(0,0,Screen.width, Screen.height) );
		
		GUILayout.BeginHorizontal();
		GUILayout.Box( "health: " + player.Health() );
		// Flexible spaces push the three boxes to the left edge, the centre and the right edge.
		GUILayout.FlexibleSpace();
		GUILayout.Box( "pixels: " + player.Pixels() );
		GUILayout.FlexibleSpace();
		GUILayout.Box( "score: " + player.Points() );
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();
		
	}
}
