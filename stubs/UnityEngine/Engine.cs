// A plain stand-in for the engine's player loop: objects, frames, level loading, Invoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

		public static float FrameTime = 1f / 30f;

		/// <summary>
		/// Makes a built hierarchy a prefab asset: it leaves the scene (no messages, not found) and
		/// its clones get the active flags it had when this was called.
		/// </summary>
		public static void MakePrefab(GameObject root)
		{
			root.m_prefabActive = root.m_active;
			root.active = false;
			foreach (Transform child in root.m_transform.m_children.ToArray())
			{
				MakePrefab(child.m_gameObject);
			}
		}

		private static int s_order;
		private static readonly List<GameObject> s_gameObjects = new List<GameObject>();
		private static readonly List<Component> s_components = new List<Component>();
		private static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		private static readonly List<Camera> s_cameras = new List<Camera>();
		internal static readonly List<Collider> s_colliders = new List<Collider>();
		internal static readonly List<Rigidbody> s_rigidbodies = new List<Rigidbody>();
		private static readonly List<Component> s_tickers = new List<Component>();

		private static readonly List<Object> s_destroyQueue = new List<Object>();
		private static readonly List<Component> s_deferred = new List<Component>();
		private static int s_deferDepth;

		private static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		private static readonly List<Coroutine> s_coroutines = new List<Coroutine>();

		internal static bool s_inFrame;
		private static bool s_inEndOfFrame;
		private static string s_pendingLevel;
		private static double s_fixedAccumulator;

		private sealed class InvokeEntry
		{
			public MonoBehaviour Target;
			public string Name;
			public float Time;
			public float Repeat;
			public bool Cancelled;
		}

		internal static int NextOrder()
		{
			return ++s_order;
		}

		internal static void RegisterGameObject(GameObject go)
		{
			s_gameObjects.Add(go);
		}

		internal static void RegisterComponent(Component c)
		{
			s_components.Add(c);
			if (c is MonoBehaviour)
			{
				s_behaviours.Add((MonoBehaviour)c);
			}
			else if (c is Camera)
			{
				s_cameras.Add((Camera)c);
			}
			else if (c is Collider)
			{
				s_colliders.Add((Collider)c);
			}
			else if (c is Rigidbody)
			{
				s_rigidbodies.Add((Rigidbody)c);
			}
			else if (c is Animation || c is AudioSource || c is ParticleSystem)
			{
				s_tickers.Add(c);
			}
		}

		internal static List<GameObject> GameObjects()
		{
			return s_gameObjects;
		}

		internal static List<Camera> Cameras()
		{
			return s_cameras;
		}

		// ---- awakening ----

		internal static void AwakeOrDefer(Component c)
		{
			if (c.m_awoken || c.m_destroyed)
			{
				return;
			}
			if (s_deferDepth > 0)
			{
				if (!c.m_deferred)
				{
					c.m_deferred = true;
					s_deferred.Add(c);
				}
				return;
			}
			Awaken(c);
		}

		private static void Awaken(Component c)
		{
			if (c.m_awoken || c.m_destroyed)
			{
				return;
			}
			c.m_awoken = true;
			c.OnEngineAwake();
			if (!c.m_destroyed)
			{
				c.RefreshLive();
			}
		}

		private static void RunDeferred()
		{
			while (s_deferred.Count > 0)
			{
				List<Component> list = new List<Component>(s_deferred);
				s_deferred.Clear();
				list.Sort((a, b) => a.m_order.CompareTo(b.m_order));
				foreach (Component c in list)
				{
					c.m_deferred = false;
					if (!c.m_destroyed && c.m_gameObject.m_active)
					{
						Awaken(c);
					}
				}
			}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, bool immediate)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			if (!immediate && s_inFrame)
			{
				if (!obj.m_destroyQueued)
				{
					obj.m_destroyQueued = true;
					s_destroyQueue.Add(obj);
				}
				return;
			}
			DestroyNow(obj, true);
		}

		private static void FlushDestroyQueue()
		{
			while (s_destroyQueue.Count > 0)
			{
				Object[] list = s_destroyQueue.ToArray();
				s_destroyQueue.Clear();
				foreach (Object o in list)
				{
					DestroyNow(o, true);
				}
			}
		}

		private static void DestroyNow(Object obj, bool messages)
		{
			if (Object.IsNull(obj))
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				DestroyGameObject(go, messages);
				return;
			}
			Component c = obj as Component;
			if (c != null)
			{
				DestroyComponent(c, messages);
				return;
			}
			obj.m_destroyed = true;
		}

		private static void CollectHierarchy(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.m_transform.m_children)
			{
				CollectHierarchy(child.m_gameObject, list);
			}
		}

		private static void DestroyGameObject(GameObject root, bool messages)
		{
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(root, all);
			if (messages)
			{
				foreach (GameObject go in all)
				{
					foreach (Component c in go.m_components.ToArray())
					{
						Behaviour b = c as Behaviour;
						if (b != null && b.m_live && !b.m_destroyed)
						{
							b.m_live = false;
							b.OnEngineDisable();
						}
					}
				}
				foreach (GameObject go in all)
				{
					foreach (Component c in go.m_components.ToArray())
					{
						if (!c.m_destroyed)
						{
							c.OnEngineDestroy();
						}
					}
				}
			}
			Transform parent = root.m_transform.m_parent;
			if (parent != null)
			{
				parent.m_children.Remove(root.m_transform);
				root.m_transform.m_parent = null;
			}
			foreach (GameObject go in all)
			{
				foreach (Component c in go.m_components)
				{
					MarkComponentDestroyed(c);
				}
				go.m_destroyed = true;
			}
		}

		private static void DestroyComponent(Component c, bool messages)
		{
			if (messages)
			{
				Behaviour b = c as Behaviour;
				if (b != null && b.m_live)
				{
					b.m_live = false;
					b.OnEngineDisable();
				}
				if (!c.m_destroyed)
				{
					c.OnEngineDestroy();
				}
			}
			MarkComponentDestroyed(c);
			if (c.m_gameObject != null)
			{
				c.m_gameObject.m_components.Remove(c);
			}
		}

		private static void MarkComponentDestroyed(Component c)
		{
			c.m_destroyed = true;
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				b.m_live = false;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
			}
		}

		private static void Compact()
		{
			s_gameObjects.RemoveAll(g => g.m_destroyed);
			s_components.RemoveAll(c => c.m_destroyed);
			s_behaviours.RemoveAll(c => c.m_destroyed);
			s_cameras.RemoveAll(c => c.m_destroyed);
			s_colliders.RemoveAll(c => c.m_destroyed);
			s_rigidbodies.RemoveAll(c => c.m_destroyed);
			s_tickers.RemoveAll(c => c.m_destroyed);
			s_invokes.RemoveAll(i => i.Cancelled);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		// ---- lookups ----

		internal static Object[] FindObjects(Type type, bool includeInactive, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			if (typeof(GameObject).IsAssignableFrom(type))
			{
				foreach (GameObject go in s_gameObjects)
				{
					if (!go.m_destroyed && (includeInactive || go.m_active))
					{
						found.Add(go);
						if (firstOnly)
						{
							break;
						}
					}
				}
			}
			else
			{
				foreach (Component c in s_components)
				{
					if (!c.m_destroyed && type.IsInstanceOfType(c) && (includeInactive || c.m_gameObject.m_active))
					{
						found.Add(c);
						if (firstOnly)
						{
							break;
						}
					}
				}
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] result = (Object[])Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				result[i] = found[i];
			}
			return result;
		}

		// ---- level loading ----

		internal static void LoadLevel(string name)
		{
			if (s_inFrame)
			{
				s_pendingLevel = name;
				return;
			}
			DoLoadLevel(name);
		}

		private static void DoLoadLevel(string name)
		{
			Action builder;
			if (!Levels.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			FlushDestroyQueue();
			foreach (GameObject go in s_gameObjects.ToArray())
			{
				if (go.m_destroyed || go.m_transform.m_parent != null)
				{
					continue;
				}
				if (go.m_keptOnLoad)
				{
					continue;
				}
				DetachKept(go.m_transform);
				DestroyNow(go, true);
			}
			Compact();
			Application.s_loadedLevelName = name;
			s_deferDepth++;
			try
			{
				builder();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_deferDepth--;
			}
			if (s_deferDepth == 0)
			{
				RunDeferred();
			}
			if (!s_inFrame)
			{
				FlushDestroyQueue();
			}
		}

		private static void DetachKept(Transform t)
		{
			foreach (Transform child in t.m_children.ToArray())
			{
				if (child.m_gameObject.m_keptOnLoad)
				{
					child.parent = null;
				}
				else
				{
					DetachKept(child);
				}
			}
		}

		// ---- the frame ----

		public static void Frame()
		{
			if (s_inFrame)
			{
				throw new InvalidOperationException("Engine.Frame called inside a frame.");
			}
			s_inFrame = true;
			try
			{
				Compact();
				// Each frame advances by the fixed FrameTime scaled by timeScale, unlike Unity,
				// where deltaTime follows the real frame duration.
				Time.s_deltaTime = FrameTime * Time.timeScale;
				Time.s_time += Time.s_deltaTime;
				// Real time here is counted as FrameTime per frame and ignores the wall clock,
				// unlike Unity, where realtimeSinceStartup measures real elapsed time.
				Time.s_realtimeSinceStartup += FrameTime;
				Time.s_frameCount++;

				s_fixedAccumulator += Time.s_deltaTime;
				float fixedStep = Time.fixedDeltaTime;
				while (fixedStep > 0f && s_fixedAccumulator >= fixedStep - 1e-6)
				{
					s_fixedAccumulator -= fixedStep;
					Time.s_inFixedStep = true;
					try
					{
						Time.s_fixedTime += fixedStep;
						ForEachLive("FixedUpdate", true);
						Physics.Step(fixedStep);
					}
					finally
					{
						Time.s_inFixedStep = false;
					}
				}

				// Start runs after this frame's fixed steps, and ForEachLive skips behaviours not
				// yet started, so a behaviour made live this frame first gets FixedUpdate on the
				// next frame. In Unity, Start runs before FixedUpdate, so the first fixed steps
				// are not skipped.
				RunStarts();
				ForEachLive("Update", true);
				RunInvokes();
				RunCoroutines(false);
				foreach (Component c in s_tickers.ToArray())
				{
					if (!c.m_destroyed)
					{
						((ITicking)c).Tick(Time.s_deltaTime, FrameTime);
					}
				}
				ForEachLive("LateUpdate", true);
				foreach (Camera cam in s_cameras.ToArray())
				{
					if (cam.m_live)
					{
						Messages.SendToLiveBehaviours(cam.m_gameObject, "OnPostRender");
					}
				}
				s_inEndOfFrame = true;
				RunCoroutines(true);
				s_inEndOfFrame = false;
				FlushDestroyQueue();
				if (s_pendingLevel != null)
				{
					string level = s_pendingLevel;
					s_pendingLevel = null;
					DoLoadLevel(level);
					FlushDestroyQueue();
				}
				Input.EndFrame();
			}
			finally
			{
				s_inFrame = false;
				s_inEndOfFrame = false;
			}
		}

		public static void Run(float seconds)
		{
			double elapsed = 0;
			while (elapsed + 1e-6 < seconds)
			{
				Frame();
				elapsed += FrameTime;
			}
		}

		private static void RunStarts()
		{
			MonoBehaviour[] list = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (!mb.m_started && mb.m_live)
				{
					mb.m_started = true;
					object result;
					Messages.Call(mb, "Start", null, false, out result);
					IEnumerator routine = result as IEnumerator;
					if (routine != null && mb.m_live)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
		}

		private static void ForEachLive(string message, bool startedOnly)
		{
			MonoBehaviour[] list = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
			{
				if (mb.m_live && (!startedOnly || mb.m_started))
				{
					Messages.Call(mb, message);
				}
			}
		}

		// ---- application events ----

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_live)
				{
					Messages.Call(mb, "OnApplicationPause", paused);
				}
			}
		}

		public static void Quit()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_live)
				{
					Messages.Call(mb, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			s_invokes.Clear();
			s_coroutines.Clear();
			// The program ends: every behaviour is disabled, then destroyed, as at quit.
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_live && !mb.m_destroyed)
				{
					mb.m_live = false;
					Messages.Call(mb, "OnDisable");
				}
			}
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
			{
				if (mb.m_awoken && !mb.m_destroyed)
				{
					Messages.Call(mb, "OnDestroy");
				}
			}
			foreach (Component c in s_components)
			{
				c.m_destroyed = true;
				Behaviour b = c as Behaviour;
				if (b != null)
				{
					b.m_live = false;
				}
			}
			foreach (GameObject go in s_gameObjects)
			{
				go.m_destroyed = true;
			}
			s_gameObjects.Clear();
			s_components.Clear();
			s_behaviours.Clear();
			s_cameras.Clear();
			s_colliders.Clear();
			s_rigidbodies.Clear();
			s_tickers.Clear();
			s_destroyQueue.Clear();
			s_deferred.Clear();
			s_deferDepth = 0;
			s_invokes.Clear();
			s_coroutines.Clear();
			s_pendingLevel = null;
			s_inFrame = false;
			s_inEndOfFrame = false;
			s_fixedAccumulator = 0;
			Application.s_loadedLevelName = "";
			Time.ResetTime();
			Input.ResetInput();
			PlayerPrefs.ResetCache();
			Physics.ResetPhysics();
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string name, float delay, float repeat)
		{
			s_invokes.Add(new InvokeEntry { Target = target, Name = name, Time = Time.time + delay, Repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour target, string name)
		{
			foreach (InvokeEntry e in s_invokes)
			{
				if (e.Target == (object)target && (name == null || e.Name == name))
				{
					e.Cancelled = true;
				}
			}
		}

		internal static bool IsInvoking(MonoBehaviour target, string name)
		{
			foreach (InvokeEntry e in s_invokes)
			{
				if (!e.Cancelled && e.Target == (object)target && (name == null || e.Name == name))
				{
					return true;
				}
			}
			return false;
		}

		private static void RunInvokes()
		{
			float now = Time.time;
			List<InvokeEntry> due = new List<InvokeEntry>();
			foreach (InvokeEntry e in s_invokes)
			{
				if (!e.Cancelled && e.Time <= now)
				{
					due.Add(e);
				}
			}
			due.Sort((a, b) => a.Time.CompareTo(b.Time));
			foreach (InvokeEntry e in due)
			{
				if (e.Cancelled)
				{
					continue;
				}
				if (e.Target.m_destroyed)
				{
					e.Cancelled = true;
					continue;
				}
				if (e.Repeat >= 0f)
				{
					e.Time += Math.Max(e.Repeat, 1e-4f);
					if (e.Time < now)
					{
						e.Time = now + Math.Max(e.Repeat, 1e-4f);
					}
				}
				else
				{
					e.Cancelled = true;
				}
				if (!e.Target.m_gameObject.m_active)
				{
					continue;
				}
				if (!Messages.Has(e.Target, e.Name))
				{
					Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Name + " couldn't be called.");
					continue;
				}
				Messages.Call(e.Target, e.Name);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (!owner.m_gameObject.m_active)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = owner;
			co.m_routine = routine;
			co.m_methodName = methodName;
			s_coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (!co.m_done && co.m_owner == (object)owner && (methodName == null || co.m_methodName == methodName))
				{
					Finish(co, false);
				}
			}
		}

		private static void Finish(Coroutine co, bool wakeWaiters)
		{
			co.m_done = true;
			if (co.m_waiters == null)
			{
				return;
			}
			List<Coroutine> waiters = co.m_waiters;
			co.m_waiters = null;
			if (!wakeWaiters)
			{
				return;
			}
			foreach (Coroutine w in waiters)
			{
				if (!w.m_done && w.m_waitFor == co)
				{
					w.m_waitFor = null;
					Step(w);
				}
			}
		}

		private static void Step(Coroutine co)
		{
			if (co.m_done)
			{
				return;
			}
			if (co.m_owner.m_destroyed)
			{
				Finish(co, false);
				return;
			}
			bool more;
			try
			{
				more = co.m_routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				Finish(co, true);
				return;
			}
			if (co.m_done)
			{
				return;
			}
			if (!more)
			{
				Finish(co, true);
				return;
			}
			object y = co.m_routine.Current;
			co.m_readyFrame = Time.s_frameCount + 1;
			co.m_kind = Coroutine.WaitKind.NextFrame;
			if (y is WaitForSeconds)
			{
				co.m_kind = Coroutine.WaitKind.Seconds;
				co.m_waitUntil = Time.time + ((WaitForSeconds)y).m_Seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				co.m_kind = Coroutine.WaitKind.EndOfFrame;
				co.m_readyFrame = s_inEndOfFrame ? Time.s_frameCount + 1 : Time.s_frameCount;
			}
			else if (y is Coroutine)
			{
				Coroutine inner = (Coroutine)y;
				if (!inner.m_done)
				{
					co.m_kind = Coroutine.WaitKind.Nested;
					co.m_waitFor = inner;
					if (inner.m_waiters == null)
					{
						inner.m_waiters = new List<Coroutine>();
					}
					inner.m_waiters.Add(co);
				}
				else
				{
					co.m_readyFrame = Time.s_frameCount;
				}
			}
		}

		private static void RunCoroutines(bool endOfFrame)
		{
			Coroutine[] list = s_coroutines.ToArray();
			int frame = Time.s_frameCount;
			float now = Time.time;
			foreach (Coroutine co in list)
			{
				if (co.m_done || co.m_readyFrame > frame)
				{
					continue;
				}
				switch (co.m_kind)
				{
				case Coroutine.WaitKind.NextFrame:
					if (!endOfFrame)
					{
						Step(co);
					}
					break;
				case Coroutine.WaitKind.Seconds:
					if (!endOfFrame && now >= co.m_waitUntil)
					{
						Step(co);
					}
					break;
				case Coroutine.WaitKind.EndOfFrame:
					if (endOfFrame)
					{
						Step(co);
					}
					break;
				case Coroutine.WaitKind.Nested:
					if (!endOfFrame && (co.m_waitFor == null || co.m_waitFor.m_done))
					{
						co.m_waitFor = null;
						Step(co);
					}
					break;
				}
			}
		}
	}
}
