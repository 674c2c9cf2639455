// A plain stand-in for the engine's renderers, mesh filter and projector: materials, bounds and visibility.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool m_enabled = true;
		private Material[] m_sharedMaterials = new Material[0];
		[NonSerialized]
		private bool m_instanced;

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

		public Material sharedMaterial
		{
			get
			{
				return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null;
			}
			set
			{
				if (m_sharedMaterials.Length == 0)
				{
					m_sharedMaterials = new Material[1];
				}
				m_sharedMaterials[0] = value;
				m_instanced = false;
			}
		}

		public Material[] sharedMaterials
		{
			get
			{
				return (Material[])m_sharedMaterials.Clone();
			}
			set
			{
				m_sharedMaterials = value == null ? new Material[0] : (Material[])value.Clone();
				m_instanced = false;
			}
		}

		// The first read gives this renderer its own copies of its materials, as the engine does.
		public Material material
		{
			get
			{
				Instance();
				return m_sharedMaterials[0];
			}
			set
			{
				sharedMaterial = value;
				m_instanced = true;
			}
		}

		public Material[] materials
		{
			get
			{
				Instance();
				return (Material[])m_sharedMaterials.Clone();
			}
			set
			{
				sharedMaterials = value;
				m_instanced = true;
			}
		}

		private void Instance()
		{
			if (m_sharedMaterials.Length == 0)
			{
				m_sharedMaterials = new Material[1];
			}
			if (m_instanced)
			{
				return;
			}
			for (int i = 0; i < m_sharedMaterials.Length; i++)
			{
				Material shared = m_sharedMaterials[i];
				Material copy = shared != null ? new Material(shared) : new Material((Shader)null);
				copy.name = (shared != null ? shared.name : "Default-Material") + " (Instance)";
				m_sharedMaterials[i] = copy;
			}
			m_instanced = true;
		}

		public Bounds bounds
		{
			get
			{
				MeshFilter filter = GetComponent<MeshFilter>();
				Mesh mesh = filter != null ? filter.sharedMesh : null;
				if (mesh != null)
				{
					Bounds b = mesh.bounds;
					return Collider.BoxBounds(transform, b.center, b.size);
				}
				return Collider.BoxBounds(transform, new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 1f));
			}
		}

		// Visible: enabled on an active object, and the centre of its bounds inside the main camera's view, in front of it.
		public bool isVisible
		{
			get
			{
				if (!m_enabled || !m_gameObject.m_active)
				{
					return false;
				}
				Camera cam = Camera.main;
				if (cam == null)
				{
					return false;
				}
				Vector3 vp = cam.WorldToViewportPoint(bounds.center);
				return vp.z > 0f && vp.x >= 0f && vp.x <= 1f && vp.y >= 0f && vp.y <= 1f;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
	}

	public class MeshFilter : Component
	{
		private Mesh m_sharedMesh;
		[NonSerialized]
		private bool m_instanced;

		public Mesh sharedMesh
		{
			get
			{
				return m_sharedMesh;
			}
			set
			{
				m_sharedMesh = value;
				m_instanced = false;
			}
		}

		// The first read gives this filter its own copy of the mesh, as the engine does.
		public Mesh mesh
		{
			get
			{
				if (!m_instanced)
				{
					m_sharedMesh = m_sharedMesh != null ? (Mesh)Instantiate(m_sharedMesh) : new Mesh();
					m_instanced = true;
				}
				return m_sharedMesh;
			}
			set
			{
				m_sharedMesh = value;
				m_instanced = true;
			}
		}
	}

	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
