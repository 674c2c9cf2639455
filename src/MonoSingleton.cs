using UnityEngine;

/// <summary>
/// Base of the scene singletons: Instance finds the scene object on first use and runs Init once,
/// before the object's own Awake if someone asks early. OnReleaseInstance runs when it is destroyed.
/// </summary>
public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance;
	private bool m_inited;

	public static T Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = (T)FindObjectOfType(typeof(T));
				if (m_instance != null)
				{
					m_instance.InitOnce();
				}
			}
			return m_instance;
		}
	}

	public static bool HasInstance
	{
		get { return m_instance != null; }
	}

	public virtual void Init()
	{
	}

	protected virtual void OnReleaseInstance()
	{
	}

	private void InitOnce()
	{
		if (!m_inited)
		{
			m_inited = true;
			Init();
		}
	}

	private void Awake()
	{
		if (m_instance == null)
		{
			m_instance = (T)this;
		}
		if (m_instance == this)
		{
			InitOnce();
		}
	}

	private void OnDestroy()
	{
		if (m_instance == this)
		{
			OnReleaseInstance();
			m_instance = null;
		}
	}
}
