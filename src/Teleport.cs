/*
 * Pooled effect that replays its animation each time it is enabled; Despawn returns it to
 * "EffectsPool".
 */
using UnityEngine;

using DarkTonic.MasterAudio;
using Thinksquirrel.Utilities;
using PathologicalGames;

public class Teleport : MonoBehaviour {
	
	public Animation anim;
	public Transform _transform;
	
	void Start(){
		anim = animation;
		_transform = transform;
	}
	
	void OnEnable(){
		animation.Play();
		
	}
	
	public void Despawn(){
		PoolManager.Pools["EffectsPool"].Despawn (_transform);
	}
}
