/*
 * Reads mouse and WASD input each LateUpdate and passes it to Player. The left button fires. The
 * right button with a movement key held dashes.
 */
using UnityEngine;

using Thinksquirrel.Utilities;

public class PlayerController : MonoBehaviour {
	
	public Player player;
	
	void OnEnable () {
		
	}
	

	void LateUpdate () {
		if (Input.GetMouseButton (0)) {
			player.Fire();
		}
		
		// Dash is called before the direction is set, but both happen in this frame, before the
		// next FixedUpdate moves the player. W wins over A, S and D. dashDirection is local for
		// Translate, while dashCheckDirection is in world space for the wall ray.
		if(player.dashCooldown <= 0 && Input.GetMouseButton(1)){
			if(Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.D) ){
				player.Dash();
			}

			if(Input.GetKey(KeyCode.W)){
				player.dashDirection = Vector3.forward;
				player.dashCheckDirection = player._transform.forward;
			}else if(Input.GetKey(KeyCode.A)){
				player.dashDirection = -Vector3.right;
				player.dashCheckDirection = -player._transform.right;
			}else if(Input.GetKey(KeyCode.S)){
				player.dashDirection = -Vector3.forward;
				player.dashCheckDirection = -player._transform.forward;
			}else if(Input.GetKey(KeyCode.D)){
				player.dashDirection = Vector3.right;
				player.dashCheckDirection = player._transform.right;
			}
		}
		
		
	}
}
