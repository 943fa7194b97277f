using UnityEngine;

using PathologicalGames;

/// <summary>
/// Spawns its enemy from the EnemiesPool at its own position and rotation, with the teleport effect
/// where the enemy appears.
/// </summary>
public class EnemySpawner : MonoBehaviour {

	public Transform enemy;
	public Transform teleportEffect;

	public void SpawnEnemy(){
		PoolManager.Pools["EnemiesPool"].Spawn(enemy, transform.position, transform.rotation);
		PoolManager.Pools["EffectsPool"].Spawn(teleportEffect, transform.position, transform.rotation);
	}
}
