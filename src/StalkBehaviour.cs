/*
 * Coroutine that makes a drone wait a random delay with its laser off. Once a linecast from
 * laserGroundPoint reaches the player, it moves toward the player's position at its own height for
 * moveDuration with the laser on. It then draws a new delay between moveDelayDurationMin and
 * moveDelayDurationMax and repeats. StartStalk and StopStalk start and stop the loop.
 */
using UnityEngine;
using System.Collections;

using DarkTonic.MasterAudio;

public class StalkBehaviour : MonoBehaviour {
	
	
	private Transform 	_transform;
    public GameObject laser;
    public Transform laserGroundPoint;

	[Header("Look Ray")]
	public LayerMask rayLayerMask;
	private Vector3 targetPosition;
	
	public float moveDelayDurationMin;
	public float moveDelayDurationMax;
	public float moveDuration;
	public float moveSpeed;
	
	private float moveDelayTime;
	private float moveTime;
	private bool isMoving;
	
	
	void OnEnable () {
		_transform = transform;
		
		// After each enable the first delay comes from 0.5 to 2 seconds, not from the configured
		// range.
		moveDelayTime = Random.Range(0.5f, 2f);
	}
	
	public void StartStalk(){

		_transform = transform;
		StartCoroutine("Stalk");
	}

	public void StopStalk(){

		_transform = transform;
		StopCoroutine("Stalk");
	}
	
	private IEnumerator Stalk () {
		
		while (true) {
			
			if (moveDelayTime > 0) {
				moveDelayTime -= Time.deltaTime;
                laser.SetActive(false);
            } else if (!isMoving) {
				
				Debug.Log ("CastingRay");
				RaycastHit ray_hit;
                // The first thing hit must be tagged "Player"; any masked object in between blocks
                // it, so the drone moves only with line of sight.
                if (laserGroundPoint && GameManager.playerTransform && Physics.Linecast(laserGroundPoint.position, GameManager.playerTransform.position, out ray_hit, rayLayerMask) && ray_hit.transform.tag == "Player") {
						isMoving = true;
						
						moveTime = moveDuration;
						
						targetPosition = GameManager.playerTransform.position;
						// The target is taken once per move, so the drone heads to where the
						// player was, not where the player is now.
						targetPosition.y = _transform.position.y;
				}
			}
			
			
			if (isMoving) {
				
				if (GameManager.playerTransform != null && moveTime > 0) {
					moveTime -= Time.deltaTime;
					
					_transform.position = Vector3.MoveTowards(_transform.position, targetPosition, moveSpeed * Time.deltaTime);
                    laser.SetActive(true);
                } else if (moveDelayTime <= 0 && moveTime <= 0) {
					moveDelayTime = Random.Range (moveDelayDurationMin, moveDelayDurationMax);
					isMoving = false;
                    
				}
			}
			
			yield return null;
		}

	}
	
}
