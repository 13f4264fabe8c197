using UnityEngine;

/// <summary>
/// Shared by every enemy: it starts once the player comes within 0.55 camera widths, walks left at
/// movementVelocity (right when flipped) until a shot kills it, and steps its walk sprites.
/// </summary>
public class EnemyControllerBase : MonoBehaviour {
	public float movementVelocity = 1;
	public float animationSpeed = 0.2f;
	public Sprite[] walkSprites;

	Rigidbody2D rigid;
	SpriteRenderer render;
	bool started, dead, paused, flipped;
	int walkFrame;

	void Start ()
	{
		rigid = GetComponent<Rigidbody2D> ();
		render = GetComponent<SpriteRenderer> ();
		WalkAnimation ();
	}

	void FixedUpdate ()
	{
		if (!started) {
			started = Mathf.Abs (GameManager.Instance.player.transform.position.x - transform.position.x) < GameManager.Instance.cameraWidth * 0.55f;
		}
		if (started && !dead && !paused) {
			rigid.velocity = new Vector2 (flipped ? movementVelocity : -movementVelocity, rigid.velocity.y);
		}
	}

	public bool Started ()
	{
		return started;
	}

	public bool isDead ()
	{
		return dead;
	}

	public bool isFlipped ()
	{
		return flipped;
	}

	public void setPaused (bool pause)
	{
		paused = pause;
	}

	/// <summary>
	/// Turns the enemy and its velocity at once.
	/// </summary>
	public void Flip ()
	{
		flipped = !flipped;
		render.flipX = flipped;
		rigid.velocity = new Vector2 (-rigid.velocity.x, rigid.velocity.y);
	}

	/// <summary>
	/// Shows the next walk sprite and runs again after animationSpeed seconds, until CancelInvoke.
	/// </summary>
	public void WalkAnimation ()
	{
		render.sprite = walkSprites [walkFrame++ % walkSprites.Length];
		Invoke ("WalkAnimation", animationSpeed);
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag ("Bullet")) {
			dead = true;
			rigid.velocity = Vector2.zero;
		}
	}
}
