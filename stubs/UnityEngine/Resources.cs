// A plain stand-in for the engine's Resources: FindObjectsOfTypeAll over every live GameObject and component.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.FindObjects(type, true, false);
		}
	}
}
