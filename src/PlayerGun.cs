/*
 * Keeps the two muzzle flash transforms and turns each by a random angle about its local forward
 * axis, so repeated flashes look different.
 */
using UnityEngine;

public class PlayerGun : MonoBehaviour {

	public Transform muzzleFlashTransformL;
	public Transform muzzleFlashTransformR;

	private GameObject muzzleFlashObjectL;
	private GameObject muzzleFlashObjectR;

	void Start () {
		muzzleFlashObjectL = muzzleFlashTransformL.gameObject;
		muzzleFlashObjectR = muzzleFlashTransformR.gameObject;
	}

	public void RotateMuzzleFlashRandomly(){
		muzzleFlashTransformL.Rotate(Vector3.forward, Random.Range (0f, 360f));
		muzzleFlashTransformR.Rotate(Vector3.forward, Random.Range (0f, 360f));
	}
}
