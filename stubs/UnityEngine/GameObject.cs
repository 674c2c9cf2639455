// A plain stand-in for the engine's GameObject: name, tag, own active flag, components and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_active = true;
		internal bool m_keptOnLoad;
		internal bool? m_prefabActive;
		internal readonly int m_order;
		private string m_tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			m_order = Engine.NextOrder();
			Engine.RegisterGameObject(this);
			m_transform = (Transform)AddComponentInternal(typeof(Transform));
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public string tag
		{
			get
			{
				return m_tag;
			}
			set
			{
				m_tag = value ?? "Untagged";
			}
		}

		/// <summary>
		/// Any int is stored in this stub, while Unity accepts only layers 0 to 31 and reports an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public bool active
		{
			get
			{
				return m_active;
			}
			set
			{
				SetActiveOwn(value);
			}
		}

		// Children before their parent, as the engine does: an OnEnable finds its children already switched.
		public void SetActiveRecursively(bool state)
		{
			Transform t = m_transform;
			if (t != null)
			{
				Transform[] children = t.m_children.ToArray();
				foreach (Transform child in children)
				{
					if (!IsNull(child))
					{
						child.gameObject.SetActiveRecursively(state);
					}
				}
			}
			SetActiveOwn(state);
		}

		private void SetActiveOwn(bool value)
		{
			if (m_active == value || m_destroyed)
			{
				return;
			}
			m_active = value;
			Component[] comps = m_components.ToArray();
			foreach (Component c in comps)
			{
				if (c.m_destroyed)
				{
					continue;
				}
				if (value && !c.m_awoken)
				{
					Engine.AwakeOrDefer(c);
				}
				else
				{
					c.RefreshLive();
				}
				if (!m_active && value)
				{
					// An Awake or OnEnable switched the object off again.
					break;
				}
			}
			if (!value)
			{
				foreach (Component c in comps)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						Engine.StopCoroutines(mb, null);
					}
				}
			}
		}

		public Transform transform
		{
			get
			{
				return m_transform;
			}
		}

		public Collider collider
		{
			get
			{
				return GetComponent<Collider>();
			}
		}

		public Rigidbody rigidbody
		{
			get
			{
				return GetComponent<Rigidbody>();
			}
		}

		public Renderer renderer
		{
			get
			{
				return GetComponent<Renderer>();
			}
		}

		public Animation animation
		{
			get
			{
				return GetComponent<Animation>();
			}
		}

		public ParticleSystem particleSystem
		{
			get
			{
				return GetComponent<ParticleSystem>();
			}
		}

		public AudioSource audio
		{
			get
			{
				return GetComponent<AudioSource>();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) && m_transform != null)
			{
				return null;
			}
			foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent req = (RequireComponent)attr;
				foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (needed != null && GetComponent(needed) == null)
					{
						AddComponent(needed);
					}
				}
			}
			Component c = AddComponentInternal(componentType);
			if (m_active)
			{
				Engine.AwakeOrDefer(c);
			}
			return c;
		}

		internal Component AddComponentInternal(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			c.m_order = Engine.NextOrder();
			m_components.Add(c);
			Engine.RegisterComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && c is T)
				{
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_components)
			{
				if (!c.m_destroyed && type.IsInstanceOfType(c))
				{
					list.Add(c);
				}
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			if (m_active)
			{
				Component c = GetComponent(type);
				if (c != null)
				{
					return c;
				}
			}
			foreach (Transform child in m_transform.m_children)
			{
				Component c = child.gameObject.GetComponentInChildren(type);
				if (c != null)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			CollectInChildren(typeof(T), includeInactive, list);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		private void CollectInChildren<T>(Type type, bool includeInactive, List<T> list)
		{
			if (m_active || includeInactive)
			{
				foreach (Component c in m_components)
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c))
					{
						list.Add((T)(object)c);
					}
				}
			}
			foreach (Transform child in m_transform.m_children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, list);
			}
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			int received = Messages.SendToObject(this, methodName, value);
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			int received = Broadcast(methodName, parameter);
			if (received == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private int Broadcast(string methodName, object parameter)
		{
			int received = Messages.SendToObject(this, methodName, parameter);
			Transform[] children = m_transform.m_children.ToArray();
			foreach (Transform child in children)
			{
				if (!IsNull(child))
				{
					received += child.gameObject.Broadcast(methodName, parameter);
				}
			}
			return received;
		}

		public static GameObject Find(string name)
		{
			if (name == null)
			{
				return null;
			}
			if (name.IndexOf('/') >= 0)
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Engine.GameObjects())
				{
					if (go.m_active && go.m_transform.m_parent == null && go.name == rootName)
					{
						if (slash < 0)
						{
							return go;
						}
						Transform t = go.m_transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.m_active)
						{
							return t.gameObject;
						}
					}
				}
				return null;
			}
			foreach (GameObject go in Engine.GameObjects())
			{
				if (go.m_active && go.name == name)
				{
					return go;
				}
			}
			return null;
		}
	}
}
