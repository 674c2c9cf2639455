/*
 * In Start, calls Init on every ResettableObject found, which registers each one here.
 * ProcessReset then resets them all in registration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResettableObjectList : MonoSingleton<ResettableObjectList>
{
	List<ResettableObject> m_objects = new List<ResettableObject>(32);

	public void RegisterObject(ResettableObject obj)
	{
		m_objects.Add(obj);
	}

	public void ProcessReset()
	{
		foreach(ResettableObject o in m_objects)
			o.ProcessReset();
	}

	void Start()
	{
		Object[] resettableObjects = Resources.FindObjectsOfTypeAll(typeof(ResettableObject));

		foreach (Object o in resettableObjects)
		{
			ResettableObject resetObject = (ResettableObject)o;

			resetObject.Init();
		}
	}
}
