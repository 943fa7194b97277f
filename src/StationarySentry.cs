/*
 * Fixed enemy that starts aiming through aiBehaviour[0] when enabled. Each time the aim reports a
 * focused target, it fires one bullet from spawn point 0 and plays sfx. Shots are limited by an
 * attackCooldown of fireRate[0], counted down in Update.
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using PathologicalGames;

public class StationarySentry : Enemy {
	
	private Animation anim;


	public string sfx;

#region BEHAVIOUR FUNCTIONS
	void OnEnable () {
		
		
		aiBehaviour[0].SendMessage("StartLookAtTarget");
		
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
		
		
	public void OnTargetFocused(){
		ShootTarget();
	}
#endregion
	
	public void ShootTarget(){
		if (attackCooldown <= 0) {
			attackCooldown = fireRate[0];
			
			PoolManager.Pools["BulletsPool"].Spawn(bullets[0],  bulletSpawnPoints[0].position, bulletSpawnPoints[0].rotation);
			
			MasterAudio.PlaySoundAndForget(sfx);
		}
	}
}
