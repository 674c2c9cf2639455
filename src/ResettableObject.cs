/*
 * Records a GameObject's local transform, parent and active state once, then restores them on
 * request. Init takes the snapshot and registers with ResettableObjectList. ProcessReset throws if
 * called before Init; otherwise it restores whichever parts the serialized flags select and can
 * then send a named message to a target object. DisableObject deactivates the whole hierarchy.
 */
using UnityEngine;

public class ResettableObject : MonoBehaviour 
{
	private bool m_inited = false;

   	private Vector3 m_localPosition;
   	private Quaternion m_localRotation;
   	private Vector3 m_localScale;
	private Transform m_initialParent;
   	private bool m_initialActiveState;

   	[SerializeField]
   	private bool resetTransform = true;
	
	[SerializeField]
   	private bool resetActiveState = true;
	
	[SerializeField]
    private bool resetParenting = false;

   	public GameObject OnResetCallbackTaget;
   	public string OnResetCallbackName;

	public void Init()
	{
		// Repeat calls return here, so the object is registered and snapshotted only once.
		if (m_inited)
			return;

		m_inited = true;

		MonoSingleton<ResettableObjectList>.Instance.RegisterObject(this);

		Transform tr = transform;

		m_localPosition = tr.localPosition;
		m_localRotation = tr.localRotation;
		m_localScale = tr.localScale;
		
		m_initialActiveState = gameObject.active;
		
		m_initialParent = tr.parent;
   	}
 
	public void ProcessReset()
	{
		if (!m_inited)
            throw new System.ApplicationException("Not inited!");

		Transform tr = transform;

		if (resetParenting)
		{
			tr.parent = m_initialParent;
		}
		
		if (resetTransform)
		{
			tr.localPosition = m_localPosition;	
			tr.localRotation = m_localRotation;
	
			tr.localScale = m_localScale;
		}
	
		if (resetActiveState)
		{
			gameObject.SetActiveRecursively(m_initialActiveState);
		}

		// Without a callback name the reset ends here; a null target falls back to this object.
		if (OnResetCallbackName == null || OnResetCallbackName.Length == 0)
			return;

		if (OnResetCallbackTaget == null)
			OnResetCallbackTaget = gameObject;

		// An inactive target is switched on for the message and off again afterwards.
		// RequireReceiver makes Unity report an error if no component handles the name.
		bool targetWasActive = OnResetCallbackTaget.active;

		if (!targetWasActive)
			OnResetCallbackTaget.active = true;

		OnResetCallbackTaget.SendMessage(OnResetCallbackName, gameObject, SendMessageOptions.RequireReceiver);

		if (!targetWasActive)
			OnResetCallbackTaget.active = false;
   	}

	public void DisableObject()
	{
		if (!m_inited)
            throw new System.ApplicationException("Not inited!");

		gameObject.SetActiveRecursively(false);
	}

	public static void DisableObject(GameObject obj)
	{
		ResettableObject resettableObject = obj.GetComponent<ResettableObject>();
		if (resettableObject == null)
			throw new System.ApplicationException("Attach a ResettableObject script to game object if you want to ");
            
		resettableObject.DisableObject();
	}
}
