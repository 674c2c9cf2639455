// Stands in for the Google Play Games platform behind Unity's Social API: a plain local player, achievements and scores in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.SocialPlatforms;

/// <summary>
/// One local player ("Player", id "local") who signs in whenever asked. While signed in, reported
/// achievement progress and scores (the best per leaderboard) are kept in memory for the life of the
/// process, shared by every GPGSocial instance (the game makes a new one on each initialization).
/// Callbacks run at once. Reports while signed out answer false and keep nothing.
///
/// Test hook: Clear() signs the player out and forgets the achievements and scores, as a fresh
/// process would.
/// </summary>
public class GPGSocial : ISocialPlatform
{
	internal const string LOCAL_USER_ID = "local";

	internal const string LOCAL_USER_NAME = "Player";

	private static bool s_authenticated;

	private static readonly Dictionary<string, double> s_achievements = new Dictionary<string, double>();

	private static readonly Dictionary<string, GPGScore> s_scores = new Dictionary<string, GPGScore>();

	private readonly GPGLocalUser m_localUser = new GPGLocalUser();

	public ILocalUser localUser
	{
		get
		{
			return m_localUser;
		}
	}

	internal static bool Authenticated
	{
		get
		{
			return s_authenticated;
		}
	}

	/// <summary>
	/// For tests: back to a signed-out player with no achievements and no scores.
	/// </summary>
	public static void Clear()
	{
		s_authenticated = false;
		s_achievements.Clear();
		s_scores.Clear();
	}

	internal static void SignIn()
	{
		if (!s_authenticated)
		{
			s_authenticated = true;
			Console.WriteLine("[play games] signed in as " + LOCAL_USER_NAME);
		}
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		bool stored = false;
		if (s_authenticated && board != null)
		{
			GPGScore best;
			if (!s_scores.TryGetValue(board, out best) || score > best.value)
			{
				s_scores[board] = new GPGScore(board, score, DateTime.Now);
			}
			stored = true;
		}
		if (callback != null)
		{
			callback(stored);
		}
	}

	/// <summary>
	/// progress is in percent (100 = unlocked); an achievement keeps its highest reported progress.
	/// </summary>
	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
		bool stored = false;
		if (s_authenticated && achievementID != null)
		{
			double old;
			if (!s_achievements.TryGetValue(achievementID, out old) || progress > old)
			{
				s_achievements[achievementID] = Math.Min(progress, 100.0);
			}
			stored = true;
		}
		if (callback != null)
		{
			callback(stored);
		}
	}

	/// <summary>
	/// The achievements reported so far (none while signed out).
	/// </summary>
	public void LoadAchievements(Action<IAchievement[]> callback)
	{
		IAchievement[] achievements = new IAchievement[0];
		if (s_authenticated)
		{
			achievements = s_achievements.Select(pair => (IAchievement)new GPGAchievement(pair.Key, pair.Value)).ToArray();
		}
		if (callback != null)
		{
			callback(achievements);
		}
	}

	/// <summary>
	/// Descriptions of the achievements known so far, i.e. those reported (none while signed out).
	/// </summary>
	public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
	{
		IAchievementDescription[] descriptions = new IAchievementDescription[0];
		if (s_authenticated)
		{
			descriptions = s_achievements.Keys.Select(id => (IAchievementDescription)new GPGAchievementDescription(id)).ToArray();
		}
		if (callback != null)
		{
			callback(descriptions);
		}
	}

	public ILeaderboard CreateLeaderboard()
	{
		return new GPGLeaderboard();
	}

	/// <summary>
	/// Profiles of the known users among userIDs: only the local player is known.
	/// </summary>
	public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
	{
		List<IUserProfile> users = new List<IUserProfile>();
		if (userIDs != null && userIDs.Contains(LOCAL_USER_ID))
		{
			users.Add(m_localUser);
		}
		if (callback != null)
		{
			callback(users.ToArray());
		}
	}

	public void ShowAchievementsUI()
	{
		string list = s_achievements.Count == 0 ? "none" : string.Join(", ",
			s_achievements.Select(pair => pair.Key + " " + pair.Value.ToString("0.#", CultureInfo.InvariantCulture) + "%").ToArray());
		Console.WriteLine("[play games] achievements screen: " + list);
	}

	public void ShowLeaderboardUI()
	{
		string list = s_scores.Count == 0 ? "none" : string.Join(", ",
			s_scores.Values.Select(score => score.leaderboardID + " " + LOCAL_USER_NAME + " " + score.formattedValue).ToArray());
		Console.WriteLine("[play games] leaderboards screen: " + list);
	}

	internal static GPGScore GetScore(string board)
	{
		GPGScore score;
		if (board != null && s_scores.TryGetValue(board, out score))
		{
			return score;
		}
		return null;
	}
}

internal class GPGLocalUser : ILocalUser
{
	public string userName
	{
		get
		{
			return GPGSocial.LOCAL_USER_NAME;
		}
	}

	public string id
	{
		get
		{
			return GPGSocial.LOCAL_USER_ID;
		}
	}

	public bool authenticated
	{
		get
		{
			return GPGSocial.Authenticated;
		}
	}

	public void Authenticate(Action<bool> callback)
	{
		GPGSocial.SignIn();
		if (callback != null)
		{
			callback(true);
		}
	}
}

internal class GPGAchievement : IAchievement
{
	public GPGAchievement(string id, double percentCompleted)
	{
		this.id = id;
		this.percentCompleted = percentCompleted;
	}

	public string id { get; private set; }

	public double percentCompleted { get; private set; }

	public bool completed
	{
		get
		{
			return percentCompleted >= 100.0;
		}
	}
}

internal class GPGAchievementDescription : IAchievementDescription
{
	public GPGAchievementDescription(string id)
	{
		this.id = id;
	}

	public string id { get; private set; }
}

/// <summary>
/// The local player's best score on one leaderboard; the only entry, so rank 1.
/// </summary>
internal class GPGScore : IScore
{
	public GPGScore(string leaderboardID, long value, DateTime date)
	{
		this.leaderboardID = leaderboardID;
		this.value = value;
		this.date = date;
	}

	public DateTime date { get; private set; }

	public string formattedValue
	{
		get
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}
	}

	public string leaderboardID { get; set; }

	public int rank
	{
		get
		{
			return 1;
		}
	}

	public string userID
	{
		get
		{
			return GPGSocial.LOCAL_USER_ID;
		}
	}

	public long value { get; set; }

	public void ReportScore(Action<bool> callback)
	{
		new GPGSocial().ReportScore(value, leaderboardID, callback);
	}
}

/// <summary>
/// LoadScores fills scores with the stored score of leaderboard id (the local player's, rank 1) when
/// rank 1 lies in range, and answers true; signed out it answers false.
/// </summary>
internal class GPGLeaderboard : ILeaderboard
{
	public GPGLeaderboard()
	{
		range = new Range(1, 10);
		timeScope = TimeScope.AllTime;
		userScope = UserScope.Global;
		scores = new IScore[0];
	}

	public string id { get; set; }

	public Range range { get; set; }

	public TimeScope timeScope { get; set; }

	public UserScope userScope { get; set; }

	public IScore[] scores { get; private set; }

	public void LoadScores(Action<bool> callback)
	{
		GPGScore score = GPGSocial.GetScore(id);
		bool inRange = range.from <= 1 && (range.count <= 0 || range.from + range.count > 1);
		scores = score != null && inRange ? new IScore[] { score } : new IScore[0];
		if (callback != null)
		{
			callback(GPGSocial.Authenticated);
		}
	}
}
