using UnityEngine;

public class EnemyBossTrigger : MonoBehaviour {
	public GameObject mainEnemy;

	// Use this for initialization
	void Start () {
		
	}
		
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Forwards every trigger hit to the boss on mainEnemy, which needs an EnemyBoss2 component.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		mainEnemy.GetComponent<EnemyBoss2> ().TriggerEnter2D (other);
	}
}
