// A plain stand-in for the engine's IScore.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IScore
	{
		DateTime date { get; }
		string formattedValue { get; }
		string leaderboardID { get; set; }
		int rank { get; }
		string userID { get; }
		long value { get; set; }
		void ReportScore(Action<bool> callback);
	}
}
