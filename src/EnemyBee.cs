/*
 * Once EnemyControllerBase reports Started, moves an enemy up by moveDistance and back to its
 * starting height in an endless loop. Each leg takes delay seconds with linear easing, and moveUp
 * and moveDown call each other through iTween's oncomplete. When the enemy is dead, Update stops
 * its tweens.
 */
using UnityEngine;

public class EnemyBee : MonoBehaviour {

	private float moveTo;
	public float delay = 3.0f;	
	public float moveDistance = 1.0f;

	private bool started;
	EnemyControllerBase baseScript;
	float initY;

	// Use this for initialization
	void Start () 
	{
		baseScript = GetComponent<EnemyControllerBase> ();
		initY = transform.position.y;
		moveTo = initY + moveDistance;
	}

	// Update is called once per frame
	void Update () 
	{
		if (Time.timeScale == 0) {
			return;
		}

		// started lets the loop begin only once, and later frames only check for death.
		if (started == false && baseScript.Started()) {
			started = true;
			moveUp ();
		} else if (baseScript.isDead ()) {
			iTween.Stop (gameObject);
		}
	}

	public void moveUp()
	{
		iTween.MoveTo (gameObject, iTween.Hash ("y", moveTo, "easetype", iTween.EaseType.linear, "time", delay, "oncomplete", "moveDown"));
	}

	public void moveDown()
	{		
		iTween.MoveTo (gameObject, iTween.Hash ("y", initY, "easetype", iTween.EaseType.linear, "time", delay, "oncomplete", "moveUp"));
	}
}
