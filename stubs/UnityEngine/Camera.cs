// A plain stand-in for the engine's Camera: settings and a plain perspective (or orthographic) projection.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		private float m_fieldOfView = 60f;
		private float m_nearClipPlane = 0.3f;
		private float m_farClipPlane = 1000f;
		private float m_aspect = -1f;
		private bool m_orthographic;
		private float m_orthographicSize = 5f;
		private Color m_backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.Cameras())
				{
					if (!c.m_destroyed && c.enabled && c.m_gameObject.m_active && c.m_gameObject.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get
			{
				return main;
			}
		}

		public float fieldOfView
		{
			get
			{
				return m_fieldOfView;
			}
			set
			{
				m_fieldOfView = value;
			}
		}

		public float nearClipPlane
		{
			get
			{
				return m_nearClipPlane;
			}
			set
			{
				m_nearClipPlane = value;
			}
		}

		public float farClipPlane
		{
			get
			{
				return m_farClipPlane;
			}
			set
			{
				m_farClipPlane = value;
			}
		}

		public float aspect
		{
			get
			{
				return m_aspect > 0f ? m_aspect : (float)pixelWidth / Math.Max(1, pixelHeight);
			}
			set
			{
				m_aspect = value;
			}
		}

		public bool orthographic
		{
			get
			{
				return m_orthographic;
			}
			set
			{
				m_orthographic = value;
			}
		}

		public float orthographicSize
		{
			get
			{
				return m_orthographicSize;
			}
			set
			{
				m_orthographicSize = value;
			}
		}

		public Color backgroundColor
		{
			get
			{
				return m_backgroundColor;
			}
			set
			{
				m_backgroundColor = value;
			}
		}

		/// <summary>
		/// Always the full screen size, unlike Unity, where pixelWidth and pixelHeight follow the
		/// camera's viewport rect; this stub has no viewport rect, so every viewport and screen
		/// conversion below assumes the camera fills the screen.
		/// </summary>
		public float pixelWidth
		{
			get
			{
				return Screen.width;
			}
		}

		public float pixelHeight
		{
			get
			{
				return Screen.height;
			}
		}

		// Half extents of the view at distance 1 (perspective) or of the whole view (orthographic).
		private void HalfExtents(out float halfWidth, out float halfHeight)
		{
			if (m_orthographic)
			{
				halfHeight = m_orthographicSize;
			}
			else
			{
				halfHeight = (float)Math.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad);
			}
			halfWidth = halfHeight * aspect;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 v = Quaternion.Inverse(t.rotation) * (position - t.position);
			float hw, hh;
			HalfExtents(out hw, out hh);
			if (m_orthographic)
			{
				return new Vector3(0.5f + v.x / hw * 0.5f, 0.5f + v.y / hh * 0.5f, v.z);
			}
			float z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			return new Vector3(0.5f + v.x / (z * hw) * 0.5f, 0.5f + v.y / (z * hh) * 0.5f, v.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 vp = WorldToViewportPoint(position);
			return new Vector3(vp.x * pixelWidth, vp.y * pixelHeight, vp.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hw, hh;
			HalfExtents(out hw, out hh);
			float x = (position.x - 0.5f) * 2f * hw;
			float y = (position.y - 0.5f) * 2f * hh;
			Vector3 local = m_orthographic ? new Vector3(x, y, position.z) : new Vector3(x * position.z, y * position.z, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float vx = position.x / pixelWidth;
			float vy = position.y / pixelHeight;
			Vector3 origin = ViewportToWorldPoint(new Vector3(vx, vy, m_nearClipPlane));
			if (m_orthographic)
			{
				return new Ray(origin, transform.forward);
			}
			return new Ray(origin, origin - transform.position);
		}
	}
}
