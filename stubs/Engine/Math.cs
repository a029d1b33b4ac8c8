// Stand-in for Unity's math types: Vector2, Vector3, Quaternion (kept as Euler angles), Color, Mathf, Random.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => $"({x:0.##}, {y:0.##})";
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals(object o) => o is Vector3 v && this == v;
		public override int GetHashCode() => HashCode.Combine(x, y, z);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
		/// <summary>
		/// Trailing zeros are dropped here (1 prints as 1, 1.5 as 1.5), as in Vector2 and Color.
		/// Unity prints a fixed number of decimals.
		/// </summary>
		public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
	}

	[Serializable]
	public struct Quaternion
	{
		/// <summary>
		/// Keeps the wrapped Euler triple as given, so eulerAngles reads it back as set: Euler(-90,
		/// 0, 0) reads back as (270, 0, 0). Unity works the angles out from the rotation itself and
		/// may return a different triple for the same rotation.
		/// </summary>
		Vector3 m_Euler;
		public static Quaternion identity => default;
		public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
		public static Quaternion Euler(Vector3 e) => new Quaternion { m_Euler = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
		static float Wrap(float a) => Mathf.Repeat(a, 360f);
		public Vector3 eulerAngles { get => m_Euler; set => this = Euler(value); }
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color gray => new Color(0.5f, 0.5f, 0.5f);
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public static class Mathf
	{
		public static int Abs(int v) => Math.Abs(v);
		public static float Abs(float v) => Math.Abs(v);
		public static int Max(int a, int b) => Math.Max(a, b);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static int Min(int a, int b) => Math.Min(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		/// <summary>
		/// Unity also clamps this result into 0..length. Here it is not clamped.
		/// </summary>
		public static float Repeat(float t, float length) => t - (float)Math.Floor(t / length) * length;
	}

	public static class Random
	{
		static readonly System.Random s_Rand = new System.Random();
		// Min inclusive, max exclusive (min when max <= min).
		public static int Range(int min, int max) => max <= min ? min : s_Rand.Next(min, max);
		// Both ends inclusive.
		public static float Range(float min, float max) => min + (float)s_Rand.NextDouble() * (max - min);
		public static float value => (float)s_Rand.NextDouble();
	}
}
