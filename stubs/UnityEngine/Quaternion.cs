// A plain stand-in for the engine's Quaternion (Euler order: z, then x, then y).
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Rotations are computed in managed code with double-precision intermediates and float
	/// results. Euler builds the quaternion as qy * qx * qz, and eulerAngles reads the angles back
	/// from rotation-matrix entries in the same z-x-y order. LookRotation builds the axes r, u, f
	/// and FromAxes turns them into a quaternion. Slerp, Lerp and FromToRotation renormalise
	/// through Normalized, which falls back to identity for a near-zero result.
	/// </summary>
	[Serializable]
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		/// <summary>Angles in degrees, each in 0..360, such that Euler(eulerAngles) gives this rotation.</summary>
		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		/// <summary>Rotation by z degrees about z, then x about x, then y about y (q = qy * qx * qz).</summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * Mathf.Deg2Rad * 0.5;
			double hy = y * Mathf.Deg2Rad * 0.5;
			double hz = z * Mathf.Deg2Rad * 0.5;
			double sx = Math.Sin(hx), cx = Math.Cos(hx);
			double sy = Math.Sin(hy), cy = Math.Cos(hy);
			double sz = Math.Sin(hz), cz = Math.Cos(hz);
			// qy * qx, with qy = (0, sy, 0, cy) and qx = (sx, 0, 0, cx)
			double ax = cy * sx;
			double ay = sy * cx;
			double az = -sy * sx;
			double aw = cy * cx;
			// (qy * qx) * qz, with qz = (0, 0, sz, cz)
			return new Quaternion(
				(float)(ax * cz + ay * sz),
				(float)(ay * cz - ax * sz),
				(float)(aw * sz + az * cz),
				(float)(aw * cz - az * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double mag = Math.Sqrt((double)axis.x * axis.x + (double)axis.y * axis.y + (double)axis.z * axis.z);
			if (mag < 1e-12)
			{
				return identity;
			}
			double half = angle * Mathf.Deg2Rad * 0.5;
			double s = Math.Sin(half) / mag;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		/// <summary>The shortest rotation that turns the direction fromDirection into toDirection.</summary>
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized;
			Vector3 to = toDirection.normalized;
			if (from.sqrMagnitude == 0f || to.sqrMagnitude == 0f)
			{
				return identity;
			}
			double dot = Vector3.Dot(from, to);
			if (dot >= 1.0 - 1e-7)
			{
				return identity;
			}
			if (dot <= -1.0 + 1e-7)
			{
				// Half a turn about any axis at right angles to from.
				Vector3 axis = Vector3.Cross(from, Math.Abs(from.x) < 0.9f ? Vector3.right : Vector3.up).normalized;
				return new Quaternion(axis.x, axis.y, axis.z, 0f);
			}
			Vector3 c = Vector3.Cross(from, to);
			return Normalized(c.x, c.y, c.z, 1.0 + dot);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		/// <summary>Rotation whose z axis points along forward and whose y axis lies toward upwards.</summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			// A zero forward gives identity here without any message, whereas Unity also logs that
			// the look rotation viewing vector is zero.
			if (f.sqrMagnitude == 0f)
			{
				return identity;
			}
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f)
			{
				// upwards is along forward: no roll can be chosen, take the shortest turn.
				return FromToRotation(Vector3.forward, f);
			}
			r = r.normalized;
			Vector3 u = Vector3.Cross(f, r);
			return FromAxes(r, u, f);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			double n = Dot(rotation, rotation);
			if (n <= 0.0)
			{
				return rotation;
			}
			return new Quaternion((float)(-rotation.x / n), (float)(-rotation.y / n), (float)(-rotation.z / n), (float)(rotation.w / n));
		}

		public static float Dot(Quaternion a, Quaternion b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
		}

		/// <summary>Angle in degrees between two rotations.</summary>
		public static float Angle(Quaternion a, Quaternion b)
		{
			double dot = Math.Min(Math.Abs((double)Dot(a, b)), 1.0);
			if (dot > 1.0 - 1e-6)
			{
				return 0f;
			}
			return (float)(Math.Acos(dot) * 2.0 * (180.0 / Math.PI));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			return SlerpUnclamped(a, b, Mathf.Clamp01(t));
		}

		public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			double dot = Dot(a, b);
			double sign = 1.0;
			if (dot < 0.0)
			{
				// Take the short way round.
				dot = -dot;
				sign = -1.0;
			}
			double wa;
			double wb;
			if (dot > 0.9999)
			{
				wa = 1.0 - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double sinTheta = Math.Sin(theta);
				wa = Math.Sin((1.0 - t) * theta) / sinTheta;
				wb = Math.Sin(t * theta) / sinTheta;
			}
			wb *= sign;
			return Normalized(
				wa * a.x + wb * b.x,
				wa * a.y + wb * b.y,
				wa * a.z + wb * b.z,
				wa * a.w + wb * b.w);
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			double wb = Dot(a, b) < 0f ? -t : t;
			double wa = 1.0 - t;
			return Normalized(
				wa * a.x + wb * b.x,
				wa * a.y + wb * b.y,
				wa * a.z + wb * b.z,
				wa * a.w + wb * b.w);
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f)
			{
				return to;
			}
			return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// v' = v + w t + q.xyz x t, with t = 2 (q.xyz x v)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}

		/// <summary>True when the two rotations are (nearly) the same.</summary>
		public static bool operator ==(Quaternion lhs, Quaternion rhs)
		{
			return Dot(lhs, rhs) > 0.999999f;
		}

		public static bool operator !=(Quaternion lhs, Quaternion rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Quaternion))
			{
				return false;
			}
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return ToString("F1");
		}

		public string ToString(string format)
		{
			return "(" + x.ToString(format, CultureInfo.InvariantCulture) + ", "
				+ y.ToString(format, CultureInfo.InvariantCulture) + ", "
				+ z.ToString(format, CultureInfo.InvariantCulture) + ", "
				+ w.ToString(format, CultureInfo.InvariantCulture) + ")";
		}

		private static Quaternion Normalized(double x, double y, double z, double w)
		{
			double n = Math.Sqrt(x * x + y * y + z * z + w * w);
			if (n < 1e-12)
			{
				return identity;
			}
			return new Quaternion((float)(x / n), (float)(y / n), (float)(z / n), (float)(w / n));
		}

		/// <summary>The rotation whose matrix has the columns r, u, f.</summary>
		private static Quaternion FromAxes(Vector3 r, Vector3 u, Vector3 f)
		{
			double m00 = r.x, m01 = u.x, m02 = f.x;
			double m10 = r.y, m11 = u.y, m12 = f.y;
			double m20 = r.z, m21 = u.z, m22 = f.z;
			double trace = m00 + m11 + m22;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				return Normalized((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25 * s);
			}
			if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				return Normalized(0.25 * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				return Normalized((m01 + m10) / s, 0.25 * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			double s2 = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
			return Normalized((m02 + m20) / s2, (m12 + m21) / s2, 0.25 * s2, (m10 - m01) / s2);
		}

		private static Vector3 ToEuler(Quaternion q)
		{
			double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
			if (n < 1e-12)
			{
				return Vector3.zero;
			}
			double x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n;
			// The matrix entries needed; R = Ry * Rx * Rz.
			double m00 = 1.0 - 2.0 * (y * y + z * z);
			double m01 = 2.0 * (x * y - w * z);
			double m02 = 2.0 * (x * z + w * y);
			double m10 = 2.0 * (x * y + w * z);
			double m11 = 1.0 - 2.0 * (x * x + z * z);
			double m12 = 2.0 * (y * z - w * x);
			double m22 = 1.0 - 2.0 * (x * x + y * y);
			double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
			double ex = Math.Atan2(-m12, cosX);
			double ey;
			double ez;
			if (cosX > 1e-4)
			{
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else
			{
				// Looking straight up or down: only y - z (or y + z) is defined; keep z at 0.
				ez = 0.0;
				ey = -m12 > 0.0 ? Math.Atan2(m01, m00) : Math.Atan2(-m01, m00);
			}
			return new Vector3(To360(ex), To360(ey), To360(ez));
		}

		private static float To360(double radians)
		{
			double degrees = radians * (180.0 / Math.PI);
			degrees %= 360.0;
			if (degrees < 0.0)
			{
				degrees += 360.0;
			}
			float result = (float)degrees;
			return result >= 360f ? 0f : result;
		}
	}
}
