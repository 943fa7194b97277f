/*
 * Any collider entering calls SpawnEnemy once, then the trigger deactivates itself.
 */
using UnityEngine;

public class SpawnTrigger : MonoBehaviour {

	public EnemySpawner enemySpawner;

	void OnTriggerEnter () {
		enemySpawner.SpawnEnemy();
		this.gameObject.SetActive(false);
	}
}
