// Stand-in for the Unity engine (not Unity itself): plain values and maths.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero { get { return new Vector2(0f, 0f); } }
		public static Vector2 up { get { return new Vector2(0f, 1f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }

		public static float Distance(Vector2 a, Vector2 b)
		{
			return (a - b).magnitude;
		}

		/// <summary>Unsigned angle in degrees, 0 to 180; 0 where either is zero.</summary>
		public static float Angle(Vector2 from, Vector2 to)
		{
			float lengths = from.magnitude * to.magnitude;
			if (lengths == 0f)
				return 0f;
			return (float)(Math.Acos(Mathf.Clamp((from.x * to.x + from.y * to.y) / lengths, -1f, 1f)) * 180.0 / Math.PI);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	/// <summary>A GUI rectangle: y grows downward.</summary>
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Floor(float f) { return (float)Math.Floor(f); }

		public static float Clamp(float value, float min, float max)
		{
			return value < min ? min : value > max ? max : value;
		}

		public static bool Approximately(float a, float b)
		{
			// A fixed absolute tolerance of 1e-6; Unity's grows with the larger of the two
			// magnitudes.
			return Math.Abs(a - b) < 1e-6f;
		}

		/// <summary>t wrapped into 0 to length.</summary>
		public static float Repeat(float t, float length)
		{
			return t - Floor(t / length) * length;
		}
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// A Matrix4x4 made with new or default has no array here, so multiplying it throws;
		/// Unity's default is the zero matrix.
		/// </summary>
		float[,] m;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 r = new Matrix4x4 { m = new float[4, 4] };
				for (int i = 0; i < 4; i++)
					r.m[i, i] = 1f;
				return r;
			}
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 r = new Matrix4x4 { m = new float[4, 4] };
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r.m[i, j] += a.m[i, k] * b.m[k, j];
			return r;
		}

		/// <summary>A turn by angle degrees in the GUI plane about pivot.</summary>
		internal static Matrix4x4 RotationAround(float angle, Vector2 pivot)
		{
			double radians = angle * Math.PI / 180.0;
			float c = (float)Math.Cos(radians), s = (float)Math.Sin(radians);
			Matrix4x4 r = identity;
			r.m[0, 0] = c;
			r.m[0, 1] = -s;
			r.m[1, 0] = s;
			r.m[1, 1] = c;
			r.m[0, 3] = pivot.x - c * pivot.x + s * pivot.y;
			r.m[1, 3] = pivot.y - s * pivot.x - c * pivot.y;
			return r;
		}
	}
}
