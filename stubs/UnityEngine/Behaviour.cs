// A plain stand-in for the engine's Behaviour: the enabled flag and the OnEnable/OnDisable switch.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool m_enabled = true;
		[System.NonSerialized]
		internal bool m_live;

		public bool enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				RefreshLive();
			}
		}

		internal bool ShouldBeLive
		{
			get
			{
				return m_enabled && m_awoken && !m_destroyed && m_gameObject != null && m_gameObject.m_active && !m_gameObject.m_destroyed;
			}
		}

		internal override void RefreshLive()
		{
			bool should = ShouldBeLive;
			if (should == m_live)
			{
				return;
			}
			m_live = should;
			if (should)
			{
				OnEngineEnable();
			}
			else
			{
				OnEngineDisable();
			}
		}

		internal virtual void OnEngineEnable()
		{
		}

		internal virtual void OnEngineDisable()
		{
		}
	}
}
