/*
 * Sends a cannonball left at 10 units per second, spins it 5 degrees per frame and destroys it
 * once its sprite is not visible. Its sound plays only if it spawns within 0.55 camera widths of
 * the camera's x.
 */
using UnityEngine;

public class EnemyCannonBall : MonoBehaviour {
	bool started;

	public AudioClip audioClip;

	// Use this for initialization
	void Start () {

		if (Mathf.Abs(Camera.main.transform.position.x - transform.position.x) < GameManager.Instance.cameraWidth * 0.55f) {
			// Play sound
			GameManager.Instance.MusicManager.PlayClip (audioClip);

		}

		GetComponent<Rigidbody2D> ().velocity = new Vector2 (-10, 0);
	}

	void Disable()
	{
		Destroy (gameObject);
	}
		
	// Update is called once per frame
	void Update () {

		if (Time.timeScale == 0) {
			return;
		}
			
		// The first unpaused frame only sets started, so isVisible is not read on the first frame.
		if (started) {
			transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z + 5);

			if (GetComponent<SpriteRenderer> ().isVisible == false) {
				Disable ();
			}
		}
		else {
			started = true;
		}

	}
}
