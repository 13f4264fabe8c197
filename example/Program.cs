// The start: does the Unity host's part. It loads one level's objects as Unity would load the scene,
// with blank placeholder sprites and clips, then runs the commands read from standard input, one a
// line (see README.md).
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Stands in for the engine's host. Load wipes every object and builds the level by hand, setting
/// each script's fields the way the scene would. Main runs one frame so that Awake and Start
/// happen, then reads input. Run splits each line into words. "wait" advances whole 1/60-second
/// frames through PlayerLoop. The other commands look up the named object with GameObject.Find and
/// deliver a pointer event, a SendMessage call, a tagged trigger contact or a printed state line.
/// Load, Run and RealTime are public so that the tests can rebuild the level, drive it and skip the
/// sleeping.
/// </summary>
public static class Program
{
	/// <summary>Whether wait runs its frames in real time; the tests run them at once.</summary>
	public static bool RealTime = true;

	public static void Main ()
	{
		Load ();
		// Unity runs the level's first frame before any touch arrives.
		PlayerLoop.Frame (1 / 60f);
		string line;
		// The loop ends when standard input runs out, because ReadLine then returns null.
		while ((line = Console.ReadLine ()) != null) {
			Run (line);
		}
	}

	public static void Load ()
	{
		// Destroys every object left from an earlier Load, so GameObject.Find in Run and in the
		// tests only reaches the new level's objects.
		PlayerLoop.Clear ();
		new GameObject ("Camera").AddComponent<Camera> ();

		GameObject player = Place ("Player", 0, 0);
		PlayerController playerController = player.AddComponent<PlayerController> ();
		playerController.standSprite = Sprites ("player") [0];
		playerController.squatSprite = Sprites ("player squatting") [0];
		// The player shows the stand sprite until Squat swaps in the squatting one.
		player.GetComponent<SpriteRenderer> ().sprite = playerController.standSprite;

		GameObject music = new GameObject ("Music");
		music.AddComponent<AudioSource> ();
		MusicManager musicManager = music.AddComponent<MusicManager> ();
		musicManager.levelMusic = Clip ("level music");
		musicManager.bossMusic = Clip ("boss music");
		musicManager.levelClearSound = Clip ("level clear");

		ABButtonsController buttons = new GameObject ("AB").AddComponent<ABButtonsController> ();
		buttons.A_Button = Button ("A", true, buttons);
		buttons.B_Button = Button ("B", false, buttons);
		// In each pair, index 0 is the idle sprite and index 1 the pressed one.
		buttons.A_Sprites = Sprites ("A idle", "A pressed");
		buttons.B_Sprites = Sprites ("B idle", "B pressed");

		// The D-pad's centre is at screen point (150, 150).
		GameObject dPad = new GameObject ("DPad");
		// The stub's RectTransformUtility subtracts this position from a touch, so a touch at
		// screen point (200, 150) lands 50 units right of the centre.
		dPad.transform.position = new Vector3 (150, 150, 0);
		dPad.AddComponent<RectTransform> ();
		dPad.AddComponent<Image> ();
		DPadTouchController pad = dPad.AddComponent<DPadTouchController> ();
		// The order of the names fixes the indexes used below: 0 normal, 1 left, 2 right, 3 down.
		Sprite[] padSprites = Sprites ("pad", "pad left", "pad right", "pad down");
		pad.normalSprite = padSprites [0];
		pad.leftArrow = padSprites [1];
		pad.rightArrow = padSprites [2];
		pad.downArrow = padSprites [3];

		GameMenusController menus = new GameObject ("Menus").AddComponent<GameMenusController> ();
		// HideMainGUI deactivates exactly these three controls.
		menus.mainGUI = new [] { buttons.A_Button, buttons.B_Button, dPad };
		menus.levelFinishedMenu = new GameObject ("LevelFinishedMenu");
		menus.gameFinishedMenu = new GameObject ("GameFinishedMenu");
		// Both menus start inactive, so the first frame gives them no Awake or Start;
		// LevelFinished later activates one of them.
		menus.levelFinishedMenu.SetActive (false);
		menus.gameFinishedMenu.SetActive (false);

		GameManager gameManager = new GameObject ("GameManager").AddComponent<GameManager> ();
		gameManager.player = player;
		gameManager.MusicManager = musicManager;
		gameManager.gameMenusController = menus;
		// The timing hit names the level from this number, as "Level 25".
		gameManager.CurrentLevel = 25;

		new GameObject ("Ads").AddComponent<AdmobAdManager> ();

		// Enemies start once the player is within 0.55 camera widths (9.8 units) of them.
		Place ("CannonBall", 6, 2).AddComponent<EnemyCannonBall> ().audioClip = Clip ("cannon");
		// The arguments are name, x, y and walking speed; a speed of 0 leaves the base script's
		// walk at rest.
		Enemy<EnemyBee> ("Bee", 12, 1, 0);
		Enemy<EnemyBird> ("Bird", 16, 3, 2);
		Enemy<EnemyCactus> ("Cactus", 20, -2, 0).moveYDistance = 2;
		Enemy<EnemyChain> ("Chain", 24, 2, 0);

		EnemyBoss2 boss2 = Enemy<EnemyBoss2> ("Boss2", 40, 0, 1);
		boss2.jumpSprites = Sprites ("Boss2 jump 1", "Boss2 jump 2");
		boss2.jumpClip = Clip ("Boss2 jump");
		boss2.fightClip = Clip ("Boss2 fight");
		boss2.groundClip = Clip ("Boss2 ground");
		boss2.gameObject.AddComponent<EnemyBossBase> ();
		// A separate object at the boss's feet passes its trigger contacts on to the boss through
		// mainEnemy.
		Place ("Boss2Feet", 40, -1).AddComponent<EnemyBossTrigger> ().mainEnemy = boss2.gameObject;

		EnemyBoss6 boss6 = Enemy<EnemyBoss6> ("Boss6", 60, 4, 0);
		boss6.clip = Clip ("Boss6 swing");
		// Of the two bosses, only Boss6 is marked as the final boss.
		boss6.gameObject.AddComponent<EnemyBossBase> ().isFinalBoss = true;
	}

