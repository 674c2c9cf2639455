// A plain stand-in for the engine's base object: identity, "destroyed is null", Destroy, Instantiate and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceId;

		private int m_instanceId;
		private string m_name;
		internal bool m_destroyed;
		internal bool m_destroyQueued;

		public Object()
		{
			m_instanceId = ++s_nextInstanceId;
		}

		public virtual string name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
			}
		}

		public int GetInstanceID()
		{
			return m_instanceId;
		}

		internal static bool IsNull(Object obj)
		{
			return ReferenceEquals(obj, null) || obj.m_destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object obj)
		{
			return !IsNull(obj);
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return IsNull(this);
			}
			Object o = other as Object;
			if (ReferenceEquals(o, null))
			{
				return false;
			}
			return this == o;
		}

		public override int GetHashCode()
		{
			return m_instanceId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Engine.Destroy(obj, false);
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.Destroy(obj, true);
		}

		/// <summary>
		/// Any target that is not null marks its GameObject here, root or not. The engine keeps
		/// only root GameObjects and warns for the others.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
			{
				return;
			}
			GameObject go = target as GameObject;
			if (go == null && target is Component)
			{
				go = ((Component)target).gameObject;
			}
			if (go != null)
			{
				go.m_keptOnLoad = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		// Instantiate of an asset: a copy with its own identity.
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.m_instanceId = ++s_nextInstanceId;
			copy.m_destroyed = false;
			copy.m_destroyQueued = false;
			return copy;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Engine.FindObjects(type, false, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return Engine.FindObjects(type, false, false);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return (T[])Engine.FindObjects(typeof(T), false, false);
		}
	}
}
