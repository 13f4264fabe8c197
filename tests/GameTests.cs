/*
 * These xUnit tests play the example's level through Program.Run, the same entry point the
 * standard-input commands use. Each test class derives from LevelTest, whose constructor captures
 * the console, resets the ad stub, turns off real-time sleeping and reloads the level. Assertions
 * read positions, velocities and sprites through GameObject.Find, and count lines written to the
 * console. Parallel runs are disabled because the console, the object list, PlayerPrefs and Time
 * are all static and shared.
 */
using System;
using System.IO;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Loads the example's level afresh for each test and keeps what reaches the console.</summary>
public abstract class LevelTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test starts with an empty capture.
	/// </summary>
	StringWriter console = new StringWriter ();

	protected LevelTest ()
	{
		// The redirection is global and stays in place after the test.
		Console.SetOut (console);
		// NoFill is static, so a test that sets it must not leak its value into the next test.
		AdRequest.NoFill = false;
		Program.RealTime = false;
		Program.Load ();
	}

	protected string Output { get { return console.ToString (); } }
	/// <summary>
	/// Counts occurrences: "x sound: cannon y sound: cannon" splits into three pieces, which gives
	/// 2.
	/// </summary>
	protected int Count (string text) { return Output.Split (text).Length - 1; }
	protected static GameObject Find (string name) { return GameObject.Find (name); }
	protected static T Get<T> (string name) { return Find (name).GetComponent<T> (); }
	protected static Vector3 Position (string name) { return Find (name).transform.position; }
	protected static Vector2 Velocity (string name) { return Get<Rigidbody2D> (name).velocity; }
	/// <summary>
	/// Reads the Image, so it works only for the UI controls A, B and DPad.
	/// </summary>
	protected static string Sprite (string name) { return Get<Image> (name).sprite.name; }
	/// <summary>
	/// Moves the player instantly. Enemies start by distance, so this is how a test brings one to
	/// life.
	/// </summary>
	protected static void MovePlayer (float x) { Find ("Player").transform.position = new Vector3 (x, 0, 0); }

	protected static void Run (params string[] lines)
	{
		foreach (string line in lines) {
			Program.Run (line);
		}
	}
}

public class TouchControlTests : LevelTest
{
	[Fact]
	public void BJumpsOncePerPressAndSlidingSwitchesBetweenJumpAndShot ()
	{
		// The first wait lets Awake and Start run before any touch arrives, because Load only
		// builds objects.
		Run ("wait 0.1", "down B", "wait 0.1");
		Assert.True (Velocity ("Player").y > 0);
		Assert.Equal ("B pressed", Sprite ("B"));
		Run ("wait 1");
		// After a second the jump has ended, and PlayerController snaps the player back to the
		// height where the jump began.
		Assert.Equal (0, Position ("Player").y);
		Assert.Equal (0, Velocity ("Player").y);
		// "enter A" is the finger sliding from B onto A: the test expects a shot and the pressed
		// sprite to move from B to A.
		Run ("enter A", "wait 0.1");
		Assert.NotNull (Find ("Bullet"));
		Assert.Equal ("A pressed", Sprite ("A"));
		Assert.Equal ("B idle", Sprite ("B"));
		Run ("enter B", "wait 0.1");
		Assert.True (Velocity ("Player").y > 0);
		Run ("up B");
		Assert.Equal ("A idle", Sprite ("A"));
		Assert.Equal ("B idle", Sprite ("B"));
	}

	[Fact]
	public void AShootsOncePerPressAndRunsFastUntilFourTenthsOfASecondAfterRelease ()
	{
		// The touch at (200, 150) is right of the pad's centre, so the player walks right; holding
		// A raises the speed to runSpeed 8.
		Run ("wait 0.1", "down DPad 200 150", "down A", "wait 0.5");
		// Renaming the first shot means a later Find("Bullet") sees only new shots. The null check
		// below proves no second shot fired while A was held.
		Find ("Bullet").name = "First shot";
		Assert.Equal (8, Velocity ("Player").x);
		Run ("up A", "wait 0.3");
		Assert.Null (Find ("Bullet"));
		// Fast running lasts after release: still 8 at 0.3 s, and back to walkSpeed 5 by 0.5 s.
		Assert.Equal (8, Velocity ("Player").x);
		Run ("wait 0.2");
		Assert.Equal (5, Velocity ("Player").x);
		// A new press inside that span keeps the fast run going and fires a fresh shot.
		Run ("down A", "wait 0.1", "up A", "wait 0.2", "down A", "wait 0.4");
		Assert.NotNull (Find ("Bullet"));
		Assert.Equal (8, Velocity ("Player").x);
	}

