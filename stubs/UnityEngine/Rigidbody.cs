// A plain stand-in for the engine's Rigidbody: velocity, gravity and forces integrated each fixed step.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		private Vector3 m_velocity = new Vector3(0f, 0f, 0f);
		[System.NonSerialized]
		private Vector3 m_accumulated = new Vector3(0f, 0f, 0f);
		private bool m_isKinematic;
		private bool m_useGravity = true;
		private float m_mass = 1f;

		public Vector3 velocity
		{
			get
			{
				return m_velocity;
			}
			set
			{
				m_velocity = value;
			}
		}

		public Vector3 position
		{
			get
			{
				return transform.position;
			}
			// This moves the transform at once; the engine applies a set position after the next
			// physics step.
			set
			{
				transform.position = value;
			}
		}

		public bool isKinematic
		{
			get
			{
				return m_isKinematic;
			}
			set
			{
				m_isKinematic = value;
			}
		}

		public bool useGravity
		{
			get
			{
				return m_useGravity;
			}
			set
			{
				m_useGravity = value;
			}
		}

		public float mass
		{
			get
			{
				return m_mass;
			}
			set
			{
				m_mass = value > 0f ? value : 1e-7f;
			}
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			switch (mode)
			{
			case ForceMode.Force:
				m_accumulated = m_accumulated + force / m_mass;
				break;
			case ForceMode.Acceleration:
				m_accumulated = m_accumulated + force;
				break;
			case ForceMode.Impulse:
				m_velocity = m_velocity + force / m_mass;
				break;
			case ForceMode.VelocityChange:
				m_velocity = m_velocity + force;
				break;
			}
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z), ForceMode.Force);
		}

		public void AddForce(float x, float y, float z, ForceMode mode)
		{
			AddForce(new Vector3(x, y, z), mode);
		}

		internal void Integrate(float dt)
		{
			if (m_isKinematic)
			{
				m_accumulated = new Vector3(0f, 0f, 0f);
				return;
			}
			Vector3 accel = m_accumulated;
			if (m_useGravity)
			{
				accel = accel + Physics.gravity;
			}
			m_accumulated = new Vector3(0f, 0f, 0f);
			m_velocity = m_velocity + accel * dt;
			Transform t = transform;
			t.position = t.position + m_velocity * dt;
		}
	}
}
