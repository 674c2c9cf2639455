// A plain stand-in for the engine's physics: rigidbody integration, trigger enter/stay by bounds, and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		private static readonly Vector3 s_defaultGravity = new Vector3(0f, -9.81f, 0f);
		private static Vector3 s_gravity = s_defaultGravity;
		private static HashSet<long> s_overlapping = new HashSet<long>();
		private static HashSet<long> s_overlappingNext = new HashSet<long>();

		public static Vector3 gravity
		{
			get
			{
				return s_gravity;
			}
			set
			{
				s_gravity = value;
			}
		}

		internal static void ResetPhysics()
		{
			s_gravity = s_defaultGravity;
			s_overlapping.Clear();
			s_overlappingNext.Clear();
		}

		private struct Entry
		{
			public Collider Collider;
			public Rigidbody Body;
			public Bounds Bounds;
			public SphereCollider Sphere;
			public Vector3 SphereCenter;
			public float SphereRadius;
		}

		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Engine.s_rigidbodies.ToArray())
			{
				if (!rb.m_destroyed && rb.m_gameObject.m_active)
				{
					rb.Integrate(dt);
				}
			}
			DetectTriggers();
		}

		private static List<Entry> ActiveColliders()
		{
			List<Entry> list = new List<Entry>();
			foreach (Collider c in Engine.s_colliders)
			{
				if (c.m_destroyed || !c.enabled || !c.m_gameObject.m_active)
				{
					continue;
				}
				Entry e = new Entry();
				e.Collider = c;
				e.Body = c.attachedRigidbody;
				e.Bounds = c.bounds;
				e.Sphere = c as SphereCollider;
				if (e.Sphere != null)
				{
					e.SphereCenter = e.Sphere.WorldCenter;
					e.SphereRadius = e.Sphere.WorldRadius;
				}
				list.Add(e);
			}
			return list;
		}

		private static bool Overlap(ref Entry a, ref Entry b)
		{
			if (a.Sphere != null && b.Sphere != null)
			{
				float r = a.SphereRadius + b.SphereRadius;
				return (a.SphereCenter - b.SphereCenter).sqrMagnitude <= r * r;
			}
			// Apart from two spheres, shapes are compared by their world bounding boxes, not by
			// their exact form as in the engine.
			Vector3 amin = a.Bounds.min, amax = a.Bounds.max, bmin = b.Bounds.min, bmax = b.Bounds.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}

		/// <summary>
		/// Only enter and stay messages are sent. Unlike the engine, no OnTriggerExit is sent when
		/// a pair stops overlapping, and pairs that are not triggers get neither a collision
		/// response nor OnCollision messages.
		/// </summary>
		private static void DetectTriggers()
		{
			List<Entry> all = ActiveColliders();
			List<KeyValuePair<Collider, Collider>> enters = new List<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> stays = new List<KeyValuePair<Collider, Collider>>();
			s_overlappingNext.Clear();
			for (int i = 0; i < all.Count; i++)
			{
				Entry a = all[i];
				if (a.Body == null)
				{
					continue;
				}
				for (int j = 0; j < all.Count; j++)
				{
					if (i == j)
					{
						continue;
					}
					Entry b = all[j];
					if (b.Body == (object)a.Body)
					{
						continue;
					}
					if (b.Body != null && j < i)
					{
						// Both sides have a body: the pair is handled once, from the lower index.
						continue;
					}
					if (!a.Collider.isTrigger && !b.Collider.isTrigger)
					{
						continue;
					}
					if (!Overlap(ref a, ref b))
					{
						continue;
					}
					int oa = a.Collider.m_order, ob = b.Collider.m_order;
					long key = oa < ob ? ((long)oa << 32) | (uint)ob : ((long)ob << 32) | (uint)oa;
					if (!s_overlappingNext.Add(key))
					{
						continue;
					}
					KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(a.Collider, b.Collider);
					if (s_overlapping.Contains(key))
					{
						stays.Add(pair);
					}
					else
					{
						enters.Add(pair);
					}
				}
			}
			HashSet<long> swap = s_overlapping;
			s_overlapping = s_overlappingNext;
			s_overlappingNext = swap;
			foreach (KeyValuePair<Collider, Collider> p in enters)
			{
				Send(p.Key, p.Value, "OnTriggerEnter");
			}
			foreach (KeyValuePair<Collider, Collider> p in stays)
			{
				Send(p.Key, p.Value, "OnTriggerStay");
			}
		}

		private static void Send(Collider a, Collider b, string message)
		{
			if (!a.m_destroyed && !b.m_destroyed)
			{
				Messages.SendToObject(a.m_gameObject, message, b);
			}
			if (!a.m_destroyed && !b.m_destroyed)
			{
				Messages.SendToObject(b.m_gameObject, message, a);
			}
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			float best = distance;
			Collider bestCollider = null;
			foreach (Collider c in Engine.s_colliders)
			{
				if (c.m_destroyed || !c.enabled || !c.m_gameObject.m_active)
				{
					continue;
				}
				float t;
				if (SlabTest(o, d, c.bounds, out t) && t <= best)
				{
					best = t;
					bestCollider = c;
				}
			}
			if (bestCollider == null)
			{
				return false;
			}
			// normal is never set and stays zero, unlike the surface normal the engine fills in.
			hitInfo = new RaycastHit { point = o + d * best, distance = best, collider = bestCollider };
			return true;
		}

		private static bool SlabTest(Vector3 o, Vector3 d, Bounds b, out float t)
		{
			Vector3 min = b.min, max = b.max;
			// tmin starts at zero, so a ray that starts inside a box hits it at distance 0. The
			// engine skips colliders that contain the ray's origin.
			float tmin = 0f, tmax = float.PositiveInfinity;
			if (!Slab(o.x, d.x, min.x, max.x, ref tmin, ref tmax) || !Slab(o.y, d.y, min.y, max.y, ref tmin, ref tmax) || !Slab(o.z, d.z, min.z, max.z, ref tmin, ref tmax))
			{
				t = 0f;
				return false;
			}
			t = tmin;
			return true;
		}

		private static bool Slab(float o, float d, float min, float max, ref float tmin, ref float tmax)
		{
			if (Math.Abs(d) < 1e-9f)
			{
				return o >= min && o <= max;
			}
			float t1 = (min - o) / d;
			float t2 = (max - o) / d;
			if (t1 > t2)
			{
				float tmp = t1;
				t1 = t2;
				t2 = tmp;
			}
			tmin = Math.Max(tmin, t1);
			tmax = Math.Min(tmax, t2);
			return tmin <= tmax;
		}
	}
}
