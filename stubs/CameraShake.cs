// Stand-in for the CameraShake camera effect (Thinksquirrel.Utilities): shakes nothing, counts the shakes asked for.
using UnityEngine;

namespace Thinksquirrel.Utilities {

public class CameraShake {
	public enum ShakeType { CameraMatrix }
	public static int shakes;
	public static void ShakeAll() { shakes++; }
	public static void ShakeAll(ShakeType shakeType, int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float guiShakeModifier, bool multiplyByTimeScale) { shakes++; }
}
}
