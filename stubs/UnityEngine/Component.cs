// A plain stand-in for the engine's Component: the link to its GameObject and the usual shortcuts.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal int m_order;
		internal bool m_awoken;
		internal bool m_deferred;

		/// <summary>
		/// DestroyComponent never clears m_gameObject, so on a destroyed component this and the
		/// shortcuts below still return the old object, unlike Unity, which throws
		/// MissingReferenceException.
		/// </summary>
		public GameObject gameObject
		{
			get
			{
				return m_gameObject;
			}
		}

		public Transform transform
		{
			get
			{
				return m_gameObject.m_transform;
			}
		}

		public override string name
		{
			get
			{
				return m_gameObject != null ? m_gameObject.name : base.name;
			}
			set
			{
				if (m_gameObject != null)
				{
					m_gameObject.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		public string tag
		{
			get
			{
				return m_gameObject.tag;
			}
			set
			{
				m_gameObject.tag = value;
			}
		}

		public Collider collider
		{
			get
			{
				return m_gameObject.collider;
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				return m_gameObject.rigidbody;
			}
		}

		public Renderer renderer
		{
			get
			{
				return m_gameObject.renderer;
			}
		}

		public Animation animation
		{
			get
			{
				return m_gameObject.animation;
			}
		}

		public ParticleSystem particleSystem
		{
			get
			{
				return m_gameObject.particleSystem;
			}
		}

		public AudioSource audio
		{
			get
			{
				return m_gameObject.audio;
			}
		}

		public T GetComponent<T>()
		{
			return m_gameObject.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return m_gameObject.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return m_gameObject.GetComponents<T>();
		}

		public Component[] GetComponents(Type type)
		{
			return m_gameObject.GetComponents(type);
		}

		public T GetComponentInChildren<T>()
		{
			return m_gameObject.GetComponentInChildren<T>();
		}

		public Component GetComponentInChildren(Type type)
		{
			return m_gameObject.GetComponentInChildren(type);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_gameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return m_gameObject.GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return m_gameObject.GetComponentsInChildren(type, includeInactive);
		}

		public void SendMessage(string methodName)
		{
			m_gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			m_gameObject.SendMessage(methodName, value);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, value, options);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.SendMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName)
		{
			m_gameObject.BroadcastMessage(methodName);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			m_gameObject.BroadcastMessage(methodName, parameter);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			m_gameObject.BroadcastMessage(methodName, parameter, options);
		}

		// Whether the engine treats the component as running (Behaviour: enabled on an active object, after Awake).
		internal virtual void RefreshLive()
		{
		}

		// Called by the engine once, when the component is first awoken on an active object.
		internal virtual void OnEngineAwake()
		{
		}

		// Called by the engine when the component is destroyed.
		internal virtual void OnEngineDestroy()
		{
		}
	}
}