	[Fact]
	public void DPadWalksEachWaySquatsLowAndStopsOnRelease ()
	{
		Run ("wait 0.1", "down DPad 200 150", "wait 0.1");
		Assert.Equal (5, Velocity ("Player").x);
		Assert.Equal ("pad right", Sprite ("DPad"));
		Run ("drag DPad 100 150", "wait 0.1");
		Assert.Equal (-5, Velocity ("Player").x);
		Assert.Equal ("pad left", Sprite ("DPad"));
		// The touch at (150, 70) is 80 units below the centre, so the player squats. Dragging
		// right afterwards still keeps the pad pointing down and the player still.
		Run ("up DPad", "down DPad 150 70", "drag DPad 200 150", "wait 0.1");
		Assert.Equal (0, Velocity ("Player").x);
		Assert.Equal ("pad down", Sprite ("DPad"));
		Assert.Equal ("player squatting", Get<SpriteRenderer> ("Player").sprite.name);
		// Release returns the pad to its normal sprite and the player to the stand sprite.
		Run ("up DPad", "wait 0.1");
		Assert.Equal (0, Velocity ("Player").x);
		Assert.Equal ("pad", Sprite ("DPad"));
		Assert.Equal ("player", Get<SpriteRenderer> ("Player").sprite.name);
	}
}

public class AdTests : LevelTest
{
	// The manager times interstitials by the device's clock.
	static void PassSeconds (double seconds)
	{
		// The field is looked up by name, so renaming it in AdmobAdManager breaks every ad test.
		// Moving the time back by n seconds acts as if n seconds of device time had passed.
		FieldInfo next = typeof (AdmobAdManager).GetField ("nextInterstitialTime", BindingFlags.NonPublic | BindingFlags.Instance);
		next.SetValue (AdmobAdManager.instance, ((DateTime)next.GetValue (AdmobAdManager.instance)).AddSeconds (-seconds));
	}

	[Fact]
	public void InterstitialLoadsOnceAndShowsOnlyAMinuteAfterWakingAndClosing ()
	{
		// The test expects one load only: the second request arrives while the first is pending,
		// and the third after an ad is ready.
		Run ("wait 0.1", "call Ads RequestInterstitial", "call Ads RequestInterstitial", "wait 0.1", "call Ads RequestInterstitial");
		Assert.Equal (1, Count ("Request interstitial"));
		Run ("call Ads ShowInterstitial");
		// Less than a minute has passed since the manager woke, so nothing is shown.
		Assert.Equal (0, Count ("Show interstitial"));
		PassSeconds (60);
		// The close arrives at the end of the next frame and starts a new minute, so the second
		// show in this line is held back.
		Run ("call Ads ShowInterstitial", "wait 0.1", "call Ads RequestInterstitial", "wait 0.1", "call Ads ShowInterstitial");
		Assert.Equal (1, Count ("Show interstitial"));
		Assert.Equal (1, Count ("interstitial closed"));
		PassSeconds (60);
		Run ("call Ads ShowInterstitial");
		Assert.Equal (2, Count ("Show interstitial"));
	}

	[Fact]
	public void FailedLoadLetsTheNextRequestTryAgainAndASecondManagerDestroysItself ()
	{
		// The stub reads NoFill when LoadAd is called and reports the failure at the end of the
		// next frame.
		AdRequest.NoFill = true;
		Run ("wait 0.1", "call Ads RequestInterstitial", "wait 0.1");
		AdRequest.NoFill = false;
		Run ("call Ads RequestInterstitial", "wait 0.1");
		Assert.Equal (1, Count ("interstitial load fail"));
		Assert.Equal (1, Count ("interstitial loaded"));
		// The second manager is expected to remove itself once its Awake runs in the next frame,
		// leaving the first in place.
		new GameObject ("Ads2").AddComponent<AdmobAdManager> ();
		Run ("wait 0.1");
		Assert.Null (Find ("Ads2"));
		Assert.NotNull (Find ("Ads"));
	}

