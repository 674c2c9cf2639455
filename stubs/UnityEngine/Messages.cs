// A plain stand-in for the engine's message dispatch: finds message methods by name (any access, most derived first).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		internal sealed class Handler
		{
			public MethodInfo Method;
			public int ParameterCount;
			public Type ParameterType;
		}

		private static readonly Dictionary<Type, Dictionary<string, Handler>> s_cache = new Dictionary<Type, Dictionary<string, Handler>>();
		private static readonly object[] s_noArgs = new object[0];

		internal static Handler Find(Type type, string name)
		{
			Dictionary<string, Handler> perType;
			if (!s_cache.TryGetValue(type, out perType))
			{
				perType = new Dictionary<string, Handler>();
				s_cache[type] = perType;
			}
			Handler handler;
			if (perType.TryGetValue(name, out handler))
			{
				return handler;
			}
			handler = null;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
					{
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1)
					{
						continue;
					}
					if (handler == null || (handler.ParameterCount == 1 && ps.Length == 0))
					{
						handler = new Handler { Method = m, ParameterCount = ps.Length, ParameterType = ps.Length == 1 ? ps[0].ParameterType : null };
					}
				}
				if (handler != null)
				{
					break;
				}
			}
			perType[name] = handler;
			return handler;
		}

		// Among overloads of one name, the one whose parameter takes an argument of this type.
		private static Handler FindOverload(Type type, string name, Type argType)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (MethodInfo m in type.GetMethods(flags))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name == name && ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType))
				{
					return new Handler { Method = m, ParameterCount = 1, ParameterType = ps[0].ParameterType };
				}
			}
			return null;
		}

		// Calls a message on one behaviour; exceptions are printed and swallowed, as the engine does.
		internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg, out object result)
		{
			result = null;
			Handler h = Find(target.GetType(), name);
			if (h == null)
			{
				return false;
			}
			object[] args = s_noArgs;
			if (h.ParameterCount == 1 && hasArg && arg != null && !h.ParameterType.IsInstanceOfType(arg))
			{
				h = FindOverload(target.GetType(), name, arg.GetType()) ?? h;
			}
			if (h.ParameterCount == 1)
			{
				if (!hasArg)
				{
					Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": calling it with no parameters but the function requires 1.");
					return true;
				}
				args = new object[] { arg };
			}
			try
			{
				result = h.Method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": " + e.Message);
			}
			return true;
		}

		internal static bool Call(MonoBehaviour target, string name)
		{
			object result;
			return Call(target, name, null, false, out result);
		}

		internal static bool Call(MonoBehaviour target, string name, object arg)
		{
			object result;
			return Call(target, name, arg, true, out result);
		}

		internal static bool Has(MonoBehaviour target, string name)
		{
			return Find(target.GetType(), name) != null;
		}

		// Engine callbacks such as OnPostRender: enabled behaviours of an active object only.
		internal static void SendToLiveBehaviours(GameObject go, string name)
		{
			Component[] comps = go.m_components.ToArray();
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_live)
				{
					Call(mb, name);
				}
			}
		}

		// SendMessage: every behaviour (enabled or not) of an active object; returns how many received it.
		internal static int SendToObject(GameObject go, string name, object arg)
		{
			if (Object.IsNull(go) || !go.m_active)
			{
				return 0;
			}
			int received = 0;
			Component[] comps = go.m_components.ToArray();
			foreach (Component c in comps)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_destroyed)
				{
					continue;
				}
				object result;
				if (Call(mb, name, arg, true, out result))
				{
					received++;
				}
			}
			return received;
		}
	}
}
