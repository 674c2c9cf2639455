// A plain stand-in for the engine's ParticleSystem: plays for its duration (1 s) unless looping; nothing is drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component, ITicking
	{
		private bool m_loop;
		private float m_duration = 1f;
		[System.NonSerialized]
		private bool m_playing;
		[System.NonSerialized]
		private float m_elapsed;

		public bool loop
		{
			get
			{
				return m_loop;
			}
			set
			{
				m_loop = value;
			}
		}

		public float duration
		{
			get
			{
				return m_duration;
			}
		}

		public bool isPlaying
		{
			get
			{
				return m_playing;
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			m_playing = true;
			m_elapsed = 0f;
			if (withChildren)
			{
				foreach (ParticleSystem child in ChildSystems())
				{
					child.Play(false);
				}
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			m_playing = false;
			if (withChildren)
			{
				foreach (ParticleSystem child in ChildSystems())
				{
					child.Stop(false);
				}
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		/// <summary>
		/// This does nothing here, as no particles exist. The engine removes all live particles.
		/// </summary>
		public void Clear(bool withChildren)
		{
		}

		public bool IsAlive()
		{
			return IsAlive(true);
		}

		/// <summary>
		/// Here a system counts as alive only while it is playing. In the engine a stopped system
		/// stays alive until the particles it emitted have died.
		/// </summary>
		public bool IsAlive(bool withChildren)
		{
			if (m_playing)
			{
				return true;
			}
			if (withChildren)
			{
				foreach (ParticleSystem child in ChildSystems())
				{
					if (child.m_playing)
					{
						return true;
					}
				}
			}
			return false;
		}

		private ParticleSystem[] ChildSystems()
		{
			System.Collections.Generic.List<ParticleSystem> list = new System.Collections.Generic.List<ParticleSystem>();
			foreach (ParticleSystem ps in m_gameObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (ps != this)
				{
					list.Add(ps);
				}
			}
			return list.ToArray();
		}

		void ITicking.Tick(float scaledDelta, float realDelta)
		{
			if (!m_playing || m_loop || !m_gameObject.m_active)
			{
				return;
			}
			m_elapsed += scaledDelta;
			if (m_elapsed >= m_duration)
			{
				m_playing = false;
			}
		}
	}
}
