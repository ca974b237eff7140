// Stand-ins for Unity's value types and maths: vectors, rotations, colours, rectangles, bounds,
// layer masks, Mathf and Random (one generator with a fixed seed, so runs repeat).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0)
		{
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public void Normalize ()
		{
			float length = (float)Math.Sqrt (x * x + y * y + z * z);
			this = length > 1e-5f ? this * (1 / length) : zero;
		}

		public static Vector3 Reflect (Vector3 inDirection, Vector3 inNormal)
		{
			float dot = inDirection.x * inNormal.x + inDirection.y * inNormal.y + inDirection.z * inNormal.z;
			return inDirection - inNormal * (2 * dot);
		}

		public override string ToString ()
		{
			return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2 (Vector3 v)
		{
			return new Vector2 (v.x, v.y);
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			axis.Normalize ();
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos (half));
		}

		/// <summary>
		/// Turns about z, then x, then y, as Unity does.
		/// </summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion turned = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (turned.x, turned.y, turned.z);
		}
	}

	/// <summary>
	/// Only scale matrices, which is all that the game makes: the diagonal is kept.
	/// </summary>
	public struct Matrix4x4
	{
		internal Vector3 diagonal;

		public static Matrix4x4 Scale (Vector3 v)
		{
			Matrix4x4 m;
			m.diagonal = v;
			return m;
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b)
		{
			return Scale (new Vector3 (a.diagonal.x * b.diagonal.x, a.diagonal.y * b.diagonal.y, a.diagonal.z * b.diagonal.z));
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0, 1); } }
		public static Color clear { get { return new Color (0, 0, 0, 0); } }
		public static Color red { get { return new Color (1, 0, 0, 1); } }

		public static Color Lerp (Color from, Color to, float t)
		{
			t = Math.Max (0, Math.Min (1, t));
			return new Color (from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t,
				from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}
	}

	public struct LayerMask
	{
		private int mask;

		public static implicit operator int (LayerMask layerMask)
		{
			return layerMask.mask;
		}

		public static implicit operator LayerMask (int value)
		{
			LayerMask layerMask;
			layerMask.mask = value;
			return layerMask;
		}
	}

	public static class Mathf
	{
		public static int CeilToInt (float f)
		{
			return (int)Math.Ceiling (f);
		}

		public static int FloorToInt (float f)
		{
			return (int)Math.Floor (f);
		}

		public static float Pow (float f, float p)
		{
			return (float)Math.Pow (f, p);
		}
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random (1);

		public static float value {
			// NextDouble never gives 1, while Unity's Random.value may return 1 as well as 0.
			get { return (float)generator.NextDouble (); }
		}

		/// <summary>
		/// The maximum is excluded.
		/// </summary>
		public static int Range (int min, int max)
		{
			return generator.Next (min, max);
		}
	}
}
