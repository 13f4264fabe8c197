/*
 * Handles a boss's start and death through its EnemyControllerBase. On start, it plays the
 * attached audio, stops the player's timer and switches to boss music, doing this once. On death,
 * it stops that audio, sets the die animation speed, mutes music, plays the level-clear sound and
 * ends the level after showFinishSceneWithDelay seconds.
 */
using UnityEngine;

public class EnemyBossBase : MonoBehaviour {
	public bool isFinalBoss = false;
	public float dieAnimationSpeed = 0.15f;
	public float showFinishSceneWithDelay = 3f;
	EnemyControllerBase baseScript;
	bool started;
	bool levelClearShowed;
	bool TimerStop;
	AudioSource audioSource;

	// Use this for initialization
	void Start () {
		baseScript = GetComponent<EnemyControllerBase> ();
		audioSource = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.timeScale == 0) {
			return;
		}


		if (started == false && baseScript.isDead ()) {
			if (audioSource != null) {
				audioSource.Stop ();
			}
			
			started = true;
			baseScript.animationSpeed = dieAnimationSpeed;
			GameManager.Instance.MusicManager.MuteMusic (true);
			GameManager.Instance.MusicManager.PlayLevelClearSound ();
			Invoke ("BossKilled", showFinishSceneWithDelay);
		}

		// TimerStop makes this block run only on the first frame after the boss starts.
		if (baseScript.Started () && !TimerStop) {	
			
			if (audioSource != null) {
				audioSource.Play ();
			}
			TimerStop = true;
			GameManager.Instance.playerController.StopTimer ();
			GameManager.Instance.MusicManager.PlayBossMusic ();
		}
	}

	void BossKilled()
	{
		showLevelClear ();
	}

	void showLevelClear()
	{
		// levelClearShowed keeps a second call from finishing the level again.
		if (!levelClearShowed) {
			if (isFinalBoss) {
				Debug.Log ("Final boss killed");
				GameManager.Instance.gameMenusController.HideMainGUI ();
				GameManager.Instance.playerController.LevelFinished (true);
			} else {
				// Unlocks the first level of the next group of 20 using integer division. Example:
				// CurrentLevel 20 gives (19 / 20 + 1) * 20 + 1 = 21, and CurrentLevel 21 gives (20
				// / 20 + 1) * 20 + 1 = 41.
				PlayerPrefs.SetInt(StaticStrings.PrefsUnlockedLevels + (((GameManager.Instance.CurrentLevel - 1) / 20 + 1) * 20 + 1), 1);

				GameManager.Instance.gameMenusController.HideMainGUI ();
				GameManager.Instance.playerController.LevelFinished (false);
				Debug.Log ("Boss killed, show game finish");
			}

			levelClearShowed = true;
		}
	}

}
