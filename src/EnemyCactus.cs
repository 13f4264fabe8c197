/*
 * Once EnemyControllerBase reports Started, raises an enemy by moveYDistance and lowers it again
 * in a loop. Each rise waits moveDelay seconds and keeps waiting while the player is within 3
 * units horizontally. moveBack lowers the enemy after another moveDelay and then calls
 * startMovement, which restarts the moveUp coroutine.
 */
using UnityEngine;
using System.Collections;

public class EnemyCactus : MonoBehaviour {
	public float moveYDistance = 5;
	public float moveTime = 1.5f;
	public float moveDelay = 3f;
	float initY, moveToY;
	EnemyControllerBase baseScript;
	bool started, firstStart;

	// Use this for initialization
	void Start () {
		initY = transform.position.y;
		moveToY = initY + moveYDistance ;
		baseScript = GetComponent<EnemyControllerBase> ();
	}

	void startMovement()
	{
		StartCoroutine (moveUp ());
	}

	void moveBack()
	{
		iTween.MoveTo (gameObject, iTween.Hash ("name", "cactusMove", "y", initY, "easetype", iTween.EaseType.linear, "delay", moveDelay, "time", moveTime, "oncomplete", "startMovement"));
	}

	IEnumerator moveUp()
	{
		// The loop exits only once a rise has been launched.
		bool started = false;

		while (!started) {
			yield return new WaitForSeconds (moveDelay);
			// Only the horizontal gap counts, because the player's y is replaced by the cactus's
			// own y.
			if (Vector2.Distance (transform.position, new Vector2 (GameManager.Instance.player.transform.position.x, transform.position.y)) > 3f) {
				started = true;
				iTween.MoveTo (gameObject, iTween.Hash ("name", "cactusMove", "y", moveToY, "easetype", iTween.EaseType.linear, "delay", 0f, "time", moveTime, "oncomplete", "moveBack"));
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if (Time.timeScale == 0) {
			return;
		}

		if (baseScript.Started () && !firstStart) 
		{
			firstStart = true;
			// Starts after a random 0.005 to 0.505 seconds. Example: a draw of 0.5 gives (0.5 +
			// 0.01) / 2 = 0.255.
			Invoke ("startMovement", (UnityEngine.Random.Range (0f, 1f) + 0.01f) / 2f);
		}
	}
}
