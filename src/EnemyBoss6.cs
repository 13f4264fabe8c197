/*
 * Sends a boss back and forth along a nine-point path that dips downward and reaches 700 pixels
 * left of its start, converted at 32 pixels per unit. path2 is path1 reversed. moveLeft and
 * moveRight call each other through iTween's oncomplete, and each leg waits 4 seconds, takes 2
 * seconds and plays the clip as it starts. Update begins the cycle once when EnemyControllerBase
 * reports Started and stops the tween when the boss dies.
 */
using UnityEngine;

public class EnemyBoss6 : MonoBehaviour {

	bool started;

	EnemyControllerBase baseScript;

	public AudioClip clip;

	Vector3[] path1 = new Vector3[9];
	Vector3[] path2 = new Vector3[9];

	// Use this for initialization
	void Start () {

		baseScript = GetComponent<EnemyControllerBase> ();
		float x = transform.position.x;
		float y = transform.position.y;

		path1[0] = new Vector3(x, y, 0);
		// Example: 350 pixels is 350 / 32 = 10.9375 units, so the lowest point lies about 10.94
		// units left of and below the start.
		path1[1] = new Vector3(x - pixelsToUnit(50), y - pixelsToUnit(100), 0);
		path1[2] = new Vector3(x - pixelsToUnit(100), y - pixelsToUnit(200), 0);
		path1[3] = new Vector3(x - pixelsToUnit(200), y - pixelsToUnit(300), 0);
		path1[4] = new Vector3(x - pixelsToUnit(350), y - pixelsToUnit(350), 0);
		path1[5] = new Vector3(x - pixelsToUnit(500), y - pixelsToUnit(300), 0);
		path1[6] = new Vector3(x - pixelsToUnit(600), y - pixelsToUnit(200), 0);
		path1[7] = new Vector3(x - pixelsToUnit(650), y - pixelsToUnit(100), 0);
		path1[8] = new Vector3(x - pixelsToUnit(700), y, 0);

		int j = 0;
		// j counts up while i counts down, so path2[0] is path1[8] and path2[8] is path1[0].
		for (int i = path2.Length - 1; i >= 0; i--) {
			path2 [j++] = path1 [i];
		}
	}

	// Update is called once per frame
	void Update () {

		if (Time.timeScale == 0) {
			return;
		}

		if (started == false && baseScript.Started()) {
			started = true;
			// Together with the Flip at the start of moveLeft, this leaves the facing unchanged
			// for the first leg. Each later leg flips once.
			baseScript.Flip ();
			moveLeft ();
		} else if (baseScript.isDead ()) {
			iTween.Stop (gameObject);
		}
	}

	public void moveLeft()
	{
		baseScript.Flip ();
		iTween.MoveTo (gameObject, iTween.Hash ("path", path1, "time", 2, "delay", 4.0f, "easetype", iTween.EaseType.linear, "oncomplete", "moveRight", "onstart", "PlaySound"));
	}

	public void moveRight()
	{
		baseScript.Flip ();
		iTween.MoveTo (gameObject, iTween.Hash ("path", path2, "time", 2, "delay", 4.0f, "easetype", iTween.EaseType.linear, "oncomplete", "moveLeft", "onstart", "PlaySound"));
	}

	void PlaySound()
	{
		// Play sound
		GameManager.Instance.MusicManager.PlayClip (clip);
	}

	float pixelsToUnit(float pixels)
	{
		return pixels / 32.0f;
	}
}
