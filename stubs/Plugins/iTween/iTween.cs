// Stands in for iTween: each call adds a tween component that moves, rotates or fades the object over time, then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only four of iTween's ease curves are defined here, while iTween itself offers many more,
	/// such as the sine, cubic, bounce, elastic and spring families, so code that names any other
	/// curve will not compile against this stub.
	/// </summary>
	public enum EaseType
	{
		easeInQuad,
		easeInOutQuad,
		easeOutExpo,
		linear,
	}

	private enum Kind
	{
		Move,
		Rotate,
		RotateBy,
		Look,
		Fade,
	}

	private const float DEFAULT_TIME = 1f;
	private const EaseType DEFAULT_EASE = EaseType.easeOutExpo;
	private const float PATH_LOOK_AHEAD = 0.05f;

	private Kind m_kind;
	private Hashtable m_args;
	private float m_time;
	private float m_delay;
	private EaseType m_ease;
	private bool m_ignoreTimeScale;
	private bool m_isLocal;
	private int m_createdFrame;
	private float m_lastRealTime;
	private float m_elapsed;
	private bool m_started;
	private bool m_done;

	private Vector3 m_fromVector;
	private Vector3 m_toVector;
	private Vector3[] m_path;
	private bool m_orientToPath;
	private Renderer[] m_renderers;
	private float[] m_fromAlphas;
	private float m_toAlpha;

	// Pairs of key and value: Hash("position", v, "time", 2f, ...).
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash: keys and values must come in pairs");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	// Keys: "position" or "x"/"y"/"z", or "path" (Vector3[]) with "movetopath" and "orienttopath"; "islocal".
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		Launch(target, Hash("position", position, "time", time), Kind.Move);
	}

	// Keys: "rotation" (Euler angles, by the shortest way); "islocal".
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate);
	}

	// Turns the object by amount * 360 degrees about its own axes.
	public static void RotateBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), Kind.RotateBy);
	}

	// Keys: "looktarget" (Vector3 or Transform), "axis" ("x", "y" or "z" to turn about that axis only).
	public static void LookTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Look);
	}

	public static void LookTo(GameObject target, Vector3 looktarget, float time)
	{
		Launch(target, Hash("looktarget", looktarget, "time", time), Kind.Look);
	}

	// Fades the alpha of the materials of the object's renderers and of those under it. Key: "alpha".
	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Fade);
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Launch(target, Hash("alpha", alpha, "time", time), Kind.Fade);
	}

	// Removes every tween running on the object, without their "oncomplete".
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.Finish(false);
		}
	}

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null || args == null)
		{
			return;
		}
		// A new tween of the same kind replaces the one running.
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.m_kind == kind)
			{
				running.Finish(false);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.m_kind = kind;
		tween.m_args = args;
		// Only "time" sets the length here; iTween also takes "speed" in its place, which this
		// stub never reads, so such a tween runs for the one-second default.
		tween.m_time = args.Contains("time") ? Convert.ToSingle(args["time"]) : DEFAULT_TIME;
		tween.m_delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// The value is cast straight to EaseType, whereas iTween also accepts the ease as a string
		// name; a string here throws an InvalidCastException.
		tween.m_ease = args.Contains("easetype") ? (EaseType)args["easetype"] : DEFAULT_EASE;
		tween.m_ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
		tween.m_isLocal = args.Contains("islocal") && (bool)args["islocal"];
		tween.m_createdFrame = Time.frameCount;
		tween.m_lastRealTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Each tween here plays through once: keys that iTween honours, such as "looptype", "onstart"
	/// and "onupdate", are never read, so "oncomplete" is the only message ever sent.
	/// </summary>
	private void Update()
	{
		if (m_done || m_args == null)
		{
			return;
		}
		float now = Time.realtimeSinceStartup;
		float delta = m_ignoreTimeScale ? now - m_lastRealTime : Time.deltaTime;
		m_lastRealTime = now;
		// Time counts from the frame after the call.
		if (Time.frameCount == m_createdFrame)
		{
			return;
		}
		m_elapsed += delta;
		if (m_elapsed < m_delay)
		{
			return;
		}
		if (!m_started)
		{
			m_started = true;
			Begin();
		}
		float t = (m_time > 0f) ? Mathf.Clamp01((m_elapsed - m_delay) / m_time) : 1f;
		Apply(Ease(t));
		if (t >= 1f)
		{
			Finish(true);
		}
	}

	// Takes the start values (and works out the end values) when the tween starts.
	private void Begin()
	{
		Transform tr = transform;
		switch (m_kind)
		{
			case Kind.Move:
				m_fromVector = m_isLocal ? tr.localPosition : tr.position;
				if (m_args.Contains("path"))
				{
					Vector3[] nodes = m_args["path"] as Vector3[];
					if (nodes == null || nodes.Length == 0)
					{
						nodes = new Vector3[] { m_fromVector };
					}
					bool moveToPath = !m_args.Contains("movetopath") || (bool)m_args["movetopath"];
					if (moveToPath)
					{
						m_path = new Vector3[nodes.Length + 1];
						m_path[0] = m_fromVector;
						Array.Copy(nodes, 0, m_path, 1, nodes.Length);
					}
					else
					{
						m_path = (Vector3[])nodes.Clone();
					}
					m_orientToPath = m_args.Contains("orienttopath") && (bool)m_args["orienttopath"];
				}
				else
				{
					m_toVector = m_args.Contains("position") ? (Vector3)m_args["position"] : m_fromVector;
					if (m_args.Contains("x"))
					{
						m_toVector.x = Convert.ToSingle(m_args["x"]);
					}
					if (m_args.Contains("y"))
					{
						m_toVector.y = Convert.ToSingle(m_args["y"]);
					}
					if (m_args.Contains("z"))
					{
						m_toVector.z = Convert.ToSingle(m_args["z"]);
					}
				}
				break;

			case Kind.Rotate:
				m_fromVector = m_isLocal ? tr.localEulerAngles : tr.eulerAngles;
				m_toVector = m_args.Contains("rotation") ? (Vector3)m_args["rotation"] : m_fromVector;
				break;

			case Kind.RotateBy:
				m_fromVector = tr.localEulerAngles;
				m_toVector = m_fromVector + (Vector3)m_args["amount"] * 360f;
				break;

			case Kind.Look:
				m_fromVector = tr.eulerAngles;
				object lookTarget = m_args["looktarget"];
				Vector3 point = (lookTarget is Transform) ? ((Transform)lookTarget).position : (Vector3)lookTarget;
				Vector3 dir = point - tr.position;
				m_toVector = (dir.sqrMagnitude > 0f) ? Quaternion.LookRotation(dir).eulerAngles : m_fromVector;
				string axis = m_args.Contains("axis") ? (string)m_args["axis"] : null;
				if (axis == "x")
				{
					m_toVector.y = m_fromVector.y;
					m_toVector.z = m_fromVector.z;
				}
				else if (axis == "y")
				{
					m_toVector.x = m_fromVector.x;
					m_toVector.z = m_fromVector.z;
				}
				else if (axis == "z")
				{
					m_toVector.x = m_fromVector.x;
					m_toVector.y = m_fromVector.y;
				}
				break;

			case Kind.Fade:
				m_renderers = GetComponentsInChildren<Renderer>();
				m_fromAlphas = new float[m_renderers.Length];
				for (int i = 0; i < m_renderers.Length; i++)
				{
					m_fromAlphas[i] = m_renderers[i].material.color.a;
				}
				m_toAlpha = m_args.Contains("alpha") ? Convert.ToSingle(m_args["alpha"]) : 0f;
				break;
		}
	}

	private void Apply(float e)
	{
		Transform tr = transform;
		switch (m_kind)
		{
			case Kind.Move:
				Vector3 pos;
				if (m_path != null)
				{
					pos = PathPoint(m_path, e);
					if (m_orientToPath)
					{
						Vector3 ahead = PathPoint(m_path, Mathf.Min(1f, e + PATH_LOOK_AHEAD)) - pos;
						if (ahead.sqrMagnitude > 1e-8f)
						{
							tr.rotation = Quaternion.LookRotation(ahead);
						}
					}
				}
				else
				{
					pos = Vector3.Lerp(m_fromVector, m_toVector, e);
				}
				if (m_isLocal)
				{
					tr.localPosition = pos;
				}
				else
				{
					tr.position = pos;
				}
				break;

			case Kind.Rotate:
			case Kind.Look:
				Vector3 euler = new Vector3(
					Mathf.LerpAngle(m_fromVector.x, m_toVector.x, e),
					Mathf.LerpAngle(m_fromVector.y, m_toVector.y, e),
					Mathf.LerpAngle(m_fromVector.z, m_toVector.z, e));
				if (m_isLocal)
				{
					tr.localEulerAngles = euler;
				}
				else
				{
					tr.eulerAngles = euler;
				}
				break;

			case Kind.RotateBy:
				tr.localEulerAngles = m_fromVector + (m_toVector - m_fromVector) * e;
				break;

			case Kind.Fade:
				for (int i = 0; i < m_renderers.Length; i++)
				{
					if (m_renderers[i] == null)
					{
						continue;
					}
					Color c = m_renderers[i].material.color;
					c.a = m_fromAlphas[i] + (m_toAlpha - m_fromAlphas[i]) * e;
					m_renderers[i].material.color = c;
				}
				break;
		}
	}

	// Ends the tween and removes it; on a natural end it sends "oncomplete" to "oncompletetarget" (default the object).
	private void Finish(bool complete)
	{
		if (m_done)
		{
			return;
		}
		m_done = true;
		string method = null;
		GameObject receiver = null;
		if (complete && m_args != null && m_args.Contains("oncomplete"))
		{
			method = m_args["oncomplete"] as string;
			receiver = m_args.Contains("oncompletetarget") ? m_args["oncompletetarget"] as GameObject : gameObject;
		}
		Destroy(this);
		if (string.IsNullOrEmpty(method) || receiver == null)
		{
			return;
		}
		if (m_args.Contains("oncompleteparams"))
		{
			receiver.SendMessage(method, m_args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
		}
	}

	private float Ease(float t)
	{
		switch (m_ease)
		{
			case EaseType.easeInQuad:
				return t * t;
			case EaseType.easeInOutQuad:
				return (t < 0.5f) ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeOutExpo:
				return (t >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			default:
				return t;
		}
	}

	// A Catmull-Rom curve through the nodes, each stretch between two nodes taking an equal share of t.
	private static Vector3 PathPoint(Vector3[] nodes, float t)
	{
		if (nodes.Length == 1)
		{
			return nodes[0];
		}
		int segments = nodes.Length - 1;
		float u = Mathf.Clamp01(t) * segments;
		int i = Mathf.Min((int)u, segments - 1);
		float f = u - i;
		Vector3 p0 = nodes[Mathf.Max(i - 1, 0)];
		Vector3 p1 = nodes[i];
		Vector3 p2 = nodes[i + 1];
		Vector3 p3 = nodes[Mathf.Min(i + 2, nodes.Length - 1)];
		return 0.5f * (2f * p1 + (p2 - p0) * f + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (f * f) + (3f * p1 - p0 - 3f * p2 + p3) * (f * f * f));
	}
}
