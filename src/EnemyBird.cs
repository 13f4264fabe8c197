/*
 * Flips the enemy through EnemyControllerBase whenever it is more than
 * changeDirectionAfterDistance left of its start or anywhere right of it, which keeps it
 * patrolling that span.
 */
using UnityEngine;

public class EnemyBird : MonoBehaviour {
	public int changeDirectionAfterDistance = 5;

	float initX;

	// Use this for initialization
	void Start () {
		initX = transform.position.x;	
	}

	void FixedUpdate()
	{
		if (transform.position.x < initX - changeDirectionAfterDistance || transform.position.x > initX) {
			GetComponent<EnemyControllerBase> ().Flip ();
		}
	}
}
