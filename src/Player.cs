/*
 * Player character that handles firing, dashing and damage. Fire spawns one pooled bullet per
 * spawn point once its cooldown has run out. Dash starts a short burst that moves the player each
 * physics step along dashDirection, with motion blur on, while a ray along dashCheckDirection
 * finds no wall. PlayerController sets these directions and calls Fire and Dash. At zero hp the
 * game-over panel is shown and the movement, camera and input components are disabled.
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using Thinksquirrel.Utilities;
using PathologicalGames;

public class Player : Character {
	
	/// <summary>
	/// Static so it can be read without an instance; OnEnable resets it to 100.
	/// </summary>
	public static int playerHP = 100;
	
	public Transform bullet;
	public Transform[] bulletSpawnPoint;
	public Animation gunAnimation;
	public float firingRate;
	private float firingCooldown;
	public LayerMask dashCheckLayerMask;
	
	[HideInInspector] 	public float 		dashCooldown;
	[HideInInspector] 	public Vector3 	dashDirection;
	[HideInInspector]	public Vector3	dashCheckDirection;
	private float dashDuration;
	
	private MotionBlur 			motionBlur;
	private vp_FPSController 	fpsController;
	private vp_FPSPlayer			fpsPlayer;
	private PlayerController 	playerController;
	public vp_FPSCamera		fpsCamera;
	
	void OnEnable () {
		
		motionBlur = 				Camera.main.GetComponent<MotionBlur>();
		GameManager.playerTransform = transform;
		
		fpsController = 		GetComponent ("vp_FPSController") as vp_FPSController;
		fpsPlayer =				GetComponent ("vp_FPSPlayer") as vp_FPSPlayer;
		playerController = 	GetComponent<PlayerController>();
		
		
		playerHP = 100;
	}
	
	
	void Update () {
		gameObject.layer = 10;
		
		if(Input.GetKeyDown(KeyCode.Q)){
			CameraShake.ShakeAll();
		}
		
		CountFiringCooldown();
	}
	
	
	void FixedUpdate () {
		DashCounter();
	}
	
	public void Fire(){
		if (firingCooldown <= 0) {
			firingCooldown = firingRate;
			
			for(int i = 0; i < bulletSpawnPoint.Length; i ++){
				PoolManager.Pools["BulletsPool"].Spawn(bullet, bulletSpawnPoint[i].position, bulletSpawnPoint[i].rotation);
			}
			
			MasterAudio.PlaySoundAndForget("PlayerShot1");
			
			CameraShake.ShakeAll();
			
			gunAnimation.Play();
		}
	}
	
	
	void CountFiringCooldown(){
		if (firingCooldown > 0) {
			firingCooldown -= Time.deltaTime;
		}
	}
	
	public void Dash(){
		if (dashCooldown <= 0) {
			
			// The dash lasts 0.2 and can be started again 0.62 after it began.
			dashCooldown = 0.62f;
			dashDuration = 0.2f;
			motionBlur.enabled = true;
			
			MasterAudio.PlaySoundAndForget("Dash");
		}
	}
	
	
	void DashCounter(){
		if (dashDuration > 0) {
			
			Ray hitCheckRay = new Ray(_transform.position, dashCheckDirection);
			Debug.DrawRay(_transform.position, dashCheckDirection * 2.5f, Color.blue);
			
			RaycastHit wallHitInfo;
			
			// A wall within 2.5 units along the check direction ends the dash at once, so the
			// player stops short of it instead of moving into it.
			if(Physics.Raycast(hitCheckRay, out wallHitInfo, 2.5f, dashCheckLayerMask)){
				Debug.Log (wallHitInfo.transform.name);
				dashDuration = 0;
				return;
			}else{
				// Translate works in local space, so dashDirection such as Vector3.forward is
				// relative to the player's facing. The dash speed is 40 units per second.
				_transform.Translate(dashDirection * Time.fixedDeltaTime * 40);
			
				dashDuration -=  Time.deltaTime;
			}
			
			
		}else{
			if (motionBlur.enabled) {
				motionBlur.enabled = false;
			}
		}
		
		if (dashCooldown > 0) {
			dashCooldown -= Time.deltaTime;
		}
	}
	
	public void TakeDamage(Attack atk){
		// Once hp reaches zero, further hits are ignored, so the game-over panel is shown only
		// once.
		if (playerHP > 0) {
			
			playerHP = Mathf.Clamp (playerHP - atk.damage,0,100);
			
			MasterAudio.PlaySoundAndForget("PlayerDamage");
			PlayerHUD.Instance.PlayDamageFeedback();
			
			if(playerHP <= 0){
				GameOverManager.Instance.ShowGameOverPanel();
				
				DisableAllControls();
			}
		}
	}
	
	
	public void DisableAllControls(){
		fpsController.enabled = false;
		fpsPlayer.enabled = false;
		playerController.enabled = false;
		fpsCamera.enabled = false;
		// This component is disabled last, which stops its Update and FixedUpdate.
		this.enabled = false;
	}
}