	[Fact]
	public void RewardedVideoPlaysOnLoadAndItsRewardPushesTheNextInterstitial ()
	{
		// "wait 0.02" is one frame, enough for the rewarded video to load and, as the test
		// expects, play at once.
		Run ("wait 0.1", "call Ads RequestInterstitial", "call Ads RequestRewardedVideo", "call Ads RequestRewardedVideo", "wait 0.02");
		PassSeconds (60);
		Run ("wait 0.1", "call Ads ShowInterstitial");
		// The reward is expected to push the next interstitial back, so even after PassSeconds(60)
		// none is shown.
		Assert.Matches ("(?s)video loaded.*video show.*give reward.*video closed", Output);
		Assert.Equal (0, Count ("Show interstitial"));
		Run ("call Ads RequestRewardedVideo");
		// The duplicate request made while the first video was loading is not counted, so this
		// second real request gives 2.
		Assert.Equal (2, Count ("Request rewarded video"));
	}
}

public class AnalyticsTests : LevelTest
{
	[Fact]
	public void EveryHelperCallReachesAnalyticsWithItsFields ()
	{
		GAHelper.StartSession ();
		GAHelper.LogEvent ("Menu");
		GAHelper.LogEvent ("Menu", "Play");
		GAHelper.LogEvent ("Menu", "Play", "Level 3");
		GAHelper.LogEvent ("Coins", 7);
		GAHelper.LogTiming ("Level Time", 1500, "Level 3", "Finished");
		Assert.Contains ("hit: session start", Output);
		Assert.Contains ("hit: event category=Menu action=  label= value=0", Output);
		Assert.Contains ("hit: event category=Menu action=Play label= value=0", Output);
		Assert.Contains ("hit: event category=Menu action=Play label=Level 3 value=0", Output);
		Assert.Contains ("hit: event category=Coins action=  label=  value=7", Output);
		Assert.Contains ("hit: timing category=Level Time interval=1500 name=Level 3 label=Finished", Output);
	}
}

public class EnemyTests : LevelTest
{
	[Fact]
	public void BeeMovesUpAndBackUntilShot ()
	{
		// With the player at 0, the Bee at x 12 is beyond the start distance and stays at y 1.
		Run ("wait 1");
		Assert.Equal (1, Position ("Bee").y);
		// At x 5, the player is 7 units from the Bee, inside the 9.8-unit start distance.
		MovePlayer (5);
		Run ("wait 3.1");
		Assert.Equal (2, Position ("Bee").y, 1);
		Run ("wait 3");
		Assert.Equal (1, Position ("Bee").y, 1);
		Run ("wait 3");
		Assert.Equal (2, Position ("Bee").y, 1);
		// After the contact tagged Bullet, the Bee's height no longer changes.
		Run ("wait 1.5", "trigger Bee Bullet");
		float y = Position ("Bee").y;
		Run ("wait 2");
		Assert.Equal (y, Position ("Bee").y);
	}

	[Fact]
	public void BirdTurnsOnceAtEachEndOfItsBeat ()
	{
		// The player at 10 is 6 units from the Bird at 16, so the Bird starts.
		MovePlayer (10);
		Run ("wait 0.02");
		EnemyControllerBase bird = Get<EnemyControllerBase> ("Bird");
		int turns = 0;
		bool flipped = false;
		float left = 16, right = 0;
		// Each "wait 0.02" rounds to one 1/60-second frame, so the 360 frames cover 6 seconds.
		for (int frame = 0; frame < 360; frame++) {
			Run ("wait 0.02");
			left = Math.Min (left, Position ("Bird").x);
			right = Math.Max (right, Position ("Bird").x);
			if (bird.isFlipped () != flipped) {
				flipped = !flipped;
				turns++;
			}
		}
		// Over those 6 seconds the Bird turns exactly twice and ranges from about x 11 to x 16.
		Assert.Equal (2, turns);
		Assert.InRange (left, 10.9f, 11);
		Assert.InRange (right, 16, 16.1f);
	}

