// A plain stand-in for the engine's Instantiate: deep clone of a hierarchy, serialized fields copied and references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		private sealed class RefComparer : IEqualityComparer<Object>
		{
			public bool Equals(Object a, Object b)
			{
				return ReferenceEquals(a, b);
			}

			public int GetHashCode(Object o)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o);
			}
		}

		private static readonly Dictionary<Type, FieldInfo[]> s_fieldCache = new Dictionary<Type, FieldInfo[]>();
		private static readonly Assembly s_engineAssembly = typeof(Object).Assembly;

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject srcRoot = original as GameObject;
			if (srcRoot == null && original is Component)
			{
				srcRoot = ((Component)original).m_gameObject;
			}
			if (srcRoot == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefComparer());
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject cloneRoot = CloneGameObject(srcRoot, null, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map);
			}

			Transform rt = cloneRoot.m_transform;
			rt.m_localPosition = position.HasValue ? position.Value : srcRoot.m_transform.position;
			rt.m_localRotation = rotation.HasValue ? rotation.Value : srcRoot.m_transform.rotation;
			cloneRoot.name = srcRoot.name + "(Clone)";

			AwakeHierarchy(cloneRoot);
			return map[original];
		}

		private static GameObject CloneGameObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.m_active = src.m_prefabActive ?? src.m_active;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			Transform st = src.m_transform;
			Transform t = go.m_transform;
			map[st] = t;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			if (parent != null)
			{
				t.SetParentRaw(parent);
			}
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed)
				{
					continue;
				}
				Component copy = go.AddComponentInternal(c.GetType());
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in st.m_children)
			{
				CloneGameObject(child.m_gameObject, t, map, pairs);
			}
			return go;
		}

		private static void AwakeHierarchy(GameObject go)
		{
			if (go.m_active)
			{
				foreach (Component c in go.m_components.ToArray())
				{
					Engine.AwakeOrDefer(c);
				}
			}
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				AwakeHierarchy(child.m_gameObject);
			}
		}

		// Fields the engine would serialize, of a component or of a plain class or struct it holds: for the engine's
		// own types every field (below Component) not marked [NonSerialized]; for script types the public ones not
		// [NonSerialized] and the others with [SerializeField].
		private static FieldInfo[] SerializedFields(Type type)
		{
			FieldInfo[] cached;
			if (s_fieldCache.TryGetValue(type, out cached))
			{
				return cached;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
			{
				bool engineType = t.Assembly == s_engineAssembly;
				foreach (FieldInfo f in t.GetFields(flags))
				{
					if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
					{
						continue;
					}
					if (!engineType)
					{
						bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true);
						if (!serialized || !IsSerializableType(f.FieldType))
						{
							continue;
						}
					}
					list.Add(f);
				}
			}
			cached = list.ToArray();
			s_fieldCache[type] = cached;
			return cached;
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
			{
				return true;
			}
			if (t.IsArray)
			{
				// An array of arrays or lists passes here by recursion, for example int[][],
				// unlike Unity, which does not serialize an array or List whose element type is
				// itself an array or List.
				return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				return IsSerializableType(t.GetGenericArguments()[0]);
			}
			if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType)
			{
				return false;
			}
			if (t.Assembly == s_engineAssembly)
			{
				return true;
			}
			return t.IsSerializable;
		}

		private static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
			{
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			// A null field holding a plain serializable class, array or List stays null in the
			// clone here, unlike Unity's serializer, which gives such fields a new default
			// instance or an empty collection.
			if (value == null)
			{
				return null;
			}
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null))
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string)
			{
				return value;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					copy.SetValue(CopyValue(a.GetValue(i), map), i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list)
				{
					copy.Add(CopyValue(item, map));
				}
				return copy;
			}
			if (t.IsValueType && (t.Assembly == s_engineAssembly || !HasObjectFields(t)))
			{
				return value;
			}
			// A plain serializable class or struct: copied by value, field by field.
			object clone = t.IsValueType ? Activator.CreateInstance(t) : Activator.CreateInstance(t, true);
			foreach (FieldInfo f in SerializedFields(t))
			{
				f.SetValue(clone, CopyValue(f.GetValue(value), map));
			}
			return clone;
		}

		private static bool HasObjectFields(Type t)
		{
			foreach (FieldInfo f in SerializedFields(t))
			{
				if (!f.FieldType.IsPrimitive && !f.FieldType.IsEnum)
				{
					return true;
				}
			}
			return false;
		}
	}
}
