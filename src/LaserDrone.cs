/*
 * Enemy that starts its first AI behaviour's stalk on enable and resets hp to initHP when it was
 * zero.
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using PathologicalGames;

public class LaserDrone : Enemy {

	private Animation anim;
	
	void OnEnable () {

		
		aiBehaviour[0].SendMessage("StartStalk");

		anim = animation;
		
		if (hp == 0) {
			hp = initHP;
		}

	}
	
}
