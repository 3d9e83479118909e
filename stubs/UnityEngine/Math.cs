// Stand-in for the Unity engine (not the engine itself): vector and rotation math in the engine's
// conventions, left-handed with +X right, +Y up and +Z forward, angles in degrees.
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 up => new Vector3(0, 1, 0);
		public float magnitude => (float)System.Math.Sqrt(Dot(this, this));
		public Vector3 normalized => this.magnitude > 1e-5f ? this * (1 / this.magnitude) : new Vector3();

		public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		public static Vector3 Cross(Vector3 a, Vector3 b) =>
			new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>
		/// Read back in 0..360, from the axes the rotation gives.
		/// </summary>
		public Vector3 eulerAngles => Angles(this * new Vector3(0, 0, 1), this * new Vector3(1, 0, 0), this * Vector3.up);

		/// <summary>
		/// Rotates by z about the forward axis, then by x about the right axis, then by y about the up axis.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z) =>
			Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

		/// <summary>
		/// Turns +Z to forward, with +Y as near to upwards as forward allows.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			Vector3 angles = Angles(f, r, Vector3.Cross(f, r));
			return Euler(angles.x, angles.y, angles.z);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			double half = degrees * System.Math.PI / 360;
			Vector3 v = axis * (float)System.Math.Sin(half);
			return new Quaternion(v.x, v.y, v.z, (float)System.Math.Cos(half));
		}

		/// <summary>
		/// Euler angles of the rotation whose forward, right and up axes are f, r and u: forward is
		/// (cos x sin y, -sin x, cos x cos y), and the y parts of right and up are cos x sin z and cos x cos z.
		/// </summary>
		static Vector3 Angles(Vector3 f, Vector3 r, Vector3 u)
		{
			double x = System.Math.Asin(System.Math.Clamp(-f.y, -1, 1));
			bool straightUpOrDown = System.Math.Abs(f.y) > 0.99999f;
			double y = straightUpOrDown ? System.Math.Atan2(-r.z, r.x) : System.Math.Atan2(f.x, f.z);
			double z = straightUpOrDown ? 0 : System.Math.Atan2(r.y, u.y);
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}

		static float Degrees(double radians)
		{
			double degrees = radians * 180 / System.Math.PI;
			float wrapped = (float)((degrees + 360) % 360);
			return wrapped == 360 ? 0 : wrapped;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)System.Math.PI;
		public const float Infinity = float.PositiveInfinity;

		public static float Min(params float[] values) => values.Min();
		public static float Abs(float f) => System.Math.Abs(f);
		public static float Sin(float f) => (float)System.Math.Sin(f);
		public static float Clamp(float value, float min, float max) => System.Math.Clamp(value, min, max);
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>
		/// The upper bound is excluded.
		/// </summary>
		public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
	}
}
