// Stand-in for Unity's UnityEngine: vectors, rotations and the math helpers that src/ calls.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator - (Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString () => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// In degrees; as in Unity, z turns first, then x, then y.
		public static Quaternion Euler (float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

		static Quaternion Turn (float ax, float ay, float az, float degrees)
		{
			float s = (float)Math.Sin(degrees * Math.PI / 360);
			return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
		}

		public static Quaternion Inverse (Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		/// <summary>
		/// An empty call throws here, through LINQ's Max, while Unity's Mathf.Max returns 0.
		/// </summary>
		public static int Max (params int[] values) => values.Max();
		public static int FloorToInt (float f) => (int)Math.Floor(f);
		public static float Abs (float f) => Math.Abs(f);
		public static int RoundToInt (float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random(0);
		public static void InitState (int seed) => random = new System.Random(seed);
		// The upper bound is left out.
		public static int Range (int min, int max) => random.Next(min, max);
		/// <summary>
		/// Max is never returned, since NextDouble stays below 1, while Unity's float Range
		/// includes max.
		/// </summary>
		public static float Range (float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