	/// <summary>
	/// Every placed object gets a Rigidbody2D, which the stub moves by its velocity each frame, and
	/// a SpriteRenderer, which Show reads.
	/// </summary>
	static GameObject Place (string name, float x, float y)
	{
		GameObject o = new GameObject (name);
		o.transform.position = new Vector3 (x, y, 0);
		o.AddComponent<Rigidbody2D> ();
		o.AddComponent<SpriteRenderer> ();
		return o;
	}

	/// <summary>
	/// The sound, the base script and its two walk sprites are added before T, so T's own lookups
	/// can find them. In the stub, Awake runs in the order the components were added.
	/// </summary>
	static T Enemy<T> (string name, float x, float y, float velocity) where T : Component, new ()
	{
		GameObject enemy = Place (name, x, y);
		enemy.AddComponent<AudioSource> ().clip = Clip (name + " sound");
		EnemyControllerBase baseScript = enemy.AddComponent<EnemyControllerBase> ();
		baseScript.movementVelocity = velocity;
		baseScript.walkSprites = Sprites (name + " walk 1", name + " walk 2");
		return enemy.AddComponent<T> ();
	}

	static GameObject Button (string name, bool aButton, ABButtonsController main)
	{
		GameObject button = new GameObject (name);
		button.AddComponent<Image> ();
		AB_ButtonClick click = button.AddComponent<AB_ButtonClick> ();
		click.AButton = aButton;
		click.AB_ButtonMain = main.gameObject;
		return button;
	}

