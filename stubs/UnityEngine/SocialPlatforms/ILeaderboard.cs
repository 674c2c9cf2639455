// A plain stand-in for the engine's ILeaderboard.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILeaderboard
	{
		string id { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		UserScope userScope { get; set; }
		void LoadScores(Action<bool> callback);
	}
}
