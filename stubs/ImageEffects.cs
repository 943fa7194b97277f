// Stand-ins for the camera image effects: motion blur, and the RGB split used as chromatic aberration.
// They draw nothing; their state is read back.
using UnityEngine;

public class MotionBlur : MonoBehaviour { }

public class CC_RGBSplit : MonoBehaviour {
	public float angle;
}