	static Sprite[] Sprites (params string[] names)
	{
		// The placeholder sprites carry only a name, which Show and the tests read.
		return Array.ConvertAll (names, name => new Sprite { name = name });
	}

	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	public static void Run (string line)
	{
		// Removing empty entries lets extra spaces pass. Lines with fewer than two words, blank
		// ones included, are ignored.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length < 2) {
			return;
		}
		if (w [0] == "wait") {
			// The duration is rounded to whole frames. "wait 0.5" gives 30 frames, "wait 0.02"
			// gives Math.Round(1.2) = 1 frame, and "wait 0.005" gives none.
			for (int frames = (int)Math.Round (Number (w [1]) * 60); frames > 0; frames--) {
				PlayerLoop.Frame (1 / 60f);
				if (RealTime) {
					// 1000 / 60 is integer division, so each frame sleeps 16 ms.
					Thread.Sleep (1000 / 60);
				}
			}
			return;
		}
		// Only the first object with exactly this name is found; destroyed objects are never
		// found.
		GameObject target = GameObject.Find (w [1]);
		if (target == null) {
			Console.WriteLine (w [1] + ": destroyed or not in the level");
			return;
		}
		// The position is set only when both x and y are given; otherwise it stays (0, 0).
		PointerEventData touch = new PointerEventData { position = w.Length > 3 ? new Vector2 (Number (w [2]), Number (w [3])) : Vector2.zero };
		switch (w [0]) {
		case "down":
			Touch<IPointerDownHandler> (target, handler => handler.OnPointerDown (touch));
			break;
		case "up":
			Touch<IPointerUpHandler> (target, handler => handler.OnPointerUp (touch));
			break;
		case "enter":
			Touch<IPointerEnterHandler> (target, handler => handler.OnPointerEnter (touch));
			break;
		case "drag":
			Touch<IDragHandler> (target, handler => handler.OnDrag (touch));
			break;
		case "call":
			// The third word names the method; the stub's SendMessage calls it, public or private,
			// on each component that has it.
			target.SendMessage (w [2]);
			break;
		case "trigger":
			// The contact's tag is the third word, so "trigger Bee Bullet" reaches
			// OnTriggerEnter2D as a shot would. The contact is destroyed right after delivery.
			GameObject other = new GameObject ("Contact") { tag = w [2] };
			target.SendMessage ("OnTriggerEnter2D", other.AddComponent<Collider2D> ());
			UnityEngine.Object.Destroy (other);
			break;
		case "show":
			Show (target);
			break;
		default:
			Console.WriteLine ("unknown command: " + line);
			break;
		}
	}

	/// <summary>Touches reach only active objects, as the EventSystem's raycasts do.</summary>
	static void Touch<T> (GameObject target, Action<T> deliver)
	{
		if (target.activeSelf) {
			// Each component that implements the interface gets the event, in the order the
			// components were added. Only the target's own active flag is checked.
			foreach (T handler in target.GetComponents<T> ()) {
				deliver (handler);
			}
		}
	}

	static void Show (GameObject target)
	{
		Rigidbody2D body = target.GetComponent<Rigidbody2D> ();
		SpriteRenderer render = target.GetComponent<SpriteRenderer> ();
		Image image = target.GetComponent<Image> ();
		// The SpriteRenderer's sprite is taken first and the UI Image's sprite second.
		Sprite sprite = render != null ? render.sprite : image != null ? image.sprite : null;
		// Prints, for example, "Player: position (2.5, 0), rotation 0, velocity (5, 0), sprite
		// player, active".
		Console.WriteLine (target.name + ": position " + target.transform.position
			+ ", rotation " + target.transform.eulerAngles.z.ToString ("0.#", CultureInfo.InvariantCulture)
			+ ", velocity " + (body != null ? body.velocity.ToString () : "none")
			+ ", sprite " + (sprite != null ? sprite.name : "none")
			+ (render != null && render.flipX ? ", flipped" : "")
			+ (target.activeSelf ? ", active" : ", inactive"));
	}

	static float Number (string text)
	{
		// The invariant culture makes "0.5" parse the same way under any locale. Text that is not
		// a number throws.
		return float.Parse (text, CultureInfo.InvariantCulture);
	}
}
