// A plain stand-in for the engine's Time: scaled frame time, fixed step and real time, advanced by Engine.Frame.
namespace UnityEngine
{
	/// <summary>
	/// Values change only as internal code writes the s_ fields; ResetTime, which Unity's Time does
	/// not have, restores the starting values.
	/// </summary>
	public static class Time
	{
		internal static float s_deltaTime;
		internal static float s_time;
		internal static float s_fixedTime;
		internal static float s_realtimeSinceStartup;
		internal static int s_frameCount;
		internal static bool s_inFixedStep;
		private static float s_timeScale = 1f;
		private static float s_fixedDeltaTime = 0.02f;

		public static float deltaTime
		{
			get
			{
				return s_inFixedStep ? s_fixedDeltaTime : s_deltaTime;
			}
		}

		public static float time
		{
			get
			{
				return s_inFixedStep ? s_fixedTime : s_time;
			}
		}

		public static float fixedDeltaTime
		{
			get
			{
				return s_fixedDeltaTime;
			}
			set
			{
				s_fixedDeltaTime = value;
			}
		}

		public static float timeScale
		{
			get
			{
				return s_timeScale;
			}
			set
			{
				s_timeScale = value < 0f ? 0f : value;
			}
		}

		public static float realtimeSinceStartup
		{
			get
			{
				return s_realtimeSinceStartup;
			}
		}

		public static int frameCount
		{
			get
			{
				return s_frameCount;
			}
		}

		internal static void ResetTime()
		{
			s_deltaTime = 0f;
			s_time = 0f;
			s_fixedTime = 0f;
			s_realtimeSinceStartup = 0f;
			s_frameCount = 0;
			s_inFixedStep = false;
			s_timeScale = 1f;
			s_fixedDeltaTime = 0.02f;
		}
	}
}
