/*
 * Patrolling enemy: aiBehaviour[0] patrols and aiBehaviour[1] aims. Reaching a point starts aiming
 * and the idle animation, and moving off stops aiming. A focused target fires one bullet from
 * spawn point 0, limited by fireRate[0].
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using PathologicalGames;

public class PatrolSentry : Enemy {

	private Animation anim;

#region BEHAVIOUR FUNCTIONS
	void OnEnable () {
		

		aiBehaviour[0].SendMessage("StartPatrol");

		anim = animation;
		
		if (hp == 0) {
			hp = initHP;
		}
	}

	void Update () {
		CountCooldown();
	}

#endregion

#region EVENTS
	public void OnPatrolReach(){
		aiBehaviour[1].SendMessage ("StartLookAtTarget");
		
		if (anim) {
			anim.Play ("SentryIdle");
		}
	}
	
	public void OnPatrolMove(){
		aiBehaviour[1].SendMessage ("StopLookAtTarget");

		anim.Play ("SentryWalk");
	}
	
	public void OnTargetFocused(){
		ShootTarget();
	}
#endregion
	
	public void ShootTarget(){
		// attackCooldown is counted down every frame by CountCooldown in Update.
		if (attackCooldown <= 0) {
			attackCooldown = fireRate[0];
			
			PoolManager.Pools["BulletsPool"].Spawn(bullets[0],  bulletSpawnPoints[0].position, bulletSpawnPoints[0].rotation);
			
			MasterAudio.PlaySoundAndForget("EnemyShot");
		}
	}
}
