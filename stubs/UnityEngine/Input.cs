// A plain stand-in for the engine's Input: touches, mouse buttons, mouse position and acceleration set by the host.
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		internal int m_fingerId;
		internal Vector2 m_position;
		internal Vector2 m_deltaPosition;
		internal TouchPhase m_phase;

		public int fingerId
		{
			get
			{
				return m_fingerId;
			}
		}

		public Vector2 position
		{
			get
			{
				return m_position;
			}
		}

		public Vector2 deltaPosition
		{
			get
			{
				return m_deltaPosition;
			}
		}

		public TouchPhase phase
		{
			get
			{
				return m_phase;
			}
		}
	}

	public static class Input
	{
		private static Touch[] s_touches = new Touch[0];
		private static readonly bool[] s_buttons = new bool[3];
		private static readonly bool[] s_buttonsLastFrame = new bool[3];

		public static Vector3 mousePosition { get; set; }

		public static Vector3 acceleration { get; set; }

		// Host: the fingers now on the screen (none = no finger). A finger new since the last call begins;
		// one that stays moves (or is stationary).
		public static void SetTouches(params Vector2[] positions)
		{
			if (positions == null)
			{
				positions = new Vector2[0];
			}
			// Finger ids here are array positions, and a lifted finger simply vanishes; Unity
			// keeps each finger's own id and reports an Ended phase for it first.
			Touch[] touches = new Touch[positions.Length];
			for (int i = 0; i < positions.Length; i++)
			{
				Touch t = new Touch();
				t.m_fingerId = i;
				t.m_position = positions[i];
				if (i < s_touches.Length)
				{
					Vector2 old = s_touches[i].m_position;
					t.m_deltaPosition = new Vector2(positions[i].x - old.x, positions[i].y - old.y);
					bool still = t.m_deltaPosition.x == 0f && t.m_deltaPosition.y == 0f;
					t.m_phase = still ? TouchPhase.Stationary : TouchPhase.Moved;
				}
				else
				{
					t.m_phase = TouchPhase.Began;
				}
				touches[i] = t;
			}
			s_touches = touches;
		}

		public static Touch[] touches
		{
			get
			{
				return (Touch[])s_touches.Clone();
			}
		}

		public static int touchCount
		{
			get
			{
				return s_touches.Length;
			}
		}

		public static Touch GetTouch(int index)
		{
			return s_touches[index];
		}

		// Host: press or release a mouse button (0 left, 1 right, 2 middle).
		public static void SetMouseButton(int button, bool down)
		{
			// Only buttons 0 to 2 exist here, so a higher index throws; Unity also reads further
			// mouse buttons.
			s_buttons[button] = down;
		}

		public static bool GetMouseButton(int button)
		{
			return s_buttons[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return !s_buttons[button] && s_buttonsLastFrame[button];
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < s_buttons.Length; i++)
			{
				s_buttonsLastFrame[i] = s_buttons[i];
			}
			for (int i = 0; i < s_touches.Length; i++)
			{
				if (s_touches[i].m_phase == TouchPhase.Began || s_touches[i].m_phase == TouchPhase.Moved)
				{
					s_touches[i].m_phase = TouchPhase.Stationary;
					s_touches[i].m_deltaPosition = new Vector2(0f, 0f);
				}
			}
		}

		internal static void ResetInput()
		{
			s_touches = new Touch[0];
			for (int i = 0; i < s_buttons.Length; i++)
			{
				s_buttons[i] = false;
				s_buttonsLastFrame[i] = false;
			}
			mousePosition = new Vector3(0f, 0f, 0f);
			acceleration = new Vector3(0f, 0f, 0f);
		}
	}
}
