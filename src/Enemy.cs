/*
 * Base enemy that counts down an attack cooldown and takes damage sent by bullets and explosions.
 * At zero hp it counts a kill, plays an explosion and returns its spawn root to "EnemiesPool".
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using PathologicalGames;

public class Enemy : Character {
	
	public MonoBehaviour [] 				aiBehaviour;
	
	public Transform	deathExplosion;
	
	public Transform[]	bullets;
	public Transform[]	bulletSpawnPoints;
	
	public float[]		fireRate;
	public float 			attackCooldown;
	
	
	public void CountCooldown(){
		if(attackCooldown > 0){
			attackCooldown -= Time.deltaTime;
		}
	}
	
	public void TakeDamage(Attack atk){
		
		// HP is clamped to 0..100, so any damage at least equal to the remaining hp destroys the
		// enemy.
		hp = Mathf.Clamp(hp - atk.damage, 0, 100);
		
		if(hp <=0){
			DestroyThisEnemy();
		}
		
	}
	
	public void DestroyThisEnemy(){
		Debug.Log ("Destroyed");
		GameManager.kills++;
		
		MasterAudio.PlaySound3DAtVector3AndForget("Explosion", _transform.position);
		
		PoolManager.Pools["EffectsPool"].Spawn(deathExplosion, _transform.position, Quaternion.identity);
		PoolManager.Pools["EnemiesPool"].Despawn(spawnRoot);
		
	}
}
