// A plain stand-in for the engine's Social API: every call goes to Social.Active.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>The platform the calls go to; the game sets it before use.</summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser
		{
			get { return Platform.localUser; }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Platform.ReportScore(score, board, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Platform.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Platform.LoadAchievements(callback);
		}

		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			Platform.LoadAchievementDescriptions(callback);
		}

		public static ILeaderboard CreateLeaderboard()
		{
			return Platform.CreateLeaderboard();
		}

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			Platform.LoadUsers(userIDs, callback);
		}

		public static void ShowAchievementsUI()
		{
			Platform.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Platform.ShowLeaderboardUI();
		}

		private static ISocialPlatform Platform
		{
			get
			{
				// This throws when no platform is set; the engine's Social.Active falls back to a
				// default platform.
				if (Active == null)
				{
					throw new InvalidOperationException("Social.Active is not set.");
				}
				return Active;
			}
		}
	}
}