	[Fact]
	public void CactusRisesOnlyWhileThePlayerIsMoreThanThreeUnitsAway ()
	{
		// At x 12 the player is 8 units from the Cactus at 20, so it starts. At x 19 the player is
		// 1 unit away, inside 3 units, so the Cactus stays at y -2.
		MovePlayer (12);
		Run ("wait 6");
		Assert.Equal (0, Position ("Cactus").y, 2);
		Run ("wait 3.8");
		Assert.Equal (-2, Position ("Cactus").y, 2);
		MovePlayer (19);
		Run ("wait 6");
		Assert.Equal (-2, Position ("Cactus").y, 2);
	}

	[Fact]
	public void CannonBallFliesLeftSpinningAndSoundsOnlyNearTheCamera ()
	{
		Run ("wait 1");
		Assert.Equal (1, Count ("sound: cannon"));
		// Within the second the ball went from x 6 to x -4. The test also expects it to be
		// destroyed by 1.6 s.
		Assert.Equal (-4, Position ("CannonBall").x, 2);
		Assert.Equal (295, Find ("CannonBall").transform.eulerAngles.z);
		Run ("wait 0.6");
		Assert.Null (Find ("CannonBall"));

		// At x 30 the ball lies outside the camera's view: the camera sits at the origin with a
		// half width of 5 × 16/9 ≈ 8.9. So no sound is expected.
		GameObject far = new GameObject ("FarBall");
		far.transform.position = new Vector3 (30, 0, 0);
		far.AddComponent<Rigidbody2D> ();
		far.AddComponent<SpriteRenderer> ();
		far.AddComponent<EnemyCannonBall> ().audioClip = new AudioClip { name = "far cannon" };
		Run ("wait 0.1");
		Assert.Equal (0, Count ("far cannon"));
		Assert.Null (Find ("FarBall"));
	}

	[Fact]
	public void ChainTurnsAtARandomSpeedOrAtRotateAngleWhenStatic ()
	{
		Run ("wait 0.5");
		// The Chain has not started yet, so its angle is still 0.
		Assert.Equal (0, Find ("Chain").transform.eulerAngles.z);
		MovePlayer (20);
		Run ("wait 1");
		float z = Find ("Chain").transform.eulerAngles.z;
		// Taking the smaller of z and 360 − z accepts either turning direction, between about 50
		// and 79 degrees.
		Assert.InRange (Math.Min (z, 360 - z), 49.9f, 79.1f);

		// Reloading inside the test rebuilds the level, so the Chain found next is the new one.
		Program.Load ();
		Get<EnemyChain> ("Chain").StaticSpeed = true;
		Get<EnemyChain> ("Chain").rotateAngle = 30;
		MovePlayer (20);
		Run ("wait 1");
		// A turn of −30 degrees reads 330, because the stub's eulerAngles setter keeps z between 0
		// and 360.
		Assert.Equal (330, Find ("Chain").transform.eulerAngles.z, 1);
	}
}

public class BossTests : LevelTest
{
	[Fact]
	public void JumpingBossLeapsEveryFourAndAHalfSecondsTheWayItFaces ()
	{
		// The player at 32 is 8 units from Boss2 at 40, inside the start distance.
		MovePlayer (32);
		Run ("wait 1.6");
		Assert.Equal ("Boss2 jump 1", Get<SpriteRenderer> ("Boss2").sprite.name);
		Assert.Equal (Vector2.zero, Velocity ("Boss2"));
		Assert.Equal (1, Count ("sound: Boss2 fight"));
		Run ("wait 0.5");
		// The boss leaps at (−10, 10) while facing left; after Flip the test expects (10, 10).
		Assert.Equal (new Vector2 (-10, 10), Velocity ("Boss2"));
		Assert.Equal (1, Count ("sound: Boss2 jump"));
		// A contact tagged Physics on the feet object stands in for the landing.
		Run ("trigger Boss2Feet Physics", "wait 0.3");
		Assert.Equal (1, Count ("sound: Boss2 ground"));
		Assert.StartsWith ("Boss2 walk", Get<SpriteRenderer> ("Boss2").sprite.name);
		Get<EnemyControllerBase> ("Boss2").Flip ();
		Run ("wait 4.3");
		Assert.Equal (2, Count ("sound: Boss2 fight"));
		Assert.Equal (new Vector2 (10, 10), Velocity ("Boss2"));
	}

