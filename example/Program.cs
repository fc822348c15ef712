// The start: plays Unity's part for the game. It builds the title and levels "0" and "1" from the game's own
// classes, as Unity's scenes would (blank placeholders for art and sound), reads a step a line from standard
// input and prints the screen as text after each.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Prints the first screen, then makes each line of standard input one Step and prints its
	/// screen, until input ends or Application.Quit sets Host.quit.
	/// </summary>
	public static void Main() {
		System.Console.Write(Start());
		// Host.quit is tested before ReadLine, so once the game quits no further line is read.
		for (string theLine; !Host.quit && (theLine = System.Console.ReadLine()) != null; )
			System.Console.Write(Step(theLine));
	}

	/// <summary>
	/// Scenes are registered by name because Host.Frame turns an Application.LoadLevel call into a
	/// call of that entry after the frame. Scene "0" leads on to "1", and "1" is the last level,
	/// with no next. The single Step("") runs one frame, so the title's behaviours start and OnGUI
	/// draws before the first screen is returned.
	/// </summary>
	public static string Start() {
		Host.Reset();
		Host.scenes["title"] = Title;
		Host.scenes["0"] = () => Level("1", false);
		Host.scenes["1"] = () => Level(null, true);
		Title();
		return Step("");
	}

	// a number is how many seconds the step lasts (none: one frame); Axis=value holds that axis through it;
	// click <text> clicks that button on its first frame; any other word is pressed on its first frame
	public static string Step(string aLine) {
		float theSeconds = 0;
		// Runs of spaces give no empty words, so an empty line is no words: one frame with nothing
		// pressed.
		string[] theWords = aLine.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		for (int n = 0; n < theWords.Length; n++) {
			string[] theAxis = theWords[n].Split('=');
			// Everything after "click" is the button text, so it must come last. For example, "2
			// click Quit now" runs 120 frames with "Quit now" clicked, and Host.Frame clears the
			// click after the first of them.
			if (theWords[n] == "click") {
				Host.click = string.Join(" ", theWords.Skip(n + 1));
				break;
			}
			// The number test comes first, since "Axis=1" fails it and falls to the axis case; of
			// two numbers the later one wins. The part after "=" must be a number with a dot, or
			// float.Parse throws. A word with two "=" has three parts and is pressed as a key.
			if (float.TryParse(theWords[n], NumberStyles.Float, CultureInfo.InvariantCulture, out float theNumber))
				theSeconds = theNumber;
			else if (theAxis.Length == 2)
				Host.axes[theAxis[0]] = float.Parse(theAxis[1], CultureInfo.InvariantCulture);
			else
				Host.keys.Add(theWords[n]);
		}
		// Seconds become frames at 60 a second, rounded, with at least one: 0.5 gives 30 frames,
		// while 0 or a negative gives 1. These are frames, not game time: while Time.timeScale is
		// 0 the step still spends them. The loop stops early once a frame quits.
		for (int n = System.Math.Max(1, (int)System.Math.Round(theSeconds * 60)); n > 0 && !Host.quit; n--)
			Host.Frame();
		// Axes hold for every frame of the step and are dropped here, while Host.Frame drops keys
		// after the first frame, so a held direction must be repeated on each line.
		Host.axes.Clear();
		return Show();
	}

	// what OnGUI drew, the popup texts alive, and each character with its x and z
	public static string Show() {
		// Each OnGUI text is flattened to one line, with blank lines dropped, and the texts are
		// joined by " | ". A box "Paused\n\nResume" shows as "Paused Resume"; buttons arrive
		// bracketed, as "[text]".
		var theScreen = new StringBuilder("screen: " + string.Join(" | ", Host.gui.Select(t => string.Join(" ", t.Split('\n', System.StringSplitOptions.RemoveEmptyEntries)))) + "\n");
		// Host.Live skips destroyed objects and anything under a prefab root, so the popup
		// template never shows, only its live copies.
		foreach (TextMesh theText in Host.Live<TextMesh>())
			theScreen.Append("text: " + theText.text + "\n");
		foreach (CharacterController theCharacter in Host.Live<CharacterController>()) {
			Vector3 thePosition = theCharacter.transform.position;
			// Only x and z are printed, with at most two decimals and no trailing zeros: 2.5 stays
			// "2.5" and 3.456 shows "3.46".
			theScreen.Append(theCharacter.name + " " + thePosition.x.ToString("0.##", CultureInfo.InvariantCulture) + " " + thePosition.z.ToString("0.##", CultureInfo.InvariantCulture) + "\n");
		}
		return theScreen.ToString();
	}

	static void Title() {
		var theCamera = new GameObject("main camera");
		theCamera.AddComponent<MainCamera>();
		theCamera.AddComponent<SoundPlayer>();
		theCamera.AddComponent<MainSoundPlayer>().defaultBreakSound = Clip("break");
		theCamera.AddComponent<GameOverScreen>();
		theCamera.AddComponent<PauseScreen>();
		var theTitle = new GameObject("title");
		theTitle.AddComponent<TitleScreen>().startSound = Sound(theTitle, "start");
	}

	/// <summary>
	/// Objects made by Prefab are templates that stay out of the scene; those made by Make or new
	/// GameObject are live at once. A null aNextLevel goes with aIsLastLevel true for the final
	/// level.
	/// </summary>
	static void Level(string aNextLevel, bool aIsLastLevel) {
		GameObject thePixel = Art(Prefab("rubble pixel"));
		thePixel.AddComponent<SphereCollider>().radius = 0.1f;
		thePixel.AddComponent<Rigidbody>();
		thePixel.AddComponent<RubblePixel>();
		Life(thePixel, 4, true);
		GameObject theRubble = Prefab("rubble");
		var theSpawner = theRubble.AddComponent<RubbleSpawner>();
		theSpawner.rubblePrefab = thePixel;
		theSpawner.explosionForce = 100;
		theSpawner.rubbleMaterial = new Material { color = new Color(0.5f, 0.4f, 0.3f) };
		// Four spawn points at x and z of ±0.25 and height 0.4, children of the rubble template.
		// Because Instantiate points references inside a copied tree at the copy, each rubble copy
		// uses its own four points.
		theSpawner.spawnTransforms = new[] { -0.25f, 0.25f }.SelectMany(x => new[] { -0.25f, 0.25f }.Select(z => Make("spawn", theRubble, new Vector3(x, 0.4f, z)).transform)).ToArray();
		// The lower tile is itself a tile, with null as its own lower tile, so the chain ends
		// there.
		GameObject theLowerTile = Tile(Prefab("lower tile"), theRubble, null);
		var theGround = new GameObject("ground");
		theGround.AddComponent<RecursiveMaterialSetter>().overrideMaterial = new Material { color = new Color(0.3f, 0.6f, 0.3f) };
		// A 9 by 6 grid, x from -2 to 6 and z from -2 to 3, 54 tiles. Each box is 0.5 high and
		// centred at y -0.25, so the ground's top is at y 0, below characters placed at y 0.5.
		for (int x = -2; x <= 6; x++)
			for (int z = -2; z <= 3; z++)
				Tile(Make("tile", theGround, new Vector3(x, -0.25f, z)), theRubble, theLowerTile);

		GameObject thePlayer = Make("player", null, new Vector3(0, 0.5f, 0));
		thePlayer.AddComponent<CharacterController>();
		AnimationPlayer theAnimations = Walker(thePlayer, "player");
		// Appended after idle and walk, the stomp animation sits at index 2.
		theAnimations.animations = theAnimations.animations.Append(Anim("player stomp", 2)).ToArray();
		var theShadows = thePlayer.AddComponent<ShadowSwitcher>();
		theShadows.lookRightShadowObject = Shadow(thePlayer, "right");
		theShadows.lookLeftShadowObject = Shadow(thePlayer, "left");
		theShadows.lookForwardShadowObject = Shadow(thePlayer, "forward");
		theShadows.lookBackShadowObject = Shadow(thePlayer, "back");
		thePlayer.AddComponent<SoundPlayer>();
		var theHealth = thePlayer.AddComponent<Damageable>();
		// The player is team 1, as are the bullets of the gun it can pick up; the enemy's weapon
		// fires team 2 shots.
		theHealth.team = 1;
		theHealth.health = 100;
		theHealth.deathCallbackObject = thePlayer;
		var theText = thePlayer.AddComponent<TextSpawner>();
		theText.yOffset = 1;
		theText.textMeshObject = Prefab("popup");
		theText.textMeshObject.AddComponent<TextMesh>();
		theText.textMeshObject.AddComponent<Floater>();
		Life(theText.textMeshObject, 2, true);
		theText.textMeshObject.AddComponent<NeverRotate>();
		var theController = thePlayer.AddComponent<PlayerController>();
		theController.pickupSound = Clip("pickup");
		theController.stompSound = Clip("stomp");
		theController.dashSound = Clip("dash");
		theController.healSound = Clip("heal");
		// The stomp template is an attack zone of radius 1.5 that also carries a GroundDestroyer
		// and a trigger of radius 0.8.
		theController.stompObject = Hit("stomp", 1.5f, Vector3.zero).gameObject;
		theController.stompObject.AddComponent<GroundDestroyer>();
		Trigger(theController.stompObject, 0.8f);
		// the player looks a quarter turn left of the way it walks: the mount turns it back
		theController.weaponTransform = Make("weapon mount", thePlayer, new Vector3(0.5f, 0, 0)).transform;
		// Rotate works on the local rotation, so the turn stays relative to the player.
		theController.weaponTransform.Rotate(new Vector3(0, 90, 0));
		theController.defaultWeapon = Prefab("sword");
		theController.defaultWeapon.AddComponent<MeleeWeapon>().attackEffect = Hit("slash", 1, new Vector3(0, 0, 0.5f));
		theController.defaultWeapon.AddComponent<WeaponInfo>();
		theController.dashParticles = Make("dash particles", thePlayer, Vector3.zero).AddComponent<ParticleEmitter>();
		// The dash hit sits 0.6 along x, on the weapon mount's side, with a trigger of radius 0.4.
		GameObject theDashHit = Make("dash hit", thePlayer, new Vector3(0.6f, 0, 0));
		Trigger(theDashHit, 0.4f);
		theController.chargeAttackEffects = theDashHit.AddComponent<HitEffectsOnImpact>();
		theController.chargeAttackEffects.hitEffects = Hit("dash impact", 1, Vector3.zero).gameObject;
		theController.chargeAttackEffects.callbackObject = thePlayer;
		thePlayer.AddComponent<PlayerHUD>();
		// the pixels fly to the magnet's position 2 up: it stands 2 below the player, its reach around the player
		GameObject theMagnet = Make("rubble magnet", thePlayer, new Vector3(0, -2, 0));
		theMagnet.AddComponent<RubbleMagnet>();
		Trigger(theMagnet, 2.5f).center = new Vector3(0, 2, 0);

		GameObject theGun = Prefab("spread gun");
		Spread(theGun, 1);
		theGun.AddComponent<WeaponInfo>();
		GameObject thePickup = Art(Make("weapon pickup", null, new Vector3(0, 0.5f, -2)));
		Trigger(thePickup, 0.5f);
		thePickup.AddComponent<Spinner>();
		var theWeaponPickup = thePickup.AddComponent<WeaponPickup>();
		theWeaponPickup.weaponObject = theGun;
		theWeaponPickup.pickUpSound = Clip("pickup");

		GameObject theEnemy = Make("enemy", null, new Vector3(5, 0.5f, 3));
		theEnemy.AddComponent<CharacterController>();
		Walker(theEnemy, "robot");
		var theEnemyHealth = theEnemy.AddComponent<Damageable>();
		theEnemyHealth.team = 2;
		AnimationFrames theDeath = Anim("explosion", 2);
		theDeath.loop = false;
		theDeath.callbackObject = theDeath.gameObject;
		theDeath.animationTransform = theDeath.transform;
		theDeath.gameObject.AddComponent<DestroyOnAnimFinished>();
		theEnemyHealth.deathSpawnObject = theDeath.gameObject;
		// The enemy's weapon is a live child, not a template: a cannon on the last level,
		// otherwise a spread gun.
		GameObject theWeapon = Make(aIsLastLevel ? "cannon" : "spread gun", theEnemy, Vector3.zero);
		if (aIsLastLevel)
			Cannon(theWeapon);
		else
			Spread(theWeapon, 2);
		var theEnemyController = theEnemy.AddComponent<EnemyController>();
		theEnemyController.moveSpeed = 2;
		theEnemyController.weaponObject = theWeapon;
		theEnemyController.shadowObject = Prefab("robot shadow").AddComponent<Shadow>();
		theEnemyController.shadowObject.offset = new Vector3(0, -0.5f, 0);
		theEnemyController.shadowObject.gameObject.AddComponent<Projector>();

		// The watcher is a root object, so loading a level removes it along with the rest of the
		// scene.
		var theWatcher = new GameObject("level").AddComponent<LoadLevelOnceObjectsDie>();
		theWatcher.objectsToWatch = new[] { theEnemy };
		theWatcher.levelName = aNextLevel;
		theWatcher.isLastLevel = aIsLastLevel;
	}

	// a body on the grid with idle and walk frames
	static AnimationPlayer Walker(GameObject aCharacter, string aName) {
		// The body is a child at the character's centre: GridClamper gets it to clamp and the
		// character as the original, and AnimationPlayer gets the body's transform. Anim names
		// frames by number, so "robot walk" gets "robot walk 1" and "robot walk 2".
		GameObject theBody = Make("body", aCharacter, Vector3.zero);
		var theClamper = aCharacter.AddComponent<GridClamper>();
		theClamper.clampedObject = theBody;
		theClamper.originalTransform = aCharacter.transform;
		var theAnimations = aCharacter.AddComponent<AnimationPlayer>();
		theAnimations.animationTransform = theBody.transform;
		theAnimations.animations = new[] { Anim(aName + " idle", 1), Anim(aName + " walk", 2) };
		return theAnimations;
	}

	static GameObject Tile(GameObject aTile, GameObject aRubble, GameObject aLowerTile) {
		Art(aTile).AddComponent<BoxCollider>().size = new Vector3(1, 0.5f, 1);
		var theGround = aTile.AddComponent<DestroyableGround>();
		theGround.rubble = aRubble;
		theGround.lowerGroundObject = aLowerTile;
		return aTile;
	}

	// fires along -forward: the muzzle is turned back
	static void Cannon(GameObject aWeapon) {
		var theCannon = aWeapon.AddComponent<RobotCannon>();
		Sound(aWeapon, "cannon");
		Trigger(aWeapon, 3);
		theCannon.firingTransform = Make("muzzle", aWeapon, new Vector3(0, 0, 0.6f)).transform;
		theCannon.firingTransform.Rotate(new Vector3(0, 180, 0));
		theCannon.chargingShotEffects = Art(Prefab("charging shot"));
		Life(theCannon.chargingShotEffects, 1, false);
		// Cannon balls keep a solid collider, unlike bullets, whose collider stays a trigger.
		theCannon.firedObject = Shot("cannon ball", 2, false);
	}

	static void Spread(GameObject aWeapon, int aTeam) {
		var theSpread = aWeapon.AddComponent<SpreadShot>();
		theSpread.firingTransform = Make("muzzle", aWeapon, new Vector3(0, 0, 0.6f)).transform;
		// The spread weapon takes the bullet template's Rigidbody, which Shot added, not the
		// object.
		theSpread.projectileObject = Shot("bullet", aTeam, true).rigidbody;
	}

	static GameObject Shot(string aName, int aTeam, bool aIsTrigger) {
		GameObject theShot = Art(Prefab(aName));
		// Trigger sets isTrigger, and this then overrides it with aIsTrigger.
		Trigger(theShot, 0.2f).isTrigger = aIsTrigger;
		theShot.AddComponent<Rigidbody>().useGravity = false;
		var theProjectile = theShot.AddComponent<WeaponProjectile>();
		theProjectile.team = aTeam;
		theProjectile.damageEffect = Hit(aName + " hit", 0.5f, Vector3.zero);
		Life(theShot, 2, false);
		return theShot;
	}

	static AttackZone Hit(string aName, float aRadius, Vector3 aOffset) {
		var theZone = Prefab(aName).AddComponent<AttackZone>();
		theZone.radius = aRadius;
		theZone.offset = aOffset;
		Life(theZone.gameObject, 0.5f, false);
		return theZone;
	}

	static AnimationFrames Anim(string aName, int aFrameCount) {
		var theAnim = Prefab(aName).AddComponent<AnimationFrames>();
		// Enumerable.Range(1, n) numbers frames from 1: Anim("explosion", 2) makes "explosion 1"
		// and "explosion 2", each its own template with a blank Renderer.
		theAnim.frameObjects = Enumerable.Range(1, aFrameCount).Select(n => Art(Prefab(aName + " " + n))).ToArray();
		return theAnim;
	}

	static GameObject Shadow(GameObject aCharacter, string aName) {
		GameObject theShadow = Make("shadow " + aName, aCharacter, new Vector3(0, -0.5f, 0));
		theShadow.AddComponent<Projector>();
		return theShadow;
	}

	static SphereCollider Trigger(GameObject aObject, float aRadius) {
		var theCollider = aObject.AddComponent<SphereCollider>();
		theCollider.radius = aRadius;
		theCollider.isTrigger = true;
		return theCollider;
	}

	static void Life(GameObject aObject, float aSeconds, bool aShrinks) {
		var theDestructor = aObject.AddComponent<SelfDestructor>();
		theDestructor.lifespanInSeconds = aSeconds;
		theDestructor.shrinkWhenDying = aShrinks;
	}

	static AudioSource Sound(GameObject aObject, string aClip) {
		var theSource = aObject.AddComponent<AudioSource>();
		theSource.clip = Clip(aClip);
		return theSource;
	}

	static AudioClip Clip(string aName) {
		// Every clip lasts 0.5 s, so an AudioSource reports isPlaying for half a second of game
		// time after each play.
		return new AudioClip { name = aName, length = 0.5f };
	}

	// a blank placeholder for art
	static GameObject Art(GameObject aObject) {
		aObject.AddComponent<Renderer>();
		return aObject;
	}

	static GameObject Prefab(string aName) {
		// isPrefab keeps the object and every descendant out of Host.Live, so its behaviours are
		// never woken, started or updated; Instantiate's copies lack the flag and are live.
		return new GameObject(aName) { isPrefab = true };
	}

	static GameObject Make(string aName, GameObject aParent, Vector3 aOffset) {
		var theObject = new GameObject(aName);
		// Object's bool conversion treats a null or destroyed parent as none, leaving the object
		// at the root.
		if (aParent)
			theObject.transform.parent = aParent.transform;
		// The parent is set before the world position, which the setter then stores as a local
		// offset under it. The offset is in world axes at that moment, not turned by the parent's
		// rotation.
		theObject.transform.position = (aParent ? aParent.transform.position : Vector3.zero) + aOffset;
		return theObject;
	}
}
