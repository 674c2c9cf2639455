// A plain stand-in for the engine's Transform: parent/child hierarchy, local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Each transform keeps only its local position, rotation and scale relative to m_parent. World
	/// position, rotation, lossyScale and the direction vectors are recomputed on every read by
	/// walking up the parent chain, and the world setters convert the value back into the parent's
	/// local space. Reparenting through parent keeps the world pose by saving it first and
	/// rebuilding the locals under the new parent, while SetParentRaw only moves the child between
	/// the parents' m_children lists.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized]
		internal Transform m_parent;
		[System.NonSerialized]
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = new Vector3(0f, 0f, 0f);
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = new Vector3(1f, 1f, 1f);

		protected Transform()
		{
		}

		public Transform parent
		{
			get
			{
				return m_parent;
			}
			set
			{
				SetParentKeepWorld(value);
			}
		}

		internal void SetParentKeepWorld(Transform newParent)
		{
			if (IsNull(newParent))
			{
				newParent = null;
			}
			if (newParent == (object)m_parent)
			{
				return;
			}
			for (Transform t = newParent; t != null; t = t.m_parent)
			{
				if (t == (object)this)
				{
					Debug.LogError("Cannot make a transform a child of itself or of its own children.");
					return;
				}
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			SetParentRaw(newParent);
			m_localRotation = newParent == null ? worldRot : Quaternion.Inverse(newParent.rotation) * worldRot;
			m_localPosition = newParent == null ? worldPos : newParent.InverseTransformPoint(worldPos);
			Vector3 ps = newParent == null ? new Vector3(1f, 1f, 1f) : newParent.lossyScale;
			m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
		}

		internal void SetParentRaw(Transform newParent)
		{
			if (m_parent != null)
			{
				m_parent.m_children.Remove(this);
			}
			m_parent = newParent;
			if (newParent != null)
			{
				newParent.m_children.Add(this);
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		private static Vector3 Mul(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_parent != null)
				{
					t = t.m_parent;
				}
				return t;
			}
		}

		public Vector3 localPosition
		{
			get
			{
				return m_localPosition;
			}
			set
			{
				m_localPosition = value;
			}
		}

		public Quaternion localRotation
		{
			get
			{
				return m_localRotation;
			}
			set
			{
				m_localRotation = value;
			}
		}

		public Vector3 localScale
		{
			get
			{
				return m_localScale;
			}
			set
			{
				m_localScale = value;
			}
		}

		public Vector3 position
		{
			get
			{
				return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition);
			}
			set
			{
				m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation;
			}
			set
			{
				m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				return rotation.eulerAngles;
			}
			set
			{
				rotation = Quaternion.Euler(value.x, value.y, value.z);
			}
		}

		public Vector3 localEulerAngles
		{
			get
			{
				return m_localRotation.eulerAngles;
			}
			set
			{
				m_localRotation = Quaternion.Euler(value.x, value.y, value.z);
			}
		}

		public Vector3 lossyScale
		{
			get
			{
				return m_parent == null ? m_localScale : Mul(m_parent.lossyScale, m_localScale);
			}
		}

		public Vector3 forward
		{
			get
			{
				return rotation * new Vector3(0f, 0f, 1f);
			}
		}

		public Vector3 right
		{
			get
			{
				return rotation * new Vector3(1f, 0f, 0f);
			}
		}

		public Vector3 up
		{
			get
			{
				return rotation * new Vector3(0f, 1f, 0f);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = m_localPosition + m_localRotation * Mul(m_localScale, p);
			return m_parent == null ? inParent : m_parent.TransformPoint(inParent);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = m_parent == null ? p : m_parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_localRotation) * (inParent - m_localPosition);
			return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
			{
				position = position + translation;
			}
			else
			{
				position = position + TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles, Space.Self);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
			if (relativeTo == Space.Self)
			{
				m_localRotation = m_localRotation * q;
			}
			else
			{
				Quaternion r = rotation;
				rotation = r * (Quaternion.Inverse(r) * q * r);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		// The old engine call: the axis is in local space and the angle in radians.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			m_localRotation = m_localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, new Vector3(0f, 1f, 0f));
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude < 1e-12f)
			{
				return;
			}
			rotation = Quaternion.LookRotation(dir, worldUp);
		}

		public void LookAt(Transform target)
		{
			if (target != null)
			{
				LookAt(target.position, new Vector3(0f, 1f, 0f));
			}
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			if (target != null)
			{
				LookAt(target.position, worldUp);
			}
		}

		public int childCount
		{
			get
			{
				return m_children.Count;
			}
		}

		public int GetChildCount()
		{
			return m_children.Count;
		}

		/// <summary>
		/// An index outside 0..childCount-1 throws the List's ArgumentOutOfRangeException here,
		/// where Unity throws a UnityException saying the child is out of bounds.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public Transform Find(string name)
		{
			// A null name gives null here, while Unity's Transform.Find throws
			// ArgumentNullException.
			if (name == null)
			{
				return null;
			}
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in t.m_children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_children.Count; i++)
			{
				yield return m_children[i];
			}
		}
	}
}
