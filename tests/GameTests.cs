// The game's jobs, each played from the start through the example's scenes as a player types them, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Collects everything written to the console during one test, which includes the "sound:
	/// &lt;clip name&gt;" lines that AudioSource prints. xUnit builds a new instance for each test,
	/// so each test starts with an empty record.
	/// </summary>
	readonly StringWriter sounds = new StringWriter();

	public GameTests() {
		// The prefs file sits in the working directory and would carry a high score from one test
		// into the next. File.Delete does not throw when the file is absent.
		File.Delete("playerprefs.txt");
		// Console output is process-wide, like the Host statics. This is one reason the assembly
		// turns off parallel tests.
		Console.SetOut(sounds);
		Restart();
	}

	// a new run of the program: the game's manager is new too
	static string Restart() {
		// Replaces the private static GameManager "instance" through reflection so that nothing
		// carries over from the last run. If that field is renamed, GetField returns null and
		// SetValue throws a NullReferenceException.
		typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new GameManager());
		return Program.Start();
	}

	/// <summary>
	/// Hands each line to Program.Step unchanged and returns the screen after the last one. With no
	/// lines it returns null.
	/// </summary>
	static string Play(params string[] aLines) {
		string theScreen = null;
		foreach (string theLine in aLines)
			theScreen = Program.Step(theLine);
		return theScreen;
	}

	/// <summary>
	/// Counts whole console lines that equal "sound: " plus the clip, so each PlayOneShot of that
	/// clip counts once.
	/// </summary>
	int Played(string aClip) {
		return sounds.ToString().Split('\n').Count(l => l == "sound: " + aClip);
	}

	static GameObject Player => GameManager.Singleton().playerObject;

	/// <summary>
	/// Single throws when there is no live EnemyController or more than one. Tests that kill the
	/// enemy therefore check Host.Live instead.
	/// </summary>
	static GameObject Enemy => Host.Live<EnemyController>().Single().gameObject;

	/// <summary>
	/// The GridClamper's clamped object is the body that sits on the grid, while the character's
	/// own transform moves freely.
	/// </summary>
	static Transform Body(GameObject aCharacter) {
		return aCharacter.GetComponent<GridClamper>().clampedObject.transform;
	}

	/// <summary>
	/// The name of the single Renderer under the body is the current animation frame. It throws if
	/// the body shows none, or shows several.
	/// </summary>
	static string Frame(GameObject aCharacter) {
		return Body(aCharacter).GetComponentsInChildren<Renderer>().Single().name;
	}

	/// <summary>
	/// Takes the rubble prefab from the first live DestroyableGround, so tests can spawn pixels
	/// without stomping.
	/// </summary>
	static GameObject Pixel() {
		return Host.Live<DestroyableGround>()[0].rubble.GetComponent<RubbleSpawner>().rubblePrefab;
	}

	[Fact]
	public void TitleShowsItsTextsAndHighScoreStartsLevelZeroWithNoScoreAndQuits() {
		// With the prefs file deleted, the title shows no high score line.
		Assert.Equal("screen: v 1.0 | (c) 2011 Sample Studio\n", Program.Show());
		PlayerPrefs.SetInt("highScore", 42);
		Assert.StartsWith("screen: high score: 42 | v 1.0 | (c) 2011 Sample Studio\n", Restart());
		// The saved score is set before the level starts, but the HUD below still reads score 0.
		GameManager.Singleton().savedScore = 7;
		Assert.DoesNotContain("health", Play("return", "0.45"));
		Assert.Equal(1, Played("start"));
		Assert.StartsWith("screen: health: 100 | pixels: 0 | score: 0\n", Play("0.1"));
		Restart();
		Play("escape");
		Assert.True(Host.quit);
	}

	[Fact]
	public void WalkingMovesOnTheGridTurnsTheShadowAndFramesAndFallsWhereTheGroundIsGone() {
		Play("return", "0.6");
		// One 0.2 s line with Vertical=1 carries the player to the grid point at z = 1.
		Assert.Contains("player 0 1\n", Play("0.2 Vertical=1"));
		Assert.Equal(1, Body(Player).position.z);
		// After walking along +z, the object's local forward points along world -x, to three
		// decimals.
		Assert.Equal(-1, Player.transform.TransformDirection(Vector3.forward).x, 3);
		ShadowSwitcher theShadows = Player.GetComponent<ShadowSwitcher>();
		Assert.True(theShadows.lookForwardShadowObject.GetComponent<Projector>().enabled);
		Assert.False(theShadows.lookRightShadowObject.GetComponent<Projector>().enabled);
		Assert.StartsWith("player walk", Frame(Player));
		Play("0.1");
		Assert.StartsWith("player idle", Frame(Player));
		Play("1 Horizontal=-1");
		Assert.True(theShadows.lookLeftShadowObject.GetComponent<Projector>().enabled);
		// After a second of walking left the player is below y = 0, so it has fallen off the
		// ground.
		Assert.True(Player.transform.position.y < 0);
	}

	[Fact]
	public void DashingRunsThreeTimesAsFastAndItsHitDamagesTheEnemyAndEndsIt() {
		Play("return", "0.6", "1.5", "Dash");
		Assert.True(Player.GetComponent<PlayerController>().dashParticles.emit);
		Assert.Equal(1, Played("dash"));
		Play("0.1");
		Assert.InRange(Player.transform.position.x, 1.4f, 1.8f);
		Play("0.3");
		Assert.Equal(10, Enemy.GetComponent<Damageable>().health);
		float theStop = Player.transform.position.x;
		Assert.InRange(theStop, 3, 4.5f);
		Play("0.7");
		// The x position is unchanged over 0.7 s, so the dash has ended and the player stands
		// still.
		Assert.Equal(theStop, Player.transform.position.x);
		Assert.False(Player.GetComponent<PlayerController>().dashParticles.emit);
	}

	[Fact]
	public void FiringTheSwordDamagesTheEnemyInReachLocksInputAndWaitsForItsCooldown() {
		Play("return", "0.6", "1.5", "0.7 Horizontal=1", "Fire1", "");
		Damageable theEnemy = Enemy.GetComponent<Damageable>();
		Assert.Equal(10, theEnemy.health);
		Assert.Contains("player 3.5 0\n", Play("0.5 Horizontal=-1"));
		Play("0.6", "Fire1", "");
		Assert.Equal(10, theEnemy.health);
		Play("0.4", "Fire1", "0.2");
		// The enemy is gone, so this checks Host.Live, because the Enemy property would throw.
		Assert.Empty(Host.Live<EnemyController>());
	}

	[Fact]
	public void StompingBreaksTheTilesInReachAfterItsAnimationAndWaitsForItsCooldown() {
		Play("return", "0.6", "Stomp", "");
		Assert.StartsWith("player stomp", Frame(Player));
		Play("0.3");
		// The stomp sound has not played 0.3 s in. It plays within the next 0.15 s, together with
		// five break sounds.
		Assert.Equal(0, Played("stomp"));
		Play("0.15");
		Assert.Equal(1, Played("stomp"));
		Assert.Equal(5, Played("break"));
		Assert.Equal(5, Host.Live<DestroyableGround>().Count(g => g.name == "lower tile"));
		Play("0.5");
		// Once the tiles are lowered, the player stands at y = 0 again.
		Assert.Equal(0, Player.transform.position.y, 3);
		// A second stomp half a second later plays no sound; one 0.6 s later does.
		Play("Stomp", "0.5");
		Assert.Equal(1, Played("stomp"));
		Play("0.6", "Stomp", "0.5");
		Assert.Equal(2, Played("stomp"));
	}

	[Fact]
	public void RubbleThatLandsNearThePlayerIsPulledInAndCollected() {
		Assert.Contains("pixels: 20 | score: 20\n", Play("return", "0.6", "Stomp", "3"));
		Assert.True(Played("pickup") > 0);
		Assert.Empty(Host.Live<RubblePixel>());
	}

	[Fact]
	public void EveryHundredthPixelHealsTen() {
		Play("return", "0.6");
		// Lays 100 pixels on a 10 by 10 grid with 0.2 spacing from (-1, -1). For example, n = 37
		// gives x = -1 + 7 * 0.2 = 0.4 and, by integer division, z = -1 + 3 * 0.2 = -0.4.
		for (int n = 0; n < 100; n++)
			UnityEngine.Object.Instantiate(Pixel(), new Vector3(-1 + n % 10 * 0.2f, 0.15f, -1 + n / 10 * 0.2f), Quaternion.identity);
		string theScreen = Play("2");
		Assert.Contains("pixels: 100 | score: 100\n", theScreen);
		// Exactly one "+10 health" text, since the count reaches 100 once.
		Assert.Single(theScreen.Split('\n'), l => l == "text: +10 health");
	}

	[Fact]
	public void RubbleLeftAloneShrinksAndGoesUnlessItsDeathIsCancelled() {
		Play("return", "0.6");
		var theLone = (GameObject)UnityEngine.Object.Instantiate(Pixel(), new Vector3(6, 0.15f, -2), Quaternion.identity);
		var theKept = (GameObject)UnityEngine.Object.Instantiate(Pixel(), new Vector3(-2, 0.15f, 3), Quaternion.identity);
		// Only the kept pixel has its death cancelled, so it keeps full scale while the lone one
		// shrinks.
		theKept.GetComponent<SelfDestructor>().cancelDeath = true;
		Play("3.5");
		Assert.InRange(theLone.transform.localScale.x, 0.4f, 0.6f);
		Assert.Equal(1, theKept.transform.localScale.x);
		Play("0.6");
		// As in Unity, a destroyed object tests false.
		Assert.False(theLone);
		Assert.True(theKept);
	}

	[Fact]
	public void WalkingIntoThePickupSwapsTheWeaponAndItsSpreadShotFiresAheadAndToBothSides() {
		string theScreen = Play("return", "0.6", "0.3 Vertical=-1");
		Assert.Contains("text: +500\n", theScreen);
		Assert.Contains("score: 500\n", theScreen);
		Assert.Equal(1, Played("pickup"));
		Assert.Empty(Host.Live<WeaponPickup>());
		Assert.Empty(Host.Live<MeleeWeapon>());
		Play("Fire1");
		// Host.Live returns components in the order their objects were made, so the expected array
		// also fixes the firing order: ahead, then right, then left. Only team 1 shots are
		// counted.
		var theWays = Host.Live<WeaponProjectile>().Where(p => p.team == 1).Select(p => (Math.Round(p.rigidbody.velocity.x), Math.Round(p.rigidbody.velocity.z)));
		Assert.Equal(new[] { (0.0, -5.0), (5.0, -5.0), (-5.0, -5.0) }, theWays);
	}

	[Fact]
	public void EnemiesWalkTheGridTowardThePlayerLineUpTurnAndFire() {
		Play("return", "0.6", "0.5");
		Assert.Equal(5, Enemy.transform.position.x);
		Assert.InRange(Enemy.transform.position.z, 1.7f, 1.9f);
		// A zero remainder means the enemy's body sits on the 0.5 grid, even while its object
		// moves freely.
		Assert.Equal(0, Body(Enemy).position.z % 0.5f);
		Assert.Equal(Enemy.transform.position.z, Host.Live<Shadow>().Single().transform.position.z);
		Play("1.5");
		Assert.InRange(Enemy.transform.position.z, 0, 0.5f);
		Assert.Equal(-1, Enemy.transform.TransformDirection(Vector3.forward).x, 3);
		Assert.Contains(Host.Live<WeaponProjectile>(), p => p.team == 2 && p.rigidbody.velocity.x < -4.9f);
	}

	[Fact]
	public void TheCannonChargesItsShotWhenThePlayerComesInRangeAndFiresItTheWayTheEnemyFaces() {
		Play("return", "0.6");
		// This only marks the level. Host.Frame kills every root object without keep and runs the
		// scene "1" only at the end of the next frame.
		Application.LoadLevel("1");
		Play("", "0.6 Horizontal=1");
		Assert.Equal(1, Played("cannon"));
		Assert.True(Enemy.transform.position.z > 0.5f);
		Assert.Contains(Host.Live<Renderer>(), r => r.name == "charging shot");
		Play("1");
		Assert.Equal(-5, Host.Live<WeaponProjectile>().Single(p => p.name == "cannon ball").rigidbody.velocity.x, 3);
		Assert.Contains("health: 90", Play("0.5"));
	}

	[Fact]
	public void HitsOfTheOtherTeamTakeHealthAndFlashRedAndAKilledEnemyLeavesItsDeathAndPoints() {
		Assert.Contains("health: 90 ", Play("return", "0.6", "2.5"));
		Play("0.7 Horizontal=1", "Fire1", "");
		Renderer[] theRenderers = Enemy.transform.GetComponentsInChildren<Renderer>();
		// Color defines no ==, so Assert.Equal falls back on field-by-field struct equality.
		Assert.All(theRenderers, r => Assert.Equal(Color.red, r.material.color));
		Play("0.1");
		Assert.All(theRenderers, r => Assert.Equal(Color.white, r.material.color));
		string theScreen = Play("1.5", "Fire1", "0.1");
		Assert.Contains("score: 100\ntext: +100\n", theScreen);
		Assert.DoesNotContain("enemy", theScreen);
		// After the kill only the death animation object is left, and it is gone once the
		// animation has played.
		Assert.Single(Host.Live<DestroyOnAnimFinished>());
		Play("0.5");
		Assert.Empty(Host.Live<DestroyOnAnimFinished>());
	}

	[Fact]
	public void ThePlayerDiesAtNoHealthSavesANewHighScoreAndTheGameOverScreenQuitsOrRestarts() {
		Play("return", "0.6", "Stomp", "2");
		// Steps up to 60 half-second lines until the death text shows. If it never shows, the
		// assertions below fail instead of this loop.
		for (int n = 0; n < 60 && !Play("0.5").Contains("text: x_x"); n++)
			;
		Assert.Contains("text: new high score!!!\n", Play("0.6"));
		Assert.Equal(20, PlayerPrefs.GetInt("highScore"));
		string theScreen = Play("2");
		Assert.StartsWith("screen: you died score: 20 | [restart] | [exit game]\n", theScreen);
		Play("click exit game");
		Assert.True(Host.quit);
		Host.quit = false;
		// After exit game sets Host.quit, the flag is cleared by hand, because Host.Reset is not
		// called here.
		Assert.StartsWith("screen: high score: 20 |", Play("click restart", ""));
		// rubble of a stomp just before death is still collected after the save: restart saves the score the screen shows
		Play("return", "0.6", "Stomp", "2", "17.6", "Stomp");
		for (int n = 0; n < 60 && !Play("0.5").Contains("text: x_x"); n++)
			;
		Assert.StartsWith("screen: you died score: 56 new high score! |", Play("3"));
		Assert.StartsWith("screen: high score: 56 |", Play("click restart", ""));
	}

	[Fact]
	public void KillingEveryEnemyWinsTheLevelThenTheGame() {
		Play("return", "0.6", "1.5", "0.7 Horizontal=1", "Fire1", "1.6", "Fire1");
		Assert.Contains("text: Level won!\n", Play("0.7"));
		// The next level starts with the score kept and the player at the origin.
		Assert.Contains("score: 100\nplayer 0 0\n", Play("3"));
		Assert.Single(Host.Live<RobotCannon>());
		Play("1.5", "0.7 Horizontal=1", "Fire1", "1.6", "Fire1");
		Assert.Contains("text: You won the game!\n", Play("0.7"));
		Assert.StartsWith("screen: you won the game! score: 200 |", Play("2.5"));
	}

	[Fact]
	public void PauseStopsTimeAndInputUntilPauseOrUnpause() {
		Play("return", "0.6");
		Assert.StartsWith("screen: paused | [unpause] | [restart] | [exit game] |", Play("Pause"));
		float theTime = Time.time;
		Assert.Contains("player 0 0\n", Play("1 Horizontal=1"));
		// Host.Frame adds timeScale / 60 to the time, so an unchanged Time.time means the time
		// scale was 0 for every one of those frames.
		Assert.Equal(theTime, Time.time);
		Assert.Contains("player 1 0\n", Play("Pause", "0.2 Horizontal=1"));
		Play("Pause", "click unpause");
		Assert.DoesNotContain("paused", Play(""));
		// Unpausing leaves fixedDeltaTime at the 0.02 the host sets on Reset.
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void TheHudShowsHealthPixelsAndScore() {
		Assert.StartsWith("screen: health: 100 | pixels: 0 | score: 500\n", Play("return", "0.6", "0.3 Vertical=-1"));
	}

	[Fact]
	public void ExitGameOnThePauseScreenSavesTheScoreWhereTheTitleReadsIt() {
		Play("return", "0.6");
		GameManager.Singleton().savedScore = 50;
		Play("Pause", "click exit game");
		Assert.True(Host.quit);
		Assert.StartsWith("screen: high score: 50 |", Restart());
	}

	[Fact]
	public void OnADiagonalTheBodyHoldsUntilBothCoordinatesReachTheNextGridPoint() {
		Play("return", "0.6", "0.1333 Horizontal=1", "0.05 Horizontal=1 Vertical=1");
		// After the diagonal step the body has reached x = 0.5 but stays at z = 0. It moves to (1,
		// 0.5) only when both coordinates reach the next grid point.
		Assert.Equal((0.5f, 0f), (Body(Player).position.x, Body(Player).position.z));
		Play("0.05 Horizontal=1 Vertical=1");
		Assert.Equal((1f, 0.5f), (Body(Player).position.x, Body(Player).position.z));
	}

	[Fact]
	public void AnAnimationIndexOutOfRangeIsIgnored() {
		Play("return", "0.6");
		// Index 3 and index -1 are both past the animation list, and neither changes the idle
		// frame.
		Player.GetComponent<AnimationPlayer>().PlayAnimation(3);
		Player.GetComponent<AnimationPlayer>().PlayAnimation(-1);
		Play("");
		Assert.StartsWith("player idle", Frame(Player));
	}

	[Fact]
	public void NegativeDamageTakesNoHealthAndNoFlash() {
		Play("return", "0.6");
		Damageable theEnemy = Enemy.GetComponent<Damageable>();
		theEnemy.StartCoroutine(theEnemy.TakeDamage(-5));
		Play("");
		// Health stays at its starting 20 and no renderer turns red.
		Assert.Equal(20, theEnemy.health);
		Assert.All(Enemy.transform.GetComponentsInChildren<Renderer>(), r => Assert.Equal(Color.white, r.material.color));
	}
}
