/*
 * One-shot trigger. When the player enters, it plays the gate's open or close animation with a
 * matching sound at the parent gate's position. It then disables itself so it fires only once.
 */
using UnityEngine;

using DarkTonic.MasterAudio;

public class GateTrigger : MonoBehaviour {

	public Animation anim;
	public bool closeGate;
	private Transform gateTransform;

	void OnEnable () {
		gateTransform = transform.parent;
	}
	
	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player"){	

			
			if(closeGate){
				anim.Play ("AutoGateClose");		
				MasterAudio.PlaySound3DAtVector3("GateClose", gateTransform.position);
			}else{
				anim.Play ("AutoGateOpen");	
				MasterAudio.PlaySound3DAtVector3("GateOpen", gateTransform.position);
			}
			
			gameObject.SetActive(false);
			
		}
	}

}
