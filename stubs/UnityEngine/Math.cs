// A stand-in for the Unity engine (not Unity's code): vectors, rotations, colours and rectangles, with Unity's axes (y up, z forward, x right).
using System;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float aX, float aY, float aZ) {
			x = aX;
			y = aY;
			z = aZ;
		}

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 back => new Vector3(0, 0, -1);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);

		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

		public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
		public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float aX, float aY, float aZ, float aW) {
			x = aX;
			y = aY;
			z = aZ;
			w = aW;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// degrees about z, then x, then y; +90 about y turns forward into right
		public static Quaternion Euler(Vector3 aDegrees) => Turn(0, 1, 0, aDegrees.y) * Turn(1, 0, 0, aDegrees.x) * Turn(0, 0, 1, aDegrees.z);

		static Quaternion Turn(float aX, float aY, float aZ, float aDegrees) {
			double theHalf = aDegrees * Math.PI / 360;
			float theSin = (float)Math.Sin(theHalf);
			return new Quaternion(aX * theSin, aY * theSin, aZ * theSin, (float)Math.Cos(theHalf));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			var theAxis = new Vector3(q.x, q.y, q.z);
			Vector3 theTwist = Vector3.Cross(theAxis, v) * 2;
			return v + theTwist * q.w + Vector3.Cross(theAxis, theTwist);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float aR, float aG, float aB, float aA = 1) {
			r = aR;
			g = aG;
			b = aB;
			a = aA;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color white => new Color(1, 1, 1);
	}

	// where the GUI draws: text is all the stand-in shows, so the place is not kept
	public struct Rect {
		/// <summary>
		/// Unity's Rect keeps x, y, width and height and lets them be read back, but this
		/// constructor drops all four and the struct has nothing to read.
		/// </summary>
		public Rect(float aX, float aY, float aWidth, float aHeight) {
		}
	}

	public static class Mathf {
		public static float Abs(float aValue) => Math.Abs(aValue);

		// halves go to the even number, as in Unity
		public static float Round(float aValue) => (float)Math.Round(aValue);
	}
}
