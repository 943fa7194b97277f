/*
 * Pooled projectile that moves forward every physics step. For a limited window it can home in on
 * the player, and it despawns on impact or after lifeTime. Damage is sent as a "TakeDamage"
 * message only across factions: player bullets hit "Enemy" and enemy bullets hit "Player".
 * Same-faction contacts and other bullets are ignored. Any other contact spawns an impact effect
 * and sound, then returns the bullet to "BulletsPool".
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using PathologicalGames;

public class Bullet : MonoBehaviour {

	public Faction faction;
	
	private Transform _transform;
	public int damage = 1;
	
	public float trackingDelayDuration;
	public float trackingDuration;
	
	private float trackingDelayTime;
	private float trackingTime;
	public float trackingRayDistance;
	public LayerMask trackingRayLayerMask;

	private Vector3 direction = Vector3.zero;
	private Vector3 lastPosition = Vector3.zero;

	public bool explosive;
	public Transform explosionEffect;
	public ParticleSystem shotSparkEffect;
	public ParticleSystem botDamageEffect;
	public float speed;
	public float lifeTime;

	public string impactSfx;
	
	private Vector3 targetDir;
	private float step;
	private Vector3 newDir;

	void Start(){
		// Start runs once per instance, unlike OnEnable, so the cached transform carries over when
		// the pool reuses the bullet.
		_transform = transform;
		lastPosition = _transform.position;
	}

	/// <summary>
	/// The tracking timers reset and the lifetime despawn is scheduled every time the bullet is
	/// taken from the pool.
	/// </summary>
	void OnEnable(){
	
		trackingTime = trackingDuration;
		trackingDelayTime = trackingDelayDuration;
		// HandleCollision cancels this pending invoke before it despawns early, so a leftover
		// timer cannot despawn the bullet after it is reused.
		Invoke ("DespawnObject", lifeTime);
	}

	void DespawnObject(){
		PoolManager.Pools["BulletsPool"].Despawn(_transform);
	}
	
	void FixedUpdate () {
		
		// The delay counts down first, and only then does the tracking timer run; homing happens
		// only while the delay is spent and tracking time remains. Example: delay 0.5 and duration
		// 1 home from about 0.5 s to 1.5 s after spawn.
		if(trackingDelayTime >= 0){
			trackingDelayTime -= Time.fixedDeltaTime;
		}
		
		if(trackingTime >= 0 && trackingDelayTime <=0){
			trackingTime -= Time.fixedDeltaTime;
		}

		
		if(trackingDelayTime <= 0 && trackingTime > 0){
			targetDir = GameManager.playerTransform.position - _transform.position;
			// The turn rate is 1.2 × speed radians per second, so faster bullets also turn faster.
			step = (speed * 1.2f) * Time.fixedDeltaTime;
			newDir = Vector3.RotateTowards(_transform.forward, targetDir, step, 0f);
			_transform.rotation = Quaternion.LookRotation(newDir);


			Ray trackingRay = new Ray(_transform.position, _transform.forward);

			RaycastHit player_hit;
			// Once the forward ray sees the player, a warning sound plays and trackingTime drops
			// to zero. Homing then stays off until the bullet is enabled again.
			if(Physics.Raycast(trackingRay, out player_hit, trackingRayDistance, trackingRayLayerMask) && player_hit.transform.tag == "Player"){
				MasterAudio.PlaySound3DAtVector3("Warning", _transform.position);

				trackingTime = 0;
			}
		}

		
		// Translate moves in local space along the bullet's facing, so homing steers it only by
		// rotating it.
		_transform.Translate (Vector3.forward * speed * Time.fixedDeltaTime);
	}
	

	
	
	void OnTriggerEnter (Collider other) {
		
		
		HandleCollision(other);

	}
	
	private void HandleCollision(Collider other){
		if(other.tag == "Enemy" && faction == Faction.Player){
			
			PoolManager.Pools["EffectsPool"].Spawn(botDamageEffect, _transform.position, botDamageEffect.transform.rotation);
			MasterAudio.PlaySound3DAtVector3AndForget ("Spark", _transform.position);

			Attack botDamage = new Attack();
			botDamage.damage = damage;
			other.SendMessage("TakeDamage", botDamage);
			return;
		}
		
		if(other.tag == "Player" && faction == Faction.Enemy){
			
			MasterAudio.PlaySound3DAtVector3AndForget ("Spark", _transform.position);
			
			Attack playerDamage = new Attack();
			playerDamage.damage = damage;
			other.SendMessage("TakeDamage", playerDamage);
			return;
		}
		
		
		// These checks are reached only when neither damage case returned. They keep the bullet
		// flying through bullets and through its own side.
		if(other.tag == "Bullet"){
			return;
		}
		
		if(other.tag == "Player" && faction == Faction.Player){
			return;
		}
		
		if(other.tag == "Enemy" && faction == Faction.Enemy){
			return;
		}
		
		
		if(explosive){
			PoolManager.Pools["EffectsPool"].Spawn(explosionEffect, _transform.position, explosionEffect.transform.rotation);
		}else{
            PoolManager.Pools["EffectsPool"].Spawn(shotSparkEffect, _transform.position, shotSparkEffect.transform.rotation);
		}

		MasterAudio.PlaySound3DAtVector3AndForget (impactSfx, _transform.position);

		CancelInvoke ("DespawnObject");
		DespawnObject();
	}
	
}
