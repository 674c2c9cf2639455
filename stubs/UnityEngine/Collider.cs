// A plain stand-in for the engine's colliders: enabled, trigger flag and world bounds from the transform.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		private bool m_enabled = true;
		private bool m_isTrigger;

		public bool enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				m_enabled = value;
			}
		}

		public bool isTrigger
		{
			get
			{
				return m_isTrigger;
			}
			set
			{
				m_isTrigger = value;
			}
		}

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Rigidbody rb = t.m_gameObject.GetComponent<Rigidbody>();
					if (rb != null)
					{
						return rb;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Always computed from the transform here, even when the collider is disabled or its
		/// object is inactive, unlike Unity, which returns an empty box in those cases.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				return WorldBounds();
			}
		}

		internal virtual Bounds WorldBounds()
		{
			return BoxBounds(transform, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
		}

		// World-space box around a local box (centre, size) of the transform.
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 h = size * 0.5f;
			float minX = float.MaxValue, minY = float.MaxValue, minZ = float.MaxValue;
			float maxX = float.MinValue, maxY = float.MinValue, maxZ = float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 corner = new Vector3(center.x + ((i & 1) == 0 ? -h.x : h.x), center.y + ((i & 2) == 0 ? -h.y : h.y), center.z + ((i & 4) == 0 ? -h.z : h.z));
				Vector3 w = t.TransformPoint(corner);
				minX = Math.Min(minX, w.x);
				minY = Math.Min(minY, w.y);
				minZ = Math.Min(minZ, w.z);
				maxX = Math.Max(maxX, w.x);
				maxY = Math.Max(maxY, w.y);
				maxZ = Math.Max(maxZ, w.z);
			}
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, (minZ + maxZ) * 0.5f), new Vector3(maxX - minX, maxY - minY, maxZ - minZ));
		}
	}

	public class SphereCollider : Collider
	{
		private Vector3 m_center = new Vector3(0f, 0f, 0f);
		private float m_radius = 0.5f;

		public Vector3 center
		{
			get
			{
				return m_center;
			}
			set
			{
				m_center = value;
			}
		}

		public float radius
		{
			get
			{
				return m_radius;
			}
			set
			{
				m_radius = value;
			}
		}

		internal Vector3 WorldCenter
		{
			get
			{
				return transform.TransformPoint(m_center);
			}
		}

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return m_radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds()
		{
			float r = WorldRadius;
			return new Bounds(WorldCenter, new Vector3(r * 2f, r * 2f, r * 2f));
		}
	}

	public class BoxCollider : Collider
	{
		private Vector3 m_center = new Vector3(0f, 0f, 0f);
		private Vector3 m_size = new Vector3(1f, 1f, 1f);

		public Vector3 center
		{
			get
			{
				return m_center;
			}
			set
			{
				m_center = value;
			}
		}

		public Vector3 size
		{
			get
			{
				return m_size;
			}
			set
			{
				m_size = value;
			}
		}

		internal override Bounds WorldBounds()
		{
			return BoxBounds(transform, m_center, m_size);
		}
	}

	public class CapsuleCollider : Collider
	{
		private Vector3 m_center = new Vector3(0f, 0f, 0f);
		private float m_radius = 0.5f;
		private float m_height = 2f;
		private int m_direction = 1;

		public Vector3 center
		{
			get
			{
				return m_center;
			}
			set
			{
				m_center = value;
			}
		}

		public float radius
		{
			get
			{
				return m_radius;
			}
			set
			{
				m_radius = value;
			}
		}

		public float height
		{
			get
			{
				return m_height;
			}
			set
			{
				m_height = value;
			}
		}

		public int direction
		{
			get
			{
				return m_direction;
			}
			set
			{
				m_direction = value;
			}
		}

		internal override Bounds WorldBounds()
		{
			float d = m_radius * 2f;
			float len = Math.Max(m_height, d);
			Vector3 size = new Vector3(m_direction == 0 ? len : d, m_direction == 1 ? len : d, m_direction == 2 ? len : d);
			return BoxBounds(transform, m_center, size);
		}
	}

}
