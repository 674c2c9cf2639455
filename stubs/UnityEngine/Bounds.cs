// A plain stand-in for the engine's Bounds (an axis-aligned box).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		private Vector3 m_center;
		private Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return m_center; }
			set { m_center = value; }
		}

		public Vector3 size
		{
			get { return m_extents * 2f; }
			set { m_extents = value * 0.5f; }
		}

		public Vector3 extents
		{
			get { return m_extents; }
			set { m_extents = value; }
		}

		public Vector3 min
		{
			get { return m_center - m_extents; }
			set { SetMinMax(value, max); }
		}

		public Vector3 max
		{
			get { return m_center + m_extents; }
			set { SetMinMax(min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_extents = (max - min) * 0.5f;
			m_center = min + m_extents;
		}

		/// <summary>True when the boxes overlap or touch.</summary>
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x
				&& aMin.y <= bMax.y && aMax.y >= bMin.y
				&& aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 aMin = min, aMax = max;
			return point.x >= aMin.x && point.x <= aMax.x
				&& point.y >= aMin.y && point.y <= aMax.y
				&& point.z >= aMin.z && point.z <= aMax.z;
		}

		public void Encapsulate(Vector3 point)
		{
			SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}

		public static bool operator ==(Bounds lhs, Bounds rhs)
		{
			return lhs.center == rhs.center && lhs.extents == rhs.extents;
		}

		public static bool operator !=(Bounds lhs, Bounds rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			if (!(other is Bounds))
			{
				return false;
			}
			Bounds b = (Bounds)other;
			return m_center.Equals(b.m_center) && m_extents.Equals(b.m_extents);
		}

		public override int GetHashCode()
		{
			return m_center.GetHashCode() ^ (m_extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return "Center: " + m_center + ", Extents: " + m_extents;
		}
	}
}
