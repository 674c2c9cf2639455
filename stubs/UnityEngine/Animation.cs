// A plain stand-in for the engine's legacy Animation: per-clip states that advance in time; nothing is drawn.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		public AnimationClip()
		{
			name = "";
		}

		// A blank clip lasts one second.
		public float length
		{
			get
			{
				return 1f;
			}
		}

		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal Animation m_owner;
		internal bool m_enabled;
		private float m_time;

		internal AnimationState(Animation owner, string name, AnimationClip clip)
		{
			m_owner = owner;
			this.name = name;
			this.clip = clip;
			speed = 1f;
			wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public string name { get; set; }

		public AnimationClip clip { get; private set; }

		public float speed { get; set; }

		public WrapMode wrapMode { get; set; }

		public bool enabled
		{
			get
			{
				return m_enabled;
			}
			set
			{
				m_enabled = value;
			}
		}

		public float time
		{
			get
			{
				return m_time;
			}
			set
			{
				m_time = value;
			}
		}

		public float length
		{
			get
			{
				return clip != null ? clip.length : 1f;
			}
		}

		public float normalizedTime
		{
			get
			{
				return m_time / length;
			}
			set
			{
				m_time = value * length;
			}
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				return wrapMode != WrapMode.Default ? wrapMode : m_owner.wrapMode;
			}
		}

		internal void Advance(float dt)
		{
			m_time += dt * speed;
			WrapMode mode = EffectiveWrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
			{
				return;
			}
			float len = length;
			if (mode == WrapMode.ClampForever)
			{
				if (m_time > len)
				{
					m_time = len;
				}
				else if (m_time < 0f)
				{
					m_time = 0f;
				}
				return;
			}
			if ((speed >= 0f && m_time >= len) || (speed < 0f && m_time <= 0f))
			{
				m_enabled = false;
				m_time = 0f;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable, ITicking
	{
		private AnimationClip m_clip;
		private bool m_playAutomatically = true;
		private WrapMode m_wrapMode = WrapMode.Default;
		private List<AnimationClip> m_clips = new List<AnimationClip>();
		[System.NonSerialized]
		private List<AnimationState> m_states = new List<AnimationState>();

		public AnimationClip clip
		{
			get
			{
				return m_clip;
			}
			set
			{
				m_clip = value;
			}
		}

		public bool playAutomatically
		{
			get
			{
				return m_playAutomatically;
			}
			set
			{
				m_playAutomatically = value;
			}
		}

		public WrapMode wrapMode
		{
			get
			{
				return m_wrapMode;
			}
			set
			{
				m_wrapMode = value;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			m_clips.Add(clip);
			AnimationState state = Find(newName);
			if (state == null)
			{
				m_states.Add(new AnimationState(this, newName, clip));
			}
		}

		private AnimationState Find(string name)
		{
			foreach (AnimationState s in m_states)
			{
				if (s.name == name)
				{
					return s;
				}
			}
			return null;
		}

		// A state is made on first use of a name (the scenes carry no clip assets).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = Find(name);
				if (state == null)
				{
					AnimationClip c = null;
					foreach (AnimationClip candidate in m_clips)
					{
						if (candidate != null && candidate.name == name)
						{
							c = candidate;
						}
					}
					if (c == null && m_clip != null && m_clip.name == name)
					{
						c = m_clip;
					}
					state = new AnimationState(this, name, c);
					m_states.Add(state);
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_states)
				{
					if (s.m_enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = Find(name);
			return state != null && state.m_enabled;
		}

		public bool Play()
		{
			if (m_clip == null)
			{
				return false;
			}
			return Play(m_clip.name);
		}

		public bool Play(string animation)
		{
			// The indexer makes a state for any name, so Play here returns true even when no clip
			// has that name, where Unity returns false.
			AnimationState state = this[animation];
			// Unity's default play mode stops only the states in the same layer; the stub has no
			// layers and stops every other state.
			foreach (AnimationState s in m_states)
			{
				if (s != state && s.m_enabled)
				{
					s.m_enabled = false;
					s.time = 0f;
				}
			}
			if (!state.m_enabled)
			{
				state.m_enabled = true;
				if (state.speed < 0f && state.time <= 0f)
				{
					state.time = state.length;
				}
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			// fadeLength is ignored and the clip starts at once at full weight, whereas Unity
			// blends it in over that time while fading the others out.
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in m_states)
			{
				s.m_enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = Find(name);
			if (state != null)
			{
				state.m_enabled = false;
				state.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState s in m_states)
			{
				s.time = 0f;
			}
		}

		/// <summary>
		/// Does nothing, whereas Unity applies the current animation states to the object at once.
		/// </summary>
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(m_states).GetEnumerator();
		}

		internal override void OnEngineEnable()
		{
			if (m_playAutomatically && m_clip != null)
			{
				Play();
			}
		}

		void ITicking.Tick(float scaledDelta, float realDelta)
		{
			if (!m_live)
			{
				return;
			}
			foreach (AnimationState s in m_states.ToArray())
			{
				if (s.m_enabled)
				{
					s.Advance(scaledDelta);
				}
			}
		}
	}

	internal interface ITicking
	{
		void Tick(float scaledDelta, float realDelta);
	}
}
