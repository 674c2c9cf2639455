// A plain stand-in for the engine's Application: level loading through Engine.Levels, quitting, and plain settings.
namespace UnityEngine
{
	public static class Application
	{
		internal static string s_loadedLevelName = "";

		public static string loadedLevelName
		{
			get
			{
				return s_loadedLevelName;
			}
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}

		public static void Quit()
		{
			Engine.Quit();
		}

		public static string dataPath
		{
			get
			{
				return System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
			}
		}

		public static int targetFrameRate { get; set; }
	}
}
