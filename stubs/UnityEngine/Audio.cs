// A plain stand-in for the engine's audio: a source "plays" a clip for its length; no sound is made.
namespace UnityEngine
{
	public enum AudioType
	{
		UNKNOWN = 0,
		ACC = 1,
		AIFF = 2,
		IT = 10,
		MOD = 12,
		MPEG = 13,
		OGGVORBIS = 14,
		S3M = 17,
		WAV = 20,
		XM = 21
	}

	public class AudioClip : Object
	{
		public AudioClip()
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
	}

	public class AudioSource : Behaviour, ITicking
	{
		private AudioClip m_clip;
		private float m_volume = 1f;
		private float m_pitch = 1f;
		private bool m_loop;
		private bool m_mute;
		[System.NonSerialized]
		private bool m_playing;
		[System.NonSerialized]
		private bool m_paused;
		[System.NonSerialized]
		private float m_remaining;

		public AudioClip clip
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

		public float volume
		{
			get
			{
				return m_volume;
			}
			set
			{
				m_volume = Mathf.Clamp01(value);
			}
		}

		public float pitch
		{
			get
			{
				return m_pitch;
			}
			set
			{
				m_pitch = value;
			}
		}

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

		public bool mute
		{
			get
			{
				return m_mute;
			}
			set
			{
				m_mute = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				return m_playing && !m_paused;
			}
		}

		public void Play()
		{
			if (m_clip == null || !enabled || !m_gameObject.m_active)
			{
				return;
			}
			m_playing = true;
			m_paused = false;
			m_remaining = m_clip.length;
		}

		public void Pause()
		{
			if (m_playing)
			{
				m_paused = true;
			}
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
		}

		/// <summary>
		/// Does nothing, where Unity plays the clip once on top of whatever the source is playing;
		/// isPlaying is left untouched.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		internal override void OnEngineDisable()
		{
			Stop();
		}

		void ITicking.Tick(float scaledDelta, float realDelta)
		{
			if (!m_playing || m_paused || m_loop)
			{
				return;
			}
			m_remaining -= realDelta * System.Math.Abs(m_pitch);
			if (m_remaining <= 0f)
			{
				m_playing = false;
			}
		}
	}
}
