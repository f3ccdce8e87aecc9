// A plain stand-in for the value types and maths of the Unity engine's UnityEngine API, written for this
// project from what src/ and the host in example/ call. It is not Unity.
using System;

namespace UnityEngine {

public struct Vector3 {
	public float x, y, z;

	public Vector3(float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 up { get { return new Vector3(0, 1, 0); } }
	public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
	/// <summary>
	/// A zero vector gives NaN components here, where Unity returns the zero vector.
	/// </summary>
	public Vector3 normalized { get { return this * (1 / magnitude); } }
	internal float this[int i] { get { return i == 0 ? x : i == 1 ? y : z; } }

	public static float Angle(Vector3 a, Vector3 b) {
		// With a zero vector this gives NaN, where Unity returns 0.
		var cos = (a.x * b.x + a.y * b.y + a.z * b.z) / (a.magnitude * b.magnitude);
		return MathF.Acos(Math.Clamp(cos, -1, 1)) * 180 / MathF.PI;
	}

	public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
	public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
	public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	public override string ToString() { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }
}

public struct Quaternion {
	public float x, y, z, w;

	public Quaternion(float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

	internal Quaternion normalized {
		get {
			var m = MathF.Sqrt(x * x + y * y + z * z + w * w);
			return new Quaternion(x / m, y / m, z / m, w / m);
		}
	}

	// Degrees, applied about z, then x, then y, as Unity does.
	public static Quaternion Euler(Vector3 e) {
		float h = MathF.PI / 360, cx = MathF.Cos(e.x * h), sx = MathF.Sin(e.x * h), cy = MathF.Cos(e.y * h), sy = MathF.Sin(e.y * h), cz = MathF.Cos(e.z * h), sz = MathF.Sin(e.z * h);
		return new Quaternion(cy * sx * cz + sy * cx * sz, sy * cx * cz - cy * sx * sz, cy * cx * sz - sy * sx * cz, cy * cx * cz + sy * sx * sz);
	}

	public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

	public static Quaternion operator *(Quaternion a, Quaternion b) {
		return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x, a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator *(Quaternion q, Vector3 v) {
		var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
		return new Vector3(r.x, r.y, r.z);
	}
}

public struct Rect {
	public float x, y, width, height;

	public Rect(float x, float y, float width, float height) {
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
	}

	public override string ToString() { return $"({x:0.#}, {y:0.#}, {width:0.#}, {height:0.#})"; }
}

public static class Mathf {
	/// <summary>
	/// Math.Clamp throws when min exceeds max; Unity's Mathf.Clamp does not throw.
	/// </summary>
	public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
}

public static class Random {
	static readonly System.Random random = new System.Random();

	// The upper bound is excluded.
	public static int Range(int min, int max) { return random.Next(min, max); }
	/// <summary>
	/// Never 1 here, as NextDouble excludes 1; Unity's Random.value can return 1.
	/// </summary>
	public static float value { get { return (float)random.NextDouble(); } }
}
}
