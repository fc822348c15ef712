/*
 * Drives the player avatar: each frame that input is allowed and the game is neither paused nor
 * over, it moves the CharacterController from the axes, turns the avatar, snaps it with
 * GridClamper and starts a coroutine that reads the dash, fire and stomp buttons. The flags
 * canInput, canFire, canStomp and isCharging are shared by Update and those coroutines, and they
 * keep one action from overlapping another. Collected rubble pixels raise the score, and every
 * hundredth one heals. The score is read from and written back to GameManager.savedScore so it
 * survives level loads, and the Die, LoadLevel and WinGame coroutines end a run after on-screen
 * messages.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(GridClamper))]
[RequireComponent(typeof(AnimationPlayer))]
[RequireComponent(typeof(ShadowSwitcher))]
[RequireComponent(typeof(SoundPlayer))]
[RequireComponent(typeof(Damageable))]
[RequireComponent(typeof(TextSpawner))]
public class PlayerController : MonoBehaviour {

	/// <summary>
	/// Downward distance per second, applied only while the CharacterController is not grounded.
	/// </summary>
	public float fallSpeed = 5;
	/// <summary>
	/// Units per second; tripled during a dash and divided back after it, so 5 becomes 15 for one
	/// second.
	/// </summary>
	public float movementSpeed = 5;
	
	public AudioClip pickupSound;
	public AudioClip stompSound;
	public AudioClip dashSound;
	public AudioClip healSound;

	public GameObject stompObject;
	public Transform weaponTransform;
	public GameObject defaultWeapon;
	public ParticleEmitter dashParticles;
	public HitEffectsOnImpact chargeAttackEffects;
	
	// private vars
	private GameObject weaponObject;
	
	/// <summary>
	/// Normalized movement of the last frame; a zero length means standing still.
	/// </summary>
	private Vector3 movementDirection = Vector3.right;
	/// <summary>
	/// Facing kept while idle, reduced by UpdateRotation to a single axis.
	/// </summary>
	private Vector3 lookDirection = Vector3.right;
	
	private int pixelCount = 0;
	private int points = 0;
	/// <summary>
	/// While false, Update skips movement and starts no new input coroutine; fire and stomp clear
	/// it during their wind-up.
	/// </summary>
	private bool canInput = true;
	private bool canStomp = true;
	private bool canFire = true;
	private bool isCharging = false;
	private bool isDead = false;
	
	int idleAnimKey = 0;
	int walkAnimKey = 1;
	int stompAnimKey = 2;
	
	private CharacterController charController;
	private GridClamper gridClamper;
	private AnimationPlayer animationPlayer;
	private ShadowSwitcher shadows;
	private SoundPlayer soundPlayer;	
	
	private Damageable damageable;
	
	private TextSpawner textSpawner;

	// Use this for initialization
	public void Start () {
		// Restores the score carried over from the previous level or run.
		points = GameManager.Singleton().savedScore;
		charController = GetComponent( typeof(CharacterController) ) as CharacterController;
		gridClamper = GetComponent( typeof( GridClamper ) ) as GridClamper;
		animationPlayer = GetComponent( typeof( AnimationPlayer ) ) as AnimationPlayer;
		shadows = GetComponent( typeof( ShadowSwitcher ) ) as ShadowSwitcher;
		soundPlayer = GetComponent( typeof( SoundPlayer ) ) as SoundPlayer;
		damageable = GetComponent( typeof( Damageable) ) as Damageable;
		textSpawner = GetComponent( typeof( TextSpawner ) ) as TextSpawner;
		
		shadows.SetLookDir( lookDirection );
		
		// The default weapon earns no points, see SetWeaponObject.
		SetWeaponObject( defaultWeapon );

		dashParticles.emit = false;
		
		GameManager.Singleton().playerObject = this.gameObject;
	}
	
	// Update is called once per frame
	public void Update () {
		if ( canInput && !isDead && !GameManager.Singleton().IsPaused() && !GameManager.Singleton().IsGameOver() ) {
			UpdateMovement();
			UpdateRotation();
			gridClamper.ClampToGrid();
			
			// A new coroutine starts every frame and reads only this frame's button-down events;
			// the flags keep a running action from being started again by a later coroutine.
			StartCoroutine( HandleOtherInput() );
		}
	}
	
	public IEnumerator HandleOtherInput() {
		
		if ( isCharging ) {
			yield break;
		}
		
		const string theDashButton = "Dash";
		bool theChargeKeyDown = Input.GetButtonDown( theDashButton );
		// Dash: speed is tripled and the charge hit effects and particles stay on for one second,
		// then all are reversed; meanwhile UpdateMovement holds the dash along lookDirection.
		if ( theChargeKeyDown ) {
			isCharging = true;
			chargeAttackEffects.isActive = true;
			movementSpeed *= 3;
			dashParticles.emit = true;
			soundPlayer.PlayClip( dashSound );
			yield return new WaitForSeconds( 1 );
			chargeAttackEffects.isActive = false;
			dashParticles.emit = false;
			movementSpeed /= 3;
			isCharging = false;
			yield break;
		}
	
		// weapon fire
		const string theFireButton = "Fire1";
		bool theFireKeyDown = Input.GetButtonDown( theFireButton );
		// Firing sends the weapon a message; if it has WeaponInfo, movement is locked for fireTime
		// and firing for fireTime plus cooldownTime, and without WeaponInfo there is no lockout.
		if ( theFireKeyDown && weaponObject && canFire ) {
			weaponObject.SendMessage( "Fire" );
			
			WeaponInfo theWepInfo = weaponObject.GetComponent( typeof( WeaponInfo ) ) as WeaponInfo;
			if ( theWepInfo ) {
				canInput = false;
				canFire = false;
				
				yield return new WaitForSeconds( theWepInfo.fireTime );
				canInput = true;
			
				yield return new WaitForSeconds( theWepInfo.cooldownTime );
				canFire = true;
			}
		}
			
		// stomp attack
		const string theStompButton = "Stomp";
		bool theStompKeyDown = Input.GetButtonDown( theStompButton );
		// Stomp: a 0.4 s wind-up, then the stomp object spawns; input returns 0.4 s later, and
		// another stomp is allowed 1 s after that, 1.8 s after the press.
		if ( theStompKeyDown && canStomp ) {
			animationPlayer.PlayAnimation( stompAnimKey );
			canInput = false;
			canStomp = false;
			yield return new WaitForSeconds( 0.4f );
			soundPlayer.PlayClip( stompSound );
			Instantiate( stompObject, this.transform.position, this.transform.rotation );
			yield return new WaitForSeconds( 0.4f );
			canInput = true;

			yield return new WaitForSeconds( 1 );
			canStomp = true;
		}
	}
	
	// handles player movement
	public void UpdateMovement() {
	
		Vector3 theDirection = Vector3.zero;
		
		const string h = "Horizontal";
		const string v = "Vertical";
		float theHorzInput = Input.GetAxisRaw( h );
		float theVertInput = Input.GetAxisRaw( v );
		
		// A dash ignores the axes and keeps going the way the avatar faces.
		if ( isCharging) {
			theDirection = lookDirection;
		} else {
			// Axis values within 0.1 of zero count as no input.
			if ( Mathf.Abs(theHorzInput) > 0.1f ) {
				theDirection.x = theHorzInput;
			}
			
			if ( Mathf.Abs(theVertInput) > 0.1f ) {
				theDirection.z = theVertInput;
			}

			// Equal magnitudes mean a 45 degree diagonal, or no input at all when both are zero.
			if ( Mathf.Abs(theDirection.x) == Mathf.Abs(theDirection.z) ) {
				gridClamper.SetMovingDiagonal();	
			}
		}
		
		
		// Normalizing keeps diagonal speed equal to straight speed: (1,0,1) becomes about
		// (0.707,0,0.707).
		movementDirection = theDirection.normalized;
	
		theDirection = movementDirection * movementSpeed *Time.deltaTime;
	
		// Vertical motion is added only in the air, so grounded movement stays flat.
		if ( !charController.isGrounded ) {
			theDirection.y =  -fallSpeed * Time.deltaTime; 
		}
		
		charController.Move( theDirection );
		
		if ( movementDirection.magnitude < 0.1f ) {	
			animationPlayer.PlayAnimation( idleAnimKey );
		} else {
			animationPlayer.PlayAnimation( walkAnimKey );
		}
		
	}
	
	// this rotates the player avatar
	public void UpdateRotation() {
		// Standing still keeps the previous facing.
		if ( movementDirection.magnitude < 0.1f )
			return;
			
		lookDirection.z = movementDirection.z;
		lookDirection.x = movementDirection.x;
		lookDirection.y = 0;
		
		// Diagonal movement faces along x only: (0.707,0,0.707) becomes (1,0,0).
		if ( Mathf.Abs( lookDirection.x ) > 0 && Mathf.Abs(lookDirection.z) > 0 ) {
			lookDirection.z = 0;
			lookDirection = lookDirection.normalized;
		}
		
		shadows.SetLookDir( lookDirection );
		
		// The avatar aims at a vector turned from the look direction: look (1,0,0) faces +z, and
		// look (0,0,1) faces -x.
		Vector3 theRotation = new Vector3(0,0,0);
		theRotation.z = lookDirection.x;
		theRotation.x = -lookDirection.z;
		
		this.transform.LookAt( this.transform.position + theRotation );
	}
	
	public void OnTriggerEnter( Collider aCollider ) {
		RubblePixel theRubble = aCollider.GetComponent( typeof(RubblePixel) ) as RubblePixel;
		if ( theRubble ) {
			// Each pixel gives one point; every hundredth one (100, 200, and so on) also gives 10
			// health and plays the heal sound.
			pixelCount += 1;
			if ( pixelCount % 100 == 0 ) {
				textSpawner.DisplayText( "+10 health" );
				damageable.health += 10;
				soundPlayer.PlayClip( healSound );
			}
			points += 1;
			soundPlayer.PlayClip( pickupSound );
			Destroy( aCollider.gameObject );
		}
	}
	
	public void SetWeaponObject( GameObject aWeapon ) {
		if ( weaponObject ) {
			// Only one weapon instance exists at a time; the old one is destroyed before the new
			// one is made.
			Destroy( weaponObject );
		}
		
		// Any weapon other than the default awards 500 points.
		if ( aWeapon != defaultWeapon ) 
			AddPoints( 500 );
		
		weaponObject = Instantiate( aWeapon, weaponTransform.position, weaponTransform.rotation ) as GameObject;
		weaponObject.transform.parent = weaponTransform;
		
	}
	
	/// <summary>
	/// Clears isCharging so UpdateMovement goes back to axis input before the dash second ends.
	/// </summary>
	public void DidHitObject() {
		isCharging = false;	
	}
	
	public int Points() {
		return points;	
	}
	
	public int Pixels() {
		return pixelCount;	
	}

	public void AddPoints( int aPoints ) {
		textSpawner.DisplayText( "+" + aPoints );
		points += aPoints;
	}
	
	public int Health() {
		return damageable.health;	
	}	
	
	public IEnumerator Die() {
		
		// Any call after the first does nothing.
		if ( isDead )
			yield break;
		
		isDead = true;
		
		// we're not quite dying yet
		textSpawner.DisplayText( "x_x" );
		yield return new WaitForSeconds( 0.5f );
		
		// check for new highscore
		if ( points > PlayerPrefs.GetInt("highScore") ) {
			// PlayerPrefs.GetInt gives 0 when no high score is stored, so the first positive score
			// becomes the high score.
			PlayerPrefs.SetInt("highScore", points );
			textSpawner.DisplayText( "new high score!!!" );
			yield return new WaitForSeconds( 2 );
		}
		
		// The score is stored before LoseGame so it can carry into the next run.
		GameManager.Singleton().savedScore = points;
		
		GameManager.Singleton().LoseGame();
	}
	
	public bool IsDead() {
		return isDead;	
	}

	public IEnumerator LoadLevel( string aLevelName ) {
		
		yield return new WaitForSeconds( 0.1f );
		
		textSpawner.DisplayText( "Level won!" );
		yield return new WaitForSeconds( 3 );
		
		// The score is stored before the scene load so Start in the next level restores it.
		GameManager.Singleton().savedScore = points;
		
		Application.LoadLevel( aLevelName );
		
	}
	
	public IEnumerator WinGame() {
		textSpawner.DisplayText( "You won the game!" );
		yield return new WaitForSeconds( 2.5f );
	
		if ( points > PlayerPrefs.GetInt("highScore") ) {
			PlayerPrefs.SetInt("highScore", points );
			textSpawner.DisplayText( "new high score!!!" );
		}
		
		GameManager.Singleton().savedScore = points;
		GameManager.Singleton().MarkGameWon();
	}
	
	/// <summary>
	/// Writes the score only if it beats the stored high score.
	/// </summary>
	public void SaveHighScore() {
		if ( points > PlayerPrefs.GetInt("highScore") ) {
			PlayerPrefs.SetInt("highScore", points );
		}
	}
}
