// Stand-in for Unity 4's math types: Vector3, Quaternion (handing on to System.Numerics), Mathf,
// Color, Random and Time, with only the members that the game's scripts, the start and the tests call.
using System;
using System.Globalization;
using N = System.Numerics;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal Vector3 Over(Vector3 s) { return new Vector3(x / s.x, y / s.y, z / s.z); }

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		N.Quaternion q;

		Quaternion(N.Quaternion q) {
			this.q = q;
		}

		public static Quaternion identity { get { return new Quaternion(N.Quaternion.Identity); } }

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(Vector3 e) {
			return new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
		}

		public static Quaternion Inverse(Quaternion a) { return new Quaternion(N.Quaternion.Inverse(a.q)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion(a.q * b.q); }
		public static Vector3 operator *(Quaternion a, Vector3 v) {
			N.Vector3 turned = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), a.q);
			return new Vector3(turned.X, turned.Y, turned.Z);
		}

		// Degrees in [0,360), read back from the rotated axes.
		public Vector3 eulerAngles {
			get {
				N.Vector3 right = N.Vector3.Transform(N.Vector3.UnitX, q), up = N.Vector3.Transform(N.Vector3.UnitY, q), forward = N.Vector3.Transform(N.Vector3.UnitZ, q);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.Y, -1, 1))), Degrees(MathF.Atan2(forward.X, forward.Z)), Degrees(MathF.Atan2(right.Y, up.Y)));
			}
		}

		static float Degrees(float radians) {
			return (radians * Mathf.Rad2Deg % 360 + 360) % 360;
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>
		/// NextDouble never gives 1, while Unity's value can be 1.
		/// </summary>
		public static float value { get { return (float)random.NextDouble(); } }
	}

	public static class Time {
		/// <summary>
		/// A fixed 0.02 s whatever the call, where Unity gives the frame's real time outside
		/// FixedUpdate.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
	}
}
