/*
 * Destroys its object once its particle system has stopped, or after manualSelfDestruct seconds
 * when that is non-zero.
 */
using UnityEngine;

public class SelfDestructShuriken : MonoBehaviour {

	public float manualSelfDestruct;
	
	void Start () {
		if(manualSelfDestruct!=0){
			Destroy (gameObject, manualSelfDestruct);
		}
	}
	
	void Update () {
		if(!particleSystem.IsAlive()){
			Destroy (gameObject);
		}
	}
}
