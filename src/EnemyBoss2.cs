/*
 * Makes a boss leap at intervals. Once EnemyControllerBase reports Started, Jump runs after 1.5
 * seconds and then every 4.5 seconds. Jump halts the boss, pauses the base script and shows the
 * first jump sprite. Half a second later, AddVelocity launches it with xVel and yVel toward the
 * side it faces. Landing is reported through TriggerEnter2D, which plays the ground sound and
 * switches back to the walk animation.
 */
using UnityEngine;
using System.Collections;

public class EnemyBoss2 : MonoBehaviour {

	Rigidbody2D rigid;
	SpriteRenderer render;
	bool started;
	EnemyControllerBase baseScript;
	public Sprite[] jumpSprites;
	public AudioClip jumpClip, fightClip, groundClip;
	bool firstGround;
	public float xVel = 10, yVel = 10;

	// Use this for initialization
	void Start () {
		render = GetComponent<SpriteRenderer> ();
		rigid = GetComponent<Rigidbody2D> ();
		baseScript = GetComponent<EnemyControllerBase> ();
	}
		
	void Jump()
	{
		GetComponent<AudioSource> ().Stop ();
		// Play fight song
		GameManager.Instance.MusicManager.PlayClip (fightClip);

		// Clears any calls the base script has scheduled with Invoke and stops current motion
		// before the wind-up.
		baseScript.CancelInvoke ();
		rigid.velocity = Vector2.zero;

		baseScript.setPaused (true);

		render.sprite = jumpSprites [0];

		Invoke ("AddVelocity", 0.5f);
	}

	void AddVelocity()
	{
		// Play jump song
		GameManager.Instance.MusicManager.PlayClip (jumpClip);

		baseScript.setPaused (false);
		// A flipped boss jumps right with positive x, otherwise it jumps left. movementVelocity
		// gets xVel in both cases.
		if (baseScript.isFlipped ()) {
			rigid.velocity = new Vector2 (xVel, yVel);
			baseScript.movementVelocity = xVel;
		} else {
			rigid.velocity = new Vector2 (-xVel, yVel);
			baseScript.movementVelocity = xVel;
		}
	}
		
	IEnumerator jumpAnimation()
	{
		int i = 0;
		while (i < jumpSprites.Length) {
			render.sprite = jumpSprites [i];
			yield return new WaitForSeconds (0.2f);
			i++;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.timeScale == 0) {
			return;
		}

		if (baseScript.Started()) {
			if (baseScript.isDead ()) {
				// Death cancels the repeating Jump and any pending AddVelocity on this component.
				CancelInvoke ();
			}
			
			if (!started) {
				started = true;
				InvokeRepeating ("Jump", 1.5f, 4.5f);
			}
		}

	}

	public void TriggerEnter2D(Collider2D other)
	{
		// Ground contacts before the jump cycle has started are ignored, because started is still
		// false.
		if (other.CompareTag ("Physics") && started) {
			// Play land on ground sound
			GameManager.Instance.MusicManager.PlayClip (groundClip);

			GetComponent<AudioSource> ().Play ();

			firstGround = true;
			baseScript.CancelInvoke ();
			baseScript.WalkAnimation ();
		}
	}
}
