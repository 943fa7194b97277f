// Stand-in for the Unity engine's value types and maths (UnityEngine), written from the calls in src/.
using System;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

	public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
	public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
	public static Vector3 right { get { return new Vector3(1, 0, 0); } }
	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	/// <summary>
	/// Any index other than 0 or 1 reads z here, whereas Unity's indexer throws for an index
	/// outside 0 to 2.
	/// </summary>
	internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }
	public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
	public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public static Vector3 operator *(float d, Vector3 a) { return a * d; }
	public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	/// <summary>True within 1e-5, as the engine's.</summary>
	public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
	public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
	public override string ToString() { return string.Format("({0:0.0}, {1:0.0}, {2:0.0})", x, y, z); }

	internal static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
	internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

	/// <summary>Lands exactly on the target once it is within one step.</summary>
	public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) {
		var d = target - current;
		float m = d.magnitude;
		return m <= maxDistanceDelta || m == 0 ? target : current + d / m * maxDistanceDelta;
	}

	/// <summary>Turns current toward target by at most maxRadiansDelta; its length moves toward target's by at most maxMagnitudeDelta.</summary>
	public static Vector3 RotateTowards(Vector3 current, Vector3 target, float maxRadiansDelta, float maxMagnitudeDelta) {
		float cm = current.magnitude, tm = target.magnitude;
		if (cm < 1e-6f || tm < 1e-6f) return MoveTowards(current, target, maxMagnitudeDelta);
		Vector3 a = current / cm, b = target / tm;
		float angle = (float)Math.Acos(Math.Clamp(Dot(a, b), -1f, 1f));
		float m = cm + Math.Clamp(tm - cm, -maxMagnitudeDelta, maxMagnitudeDelta);
		if (angle <= maxRadiansDelta) return b * m;
		var axis = Cross(a, b);
		// Opposite directions: any axis square to current will do.
		if (axis.magnitude < 1e-6f) axis = Cross(a, Math.Abs(a.x) < 0.9f ? right : up);
		return Quaternion.AngleAxis(maxRadiansDelta * 180 / (float)Math.PI, axis) * a * m;
	}
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	internal Quaternion Inverse() { return new Quaternion(-x, -y, -z, w); }

	internal static Quaternion AngleAxis(float degrees, Vector3 axis) {
		var n = axis.normalized;
		double h = degrees * Math.PI / 360;
		float s = (float)Math.Sin(h);
		return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(h));
	}

	/// <summary>Faces forward with up = +y: a turn about y, then a pitch about x.</summary>
	public static Quaternion LookRotation(Vector3 forward) {
		var f = forward.normalized;
		// A zero forward gives identity here, as in Unity, but without the message Unity logs.
		if (f == Vector3.zero) return identity;
		return AngleAxis((float)(Math.Atan2(f.x, f.z) * 180 / Math.PI), Vector3.up) * AngleAxis((float)(-Math.Asin(f.y) * 180 / Math.PI), Vector3.right);
	}

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		                      a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		                      a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		                      a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}
	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var u = new Vector3(q.x, q.y, q.z);
		var t = Vector3.Cross(u, v) * 2;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct LayerMask {
	public int value;
	public static implicit operator int(LayerMask mask) { return mask.value; }
	public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public static Color red { get { return new Color(1, 0, 0); } }
	public static Color blue { get { return new Color(0, 0, 1); } }
}

public struct Rect {
	public float x, y, width, height;
	public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public static class Mathf {
	public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
	public static int FloorToInt(float f) { return (int)Math.Floor(f); }
}

public static class Random {
	internal static System.Random source = new System.Random();
	/// <summary>The max is excluded.</summary>
	public static int Range(int min, int max) { return min < max ? source.Next(min, max) : min; }
	/// <summary>Both ends included.</summary>
	public static float Range(float min, float max) { return min + (max - min) * source.Next(16777217) / 16777216f; }
}
}
