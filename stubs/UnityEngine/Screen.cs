// A plain stand-in for the engine's Screen: a settable size (640 x 960 by default) and the sleep setting.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 640;

		public static int height { get; set; } = 960;

		public static int sleepTimeout { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
