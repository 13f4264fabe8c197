/*
 * Once EnemyControllerBase reports Started, spins a chain enemy about z at rotateAngle degrees per
 * second in the chosen direction.
 */
using UnityEngine;

public class EnemyChain : MonoBehaviour {
	public float rotateAngle = 1;
	public bool StaticSpeed;

	EnemyControllerBase baseScript;

	int direction = 1;

	// Use this for initialization
	void Start () {
		baseScript = GetComponent<EnemyControllerBase> ();
		
		// Unless StaticSpeed is set, the direction is picked at random and rotateAngle becomes a
		// whole number from 50 to 79, because Random.Range with int arguments excludes the
		// maximum.
		if (!StaticSpeed) {
			direction = Random.Range (0, 2);
			if (direction == 0) {
				direction = 1;
			} else {
				direction = -1;
			}
		
			rotateAngle = Random.Range (0, 30) + 50;
		}
			
	}

	void Update () {
		if (Time.timeScale == 0) {
			return;
		}

		if (baseScript.Started()) {
			transform.eulerAngles = new Vector3 (0, 0, transform.eulerAngles.z - rotateAngle * direction * Time.deltaTime);
		}
	}
}
