/*
 * Coroutine patrol that moves toward randomly chosen patrol points, turning to face each one. At
 * each reached point it holds for a random time between minHoldTime and maxHoldTime. Arrival and
 * departure send onReachMessage and onMoveMessage to the given components, which is how
 * PatrolSentry's OnPatrolReach and OnPatrolMove are triggered. StartPatrol caches the transform
 * before it starts the loop.
 */
using UnityEngine;
using System.Collections;

public class PatrolBehaviour : MonoBehaviour {

	public Transform[] patrolPoints;
	public float patrolSpeed = 10f;
	public float minHoldTime = 5f;
	public float maxHoldTime = 5f;
	public float rotationSpeed = 1f;

	public MonoBehaviour notifyOnMove; 
	public string onMoveMessage;
	public MonoBehaviour notifyOnReach; 
	public string onReachMessage;

	private Transform _transform;
	private int curPatrolPoint;
	private int nextPatrolPoint;
	private float holdingTime;
	private bool holdingPosition;

	private Vector3 targetDir;
	private float step;
	private Vector3 newDir;


	public void StartPatrol(){
		_transform = transform;
		StartCoroutine("Patrol");
	}

	public void StopPatrol(){
		_transform = transform;
		StopCoroutine("Patrol");
	}

	
	private IEnumerator Patrol() {
		while (true) {
			// A new target is drawn only after arrival, and it can be the current point again. In
			// that case the movement below is a no-op and the arrival check holds there once more.
			if (nextPatrolPoint == curPatrolPoint) {
				nextPatrolPoint = Random.Range(0, patrolPoints.Length);
			}
					
			if (holdingTime <= 0 && !holdingPosition) {
				_transform.position = Vector3.MoveTowards(_transform.position, patrolPoints[nextPatrolPoint].position, Time.deltaTime * patrolSpeed);
			
				targetDir = patrolPoints[nextPatrolPoint].position - _transform.position;
				step = rotationSpeed * Time.deltaTime;
				newDir = Vector3.RotateTowards(_transform.forward, targetDir, step, 0.0F);
				_transform.rotation = Quaternion.LookRotation(newDir);


			}

				
			// Vector3 == compares approximately, and MoveTowards lands exactly on the target, so
			// arrival is detected.
			if (_transform.position == patrolPoints[nextPatrolPoint].position && !holdingPosition) {
				curPatrolPoint = nextPatrolPoint;
				holdingTime = Random.Range(minHoldTime, maxHoldTime);
				holdingPosition = true;
				
				if (notifyOnReach != null) {
					notifyOnReach.SendMessage(onReachMessage);
				}
				
			}

			// When the hold ends, holdingPosition clears and onMoveMessage is sent. Movement
			// resumes on the next frame.
			if (holdingTime > 0 && holdingPosition) {
				holdingTime -= Time.deltaTime;
			} else if (holdingTime <= 0 && holdingPosition) {
				holdingPosition = false;
				
				if (notifyOnMove != null) {
					notifyOnMove.SendMessage(onMoveMessage);
				}
			}
			yield return null;
		}
	}
}
