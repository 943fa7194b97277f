/*
 * Pooled explosion effect. Each time it is enabled it replays its animation, shakes all cameras
 * and re-arms its trigger collider. The first "Player" contact sends TakeDamage with damage (20 by
 * default), then disables the collider, so one explosion hurts the player at most once. Despawn
 * returns it to "EffectsPool".
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using Thinksquirrel.Utilities;
using PathologicalGames;

public class Explosion : MonoBehaviour {

	public Animation anim;
	public Transform _transform;
	public Collider _collider;
	public int damage = 20;
	
	void Start(){
		anim = animation;
		_transform = transform;
	}

	void OnEnable(){
		anim.Play();

		CameraShake.ShakeAll(CameraShake.ShakeType.CameraMatrix,
		                      3,
		                      new Vector3(3,3,3),
		                      new Vector3(3,3,10),
		                      .3f,
		                      50,
		                      1, 
		                      1,
		                      true);

		_collider.enabled = true;
	}

	public void Despawn(){
		PoolManager.Pools["EffectsPool"].Despawn (_transform);
	}
	
	void OnTriggerEnter (Collider other) {
		
		if(other.tag == "Player"){
		
			Attack playerDamage = new Attack();
			playerDamage.damage = damage;
			other.SendMessage("TakeDamage", playerDamage);
			
			_collider.enabled = false;
			return;
		}
	}

	public void DisableCollider(){
		_collider.enabled = false;
	}
}
