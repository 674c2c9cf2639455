// Stands in for the U3DXT core namespace (imported by CameraFollow.cs and CameraTransition.cs; nothing from it is used there).
using System;
using System.IO;

namespace U3DXT.Core
{
	public static class CoreXT
	{
		/// <summary>
		/// The folder of the local files that stand in for device services: the PlayerPrefs folder,
		/// environment variable FROG_PREFS_DIR, by default $HOME/.frog-prefs.
		/// </summary>
		internal static string DataFolder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("FROG_PREFS_DIR");
				if (string.IsNullOrEmpty(folder))
				{
					folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".frog-prefs");
				}
				return folder;
			}
		}
	}
}
