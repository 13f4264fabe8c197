using UnityEngine;

/// <summary>
/// The level's singleton: scripts reach the player, the music and the menus through Instance.
/// </summary>
public class GameManager : MonoBehaviour {
	public static GameManager Instance;
	static bool sessionStarted;

	public GameObject player;
	public MusicManager MusicManager;
	public GameMenusController gameMenusController;
	public int CurrentLevel = 1;

	[HideInInspector]
	public PlayerController playerController;
	/// <summary>
	/// The camera's view width in world units.
	/// </summary>
	[HideInInspector]
	public float cameraWidth;

	void Awake ()
	{
		Instance = this;
		playerController = player.GetComponent<PlayerController> ();
		cameraWidth = Camera.main.orthographicSize * 2 * Camera.main.aspect;

		// The analytics session starts once per app start, not once per level.
		if (!sessionStarted) {
			sessionStarted = true;
			GAHelper.StartSession ();
		}
	}
}
