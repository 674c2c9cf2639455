// A plain stand-in for the engine's ISocialPlatform: the members Social forwards to.
using System;

namespace UnityEngine.SocialPlatforms
{
	/// <summary>
	/// Unlike Unity's interface, this one has no CreateAchievement or LoadScores members.
	/// </summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		ILeaderboard CreateLeaderboard();
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}