	[Fact]
	public void SwingingBossSwingsAlongItsArcEachWayAfterFourSeconds ()
	{
		MovePlayer (52);
		Run ("wait 3.9");
		Assert.Equal (60, Position ("Boss6").x);
		Assert.Equal (0, Count ("sound: Boss6 swing"));
		Run ("wait 1.117");
		Assert.Equal (1, Count ("sound: Boss6 swing"));
		// After the first swing the boss is expected 350/32 ≈ 10.9 units left of and below its
		// start.
		Assert.Equal (60 - 350 / 32f, Position ("Boss6").x, 1);
		Assert.Equal (4 - 350 / 32f, Position ("Boss6").y, 1);
		Assert.False (Get<EnemyControllerBase> ("Boss6").isFlipped ());
		Run ("wait 1.1");
		Assert.Equal (60 - 700 / 32f, Position ("Boss6").x, 1);
		Assert.True (Get<EnemyControllerBase> ("Boss6").isFlipped ());
		Run ("wait 6");
		Assert.Equal (2, Count ("sound: Boss6 swing"));
		Assert.Equal (60, Position ("Boss6").x, 1);
		Run ("wait 2", "trigger Boss6 Bullet");
		Vector3 stopped = Position ("Boss6");
		Run ("wait 1");
		Assert.Equal (stopped, Position ("Boss6"));
	}

	[Fact]
	public void BossFightStopsTheTimerAndTheBossDeathFinishesTheLevelOrTheGame ()
	{
		Run ("wait 1");
		MovePlayer (32);
		Run ("wait 2");
		Assert.Equal (1, Count ("sound: boss music"));
		// Killing Boss2 is expected to mute the music and play the level-clear sound at once, and
		// to change the controls and menus only 3 seconds later.
		Run ("trigger Boss2 Bullet", "wait 0.1");
		Assert.True (Get<AudioSource> ("Music").mute);
		Assert.Equal (1, Count ("sound: level clear"));
		Assert.True (Find ("DPad").activeSelf);
		Run ("wait 3");
		Assert.False (Find ("DPad").activeSelf);
		Assert.False (Find ("A").activeSelf);
		Assert.True (Find ("LevelFinishedMenu").activeSelf);
		Assert.False (Find ("GameFinishedMenu").activeSelf);
		// The expected unlock key is the prefix followed by 41.
		Assert.Equal (1, PlayerPrefs.GetInt (StaticStrings.PrefsUnlockedLevels + 41));
		// The pattern accepts 1000 to 1099 ms, the time the level ran before the boss fight
		// stopped the timer.
		Assert.Matches ("interval=10[0-9][0-9] name=Level 25 label=Level Finished", Output);

		// Boss6 is the final boss, so its death shows the game-finished menu instead.
		Program.Load ();
		MovePlayer (52);
		Run ("wait 0.1", "trigger Boss6 Bullet", "wait 3.1");
		Assert.True (Find ("GameFinishedMenu").activeSelf);
		Assert.False (Find ("LevelFinishedMenu").activeSelf);
	}
}

public class StartTests : LevelTest
{
	[Fact]
	public void CommandsFromStandardInputDriveTheLevel ()
	{
		// Main calls Load itself and returns when the reader runs out of lines. Half a second at 5
		// units per second puts the player at x 2.5.
		Console.SetIn (new StringReader ("down DPad 200 150\nwait 0.5\nshow Player\nshow Nobody\n"));
		Program.Main ();
		Assert.Contains ("Player: position (2.5, 0), rotation 0, velocity (5, 0), sprite player, active", Output);
		Assert.Contains ("Nobody: destroyed or not in the level", Output);
	}
}
