using UnityEngine;

/// <summary>
/// Moves the player from the touch controls: walking, running fast, jumping, shooting and squatting.
/// It also times the level until a boss fight stops the timer.
/// </summary>
public class PlayerController : MonoBehaviour {
	public float walkSpeed = 5, runSpeed = 8, jumpSpeed = 10, maxJumpTime = 0.3f, shotSpeed = 15;
	public Sprite standSprite, squatSprite;

	[HideInInspector]
	public bool canShotNow = true;

	Rigidbody2D rigid;
	SpriteRenderer render;
	bool walking, walkLeft, runFast, squat, jumping, canIncreaseJump, finished;
	bool timerRunning = true;
	float jumpTime, groundY, levelTime;

	void Start ()
	{
		rigid = GetComponent<Rigidbody2D> ();
		render = GetComponent<SpriteRenderer> ();
	}

	void FixedUpdate ()
	{
		if (timerRunning) {
			levelTime += Time.deltaTime;
		}

		float x = 0, y = rigid.velocity.y;
		if (walking && !squat && !finished) {
			x = (walkLeft ? -1 : 1) * (runFast ? runSpeed : walkSpeed);
		}

		// A jump rises while it may still increase, for at most maxJumpTime, then falls back to the
		// height it started from.
		if (jumping) {
			jumpTime += Time.deltaTime;
			if (transform.position.y < groundY) {
				jumping = false;
				y = 0;
				transform.position = new Vector3 (transform.position.x, groundY, 0);
			} else if (!canIncreaseJump || jumpTime > maxJumpTime) {
				canIncreaseJump = false;
				y = -jumpSpeed;
			}
		}
		rigid.velocity = new Vector2 (x, y);
	}

	public void StartWalk (bool left)
	{
		walking = true;
		walkLeft = left;
	}

	public void CancelWalk ()
	{
		walking = false;
		squat = false;
		render.sprite = standSprite;
	}

	public void Squat ()
	{
		squat = true;
		render.sprite = squatSprite;
	}

	public void RunFast ()
	{
		runFast = true;
	}

	public void CancelRunFast ()
	{
		runFast = false;
	}

	public void Jump ()
	{
		if (!jumping) {
			jumping = true;
			canIncreaseJump = true;
			jumpTime = 0;
			groundY = transform.position.y;
			rigid.velocity = new Vector2 (rigid.velocity.x, jumpSpeed);
		}
	}

	public void cancelCanIncreaseJump ()
	{
		canIncreaseJump = false;
	}

	/// <summary>
	/// Fires one shot the way the player last walked; canShotNow stays false until a button is
	/// released.
	/// </summary>
	public void Shot ()
	{
		if (canShotNow) {
			canShotNow = false;
			GameObject shot = new GameObject ("Bullet");
			shot.tag = "Bullet";
			shot.transform.position = transform.position;
			shot.AddComponent<Rigidbody2D> ().velocity = new Vector2 (walkLeft ? -shotSpeed : shotSpeed, 0);
		}
	}

	public void StopTimer ()
	{
		timerRunning = false;
	}

	public void LevelFinished (bool gameFinished)
	{
		finished = true;
		timerRunning = false;
		GAHelper.LogTiming ("Level Time", (long)(levelTime * 1000), "Level " + GameManager.Instance.CurrentLevel, gameFinished ? "Game Finished" : "Level Finished");

		GameMenusController menus = GameManager.Instance.gameMenusController;
		(gameFinished ? menus.gameFinishedMenu : menus.levelFinishedMenu).SetActive (true);
	}
}
