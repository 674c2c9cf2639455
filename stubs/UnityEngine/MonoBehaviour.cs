// A plain stand-in for the engine's MonoBehaviour: message calls, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[System.NonSerialized]
		internal bool m_started;

		internal override void OnEngineAwake()
		{
			Messages.Call(this, "Awake");
		}

		internal override void OnEngineEnable()
		{
			Messages.Call(this, "OnEnable");
		}

		internal override void OnEngineDisable()
		{
			Messages.Call(this, "OnDisable");
		}

		internal override void OnEngineDestroy()
		{
			if (m_awoken)
			{
				Messages.Call(this, "OnDestroy");
			}
		}

		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			Engine.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return Engine.IsInvoking(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			object value = null;
			Messages.Handler h = Messages.Find(GetType(), methodName);
			if (h == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object result;
			Messages.Call(this, methodName, value, h.ParameterCount == 1, out result);
			return Engine.StartCoroutine(this, result as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Engine.StopCoroutines(this, methodName);
		}

		public void StopAllCoroutines()
		{
			Engine.StopCoroutines(this, null);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
