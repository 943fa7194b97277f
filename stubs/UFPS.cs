// Stand-ins for the UFPS first-person add-on: the controller walks its transform on W/A/S/D while enabled;
// the player and camera parts only exist to be switched off.
using UnityEngine;

public class vp_FPSController : MonoBehaviour {
	public float speed = 5;

	void Update() {
		var move = (Input.GetKey(KeyCode.W) ? Vector3.forward : Vector3.zero) - (Input.GetKey(KeyCode.S) ? Vector3.forward : Vector3.zero)
			+ (Input.GetKey(KeyCode.D) ? Vector3.right : Vector3.zero) - (Input.GetKey(KeyCode.A) ? Vector3.right : Vector3.zero);
		transform.Translate(move * speed * Time.deltaTime);
	}
}

public class vp_FPSPlayer : MonoBehaviour { }

public class vp_FPSCamera : MonoBehaviour { }
