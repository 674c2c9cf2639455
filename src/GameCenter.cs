/*
 * Wraps Unity's Social API behind a singleton whose backend is set to GPGSocial in Initialize;
 * Instance stays null until Initialize runs. The caller's authentication callback is wrapped so
 * that a successful sign-in also reloads achievements. High distance, score and coin values go to
 * three leaderboards, each only when authenticated. Achievement reports are counted, and the
 * cached achievements are reloaded once all pending reports have answered. Leaderboard listings
 * are built from locally generated FakeScore values, and self ranks are a fixed number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenter
{	
	/// <summary>
	/// One row passed to GetLeaderboardsScore callers; userName is filled from the score's userID.
	/// </summary>
	public class LeaderboardScore
	{
		public string	userName;
		public int		value;
	}
	
	/// <summary>
	/// Local IScore implementation whose ReportScore always reports failure.
	/// </summary>
	private class FakeScore: IScore
	{
		public DateTime date { get; private set; }
		public string formattedValue { get; private set; }
		public string leaderboardID { get; set; }
		public int rank { get; private set; }
		public string userID { get; private set; }
		public long value { get; set; }
		
		public void ReportScore (Action<bool> callback) {
			callback.Invoke(false);
		}
		
		private const int MAX_DISTANCE = 20000;
		
		/// <summary>
		/// Shared by all generated scores and never reset, so userID and rank keep rising across
		/// calls.
		/// </summary>
		private static int number = 0;
		internal static FakeScore GenerateRandom () {
			FakeScore score = new FakeScore();
			score.date = DateTime.Now;
			// Random.Range(0, 20000) yields 0–19999, so value falls in 1–20000.
			score.value = MAX_DISTANCE - UnityEngine.Random.Range(0, MAX_DISTANCE);
			score.formattedValue = score.value.ToString();
			score.userID = number.ToString();
			score.rank = number;
			number++;
			return score;
		}
	}
	
	private const string LEADERBOARD_DISTANCE = "lb_dist";
	private const string LEADERBOARD_SCORE = "lb_score";
	private const string LEADERBOARD_COINS = "lb_coins";
	
	/// <summary>
	/// Bucket width that FilterScores uses to thin scores.
	/// </summary>
	private const int FILTER_EACH_METERS = 10;
	
	private static GameCenter s_instance;
	
	/// <summary>
	/// Built once in the constructor around the first caller's callback. Later Initialize calls get
	/// an immediate answer and do not replace it.
	/// </summary>
	private Action<bool>	m_internalAuthenticationCallback;
	
	/// <summary>
	/// GetLeaderboardsScore produces results only while this is false.
	/// </summary>
	private bool m_leaderboardQueryInProgress;
	
	private GameCenter(Action<bool> onAuthenticationCallback)
	{
		m_internalAuthenticationCallback = (bool authenticated) => {
			OnAuthenticationFinished(onAuthenticationCallback, authenticated);
		};
	}
	
	public static bool HasInstance()
	{
		return s_instance != null;	
	}
	
	public static GameCenter Instance
	{
		get
		{
			return s_instance;
		}
	}
	
	public static void Initialize(Action<bool> onAuthenticationCallback)
	{
		// Social.Active is reassigned on every call, even when the instance already exists. A
		// second call reports the current authentication state at once and does not start
		// authentication.
		Social.Active = new GPGSocial();	
		if(s_instance != null)
		{
			onAuthenticationCallback(s_instance.isAuthenticated);
			return;
		}
		s_instance = new GameCenter(onAuthenticationCallback);
	}
	
	/// <summary>
	/// Runs the action synchronously on the calling thread; nothing is queued.
	/// </summary>
	private void EnqueueAction (Action action) {
		action.Invoke();
	}
	
	public void RequestAuthentication()
	{
		// The already-authenticated branch still goes through the internal callback, so the caller
		// is notified and achievements reload.
		if(!s_instance.isAuthenticated)
		{
			Social.localUser.Authenticate(m_internalAuthenticationCallback);
		}
		else
		{
			m_internalAuthenticationCallback(true);
		}
	}
	
	
	public bool  isAuthenticated
	{
		get
		{
			return Social.localUser.authenticated;
		}
	}
	
	public string	userName
	{
		get
		{
			if(isAuthenticated)
			{
				return Social.localUser.userName;
			}
			return string.Empty;
		}
	}
	
	private void OnAuthenticationFinished(Action<bool> onAuthenticationCallback, bool authenticated)
	{
			onAuthenticationCallback(authenticated);
			if(authenticated)
			{
				ReloadAchievements();
			}
	}
	
	public void OnDistanceRecord(int hiscoreDistance)
	{
		// Reports are dropped, not retried, when not signed in, and the null callback ignores the
		// result.
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				Social.ReportScore(hiscoreDistance, LEADERBOARD_DISTANCE, null);
			});
		}
	}
	
	public void OnScoreRecord(int hiscoreScore)
	{
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				Social.ReportScore(hiscoreScore, LEADERBOARD_SCORE, null);
			});
		}
	}
	
	public void OnCoinRecord(int hiscoreCoins)
	{
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				Social.ReportScore(hiscoreCoins, LEADERBOARD_COINS, null);
			});
		}
	}
	
	public void	ShowLeaderboardsUI()
	{
		if(isAuthenticated)
		{
			Social.ShowLeaderboardUI();
		}
	}
	
	/// <summary>
	/// Generates count random scores, thins them to one per 10-unit bucket and calls onRecieve
	/// synchronously, so the result may hold fewer than count rows. A count of 0 yields an empty
	/// array.
	/// </summary>
	public void GetLeaderboardsScore(int from, int count, Action<LeaderboardScore[]> onRecieve)
	{
		if (!m_leaderboardQueryInProgress)
		{
			FakeScore[] fakedScores = new FakeScore[count];
			for (int i = 0; i < fakedScores.Length; i++)
			{
				fakedScores[i] = FakeScore.GenerateRandom();	
			}
			IScore[] filteredScores = FilterScores(fakedScores);
			
			LeaderboardScore[] convertedScores = new LeaderboardScore[filteredScores.Length]; 
			for (int i = 0; i < filteredScores.Length; i++)
			{
				convertedScores[i] = new LeaderboardScore() { value = (int)filteredScores[i].value, userName = filteredScores[i].userID };	
			}
			onRecieve(convertedScores);
		}
	}
	
	/// <summary>
	/// Finds the largest value (starting from 0) and the smallest, then walks buckets [v, v+10)
	/// from min to max and keeps the first score, in array order, falling in each. Example: 5, 12,
	/// 14, 31 give min 5 and max 31. Bucket [5,15) keeps 5, [15,25) is empty and [25,35) keeps 31.
	/// Output is in ascending bucket order; empty input returns empty.
	/// </summary>
	private IScore[] FilterScores(IScore[] scores)
	{
		List<IScore> resultScores = new List<IScore>(scores.Length);
		
		int maxScore = 0;
		for (int i = 0; i < scores.Length; i++)
		{
			IScore score = scores[i];
			if (score.value > maxScore)
			{
				maxScore = (int)score.value;
			}
		}
		
		int minScore = maxScore;
		for (int i = 0; i < scores.Length; i++)
		{
			IScore score = scores[i];
			if (score.value < minScore)
			{
				minScore = (int)score.value;
			}
		}
		
		for (int v = minScore; v <= maxScore; v += FILTER_EACH_METERS)
		{
			int max = v + FILTER_EACH_METERS;
			
			for (int i = 0; i < scores.Length; i++)
			{
				IScore score = scores[i];
				if (score.value >= v && score.value < max)
				{
					resultScores.Add(score);
					break;
				}
			}
		}
		
		return resultScores.ToArray();
	}
	
	public void GetUserProfiles(string[] userIds, Action<IUserProfile[]> onGet)
	{
		// onGet is never called when not authenticated.
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				Social.LoadUsers(userIds, onGet);
			});
		}
	}
	
	public struct SelfLeaderboardsRanks
	{
		public int rankDistance;
		public int rankScore;
		public int rankCoins;
	}
	
	public void GetSelfLeaderboardsScores(Action<SelfLeaderboardsRanks> resultCallback)
	{
		// Answers synchronously with rank 100000 for all three boards, without querying anything.
		resultCallback(new SelfLeaderboardsRanks() {
			rankCoins = 100000,
			rankDistance = 100000,
			rankScore = 100000,
		});
	}
	
	/// <summary>
	/// Loads one entry starting at rank 1 from the global all-time board. onSuccess runs only on
	/// success, and a failure is silent.
	/// </summary>
	private void RequestLeaderboardScore(string leaderboardId, Action<ILeaderboard> onSuccess) {
		ILeaderboard leaderboard = Social.CreateLeaderboard();
		leaderboard.id = leaderboardId;
		leaderboard.range = new Range(1, 1);
		leaderboard.timeScope = TimeScope.AllTime;
		leaderboard.userScope = UserScope.Global;
		leaderboard.LoadScores((success) => { 
                if (success) { 
							onSuccess(leaderboard);
                } 
        } );
	}
	
	public void	ReloadAchievements()
	{
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				ReloadAchievementsInternal();
			});
		}
	}
	
	private void ReloadAchievementsInternal()
	{
		// Two independent asynchronous loads; each callback replaces its cached array wholesale.
		Social.LoadAchievements(OnAchievementsLoaded);
		Social.LoadAchievementDescriptions(OnAchievementsDescriptionsLoaded);
	}
	
	private IAchievement[] m_achievements;
	
	private IAchievementDescription[] m_achievementsDescriptions;
	
	private void OnAchievementsLoaded(IAchievement[] achievements)
	{
		m_achievements = achievements;
	}
	
	private void OnAchievementsDescriptionsLoaded(IAchievementDescription[] achievementsDescriptions)
	{
		m_achievementsDescriptions = achievementsDescriptions;
	}
	
	/// <summary>
	/// Maps each listed enum value to its id string; any value not listed returns null.
	/// </summary>
	private string GetAchievementId(Achievement achievement)
	{
		string achievementId = null;
		switch(achievement)
		{
			case Achievement.EngageDragonfly:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_DRAGONFLY";
				break;
			case Achievement.EngageDragonfly2x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_DRAGONFLY_2X";
				break;
			case Achievement.EngageDragonfly5x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_DRAGONFLY_5X";
				break;
			case Achievement.EngageDragonfly10x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_DRAGONFLY_10X";
				break;
			case Achievement.EngageTrampoline:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_TRAMPOLINE";
				break;
			case Achievement.EngageTrampoline5x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_TRAMPOLINE_5X";
				break;
			case Achievement.EngageTrampoline10x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_TRAMPOLINE_10X";
				break;
			case Achievement.EngageTrampoline50x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_TRAMPOLINE_50X";
				break;
			case Achievement.EngageSearose:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_SEAROSE";
				break;
			case Achievement.EngageSearose5x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_SEAROSE_5X";
				break;
			case Achievement.EngageSearose10x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_SEAROSE_10X";
				break;
			case Achievement.EngageSearose50x:
				achievementId = "YOUR_ACHIEVEMENT_ID_ENGAGE_SEAROSE_50X";
				break;
			case Achievement.Fly1Min:
				achievementId = "YOUR_ACHIEVEMENT_ID_FLY_1_MIN";
				break;
			case Achievement.Fly5Min:
				achievementId = "YOUR_ACHIEVEMENT_ID_FLY_5_MIN";
				break;
			
			case Achievement.Fly10Min:
				achievementId = "YOUR_ACHIEVEMENT_ID_FLY_10_MIN";
				break;
			
			case Achievement.Play10Min:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_10_MIN";
				break;
			
			case Achievement.Play1Hour:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_1_HOUR";
				break;
			
			case Achievement.Play12Hours:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_12_HOURS";
				break;
			
			case Achievement.Play24Hours:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_24_HOURS";
				break;
						
			case Achievement.Play10Times:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_10_TIMES";
				break;
			
			case Achievement.Play50Times:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_50_TIMES";
				break;
			
			case Achievement.Play75Times:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_75_TIMES";
				break;
			
			case Achievement.Play100Times:
				achievementId = "YOUR_ACHIEVEMENT_ID_PLAY_100_TIMES";
				break;
			
			case Achievement.Collect100CoinsInOneGame:
				achievementId = "YOUR_ACHIEVEMENT_ID_COLLECT_100_COINS_IN_ONE_GAME";
				break;
			
			case Achievement.Collect100CoinsTotal:
				achievementId = "YOUR_ACHIEVEMENT_ID_COLLECT_100_COINS_TOTAL";
				break;
			
			case Achievement.Collect500CoinsTotal:
				achievementId = "YOUR_ACHIEVEMENT_ID_COLLECT_500_COINS_TOTAL";
				break;
			
			case Achievement.Collect1000CoinsTotal:
				achievementId = "YOUR_ACHIEVEMENT_ID_COLLECT_1000_COINS_TOTAL";
				break;
			
			case Achievement.Jump100m:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_100M";
				break;
			
			case Achievement.Jump500m:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_500M";
				break;
			
			case Achievement.Jump1000m:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_1000M";
				break;
			
			case Achievement.Jump10000m:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_10000M";
				break;
			
			case Achievement.Jump100000m:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_100000M";
				break;
			
			case Achievement.Jump100mNoMiss:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_100M_NO_MISS";
				break;
			
			case Achievement.Jump200mNoMiss:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_200M_NO_MISS";
				break;
			
			case Achievement.Jump500mNoMiss:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_500M_NO_MISS";
				break;
			
			case Achievement.Jump3SearosesInRow:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_3_SEAROSES_IN_ROW";
				break;
			
			case Achievement.Jump5SearosesInRow:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_5_SEAROSES_IN_ROW";
				break;
			
			case Achievement.Jump10SearosesInRow:
				achievementId = "YOUR_ACHIEVEMENT_ID_JUMP_10_SEAROSES_IN_ROW";
				break;
		}
		
		return achievementId;
	}
	
	/// <summary>
	/// Linear search of the cached list by id; returns null before the first load or when the id is
	/// absent.
	/// </summary>
	private IAchievement GetAchievement(string achievementId)
	{
		if (m_achievements != null)
		{
			foreach (var achievement in m_achievements)
			{
				if (achievement.id == achievementId)
				{
					return achievement;
				}
			}
		}
		
		return null;
	}
	
	private IAchievementDescription GetAchievementDescription(string achievementId)
	{
		if (m_achievementsDescriptions != null)
		{
			foreach (var achievementDescription in m_achievementsDescriptions)
			{
				if (achievementDescription.id == achievementId)
				{
					return achievementDescription;
				}
			}
		}
		
		return null;
	}
	
	private bool IsAchievementComplete(string achievementId)
	{
		var achievement = GetAchievement(achievementId);
		// An unknown or not-yet-loaded achievement counts as incomplete, so a report is still
		// sent.
		return achievement != null && achievement.completed;
	}
	
	public void SetAchievementCompleted(Achievement achievement)
	{
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				SetAchievementCompletedInternal(achievement);
			});
		}
	}
	
	/// <summary>
	/// Progress reports still awaiting their callback; reaching zero triggers a reload so the cache
	/// reflects the reported state.
	/// </summary>
	private int m_achievementProgressRequestCount;
	
	private void SetAchievementCompletedInternal(Achievement achievement)
	{
		string achievementId = GetAchievementId(achievement);
		// An unmapped achievement is skipped without reporting.
		if (achievementId == null)
		{
			return;
		}
		
		if (IsAchievementComplete(achievementId))
		{
			return;
		}
		
		m_achievementProgressRequestCount++;
		Social.ReportProgress(achievementId, 100f, AchievementReportProgressCallback);
	}
	
	public void AddAchievementProgress(Achievement achievement, double progress)
	{
		if(isAuthenticated)
		{
			EnqueueAction(()=>{
				AddAchievementProgressInternal(achievement, progress);
			});
		}
	}
	
	private void AddAchievementProgressInternal(Achievement achievement, double progress)
	{
		var achievementId = GetAchievementId(achievement);
		var achievementObject = GetAchievement(achievementId);
		
		if (achievementObject != null)
		{
			if (achievementObject.completed)
			{
				return;
			}
		}
		
		// The progress fraction is scaled to percent and added to the cached percent, capped at
		// 100. A cached 40 plus progress 0.25 sends 65; with nothing cached it starts from 0.
		var oldProgress = achievementObject == null ? 0f : achievementObject.percentCompleted;
		var newProgress = oldProgress + progress * 100f;
		if (newProgress > 100f)
		{
			newProgress = 100f;
		}
		
		m_achievementProgressRequestCount++;
		Social.ReportProgress(achievementId, newProgress, AchievementReportProgressCallback);
	}
	
	private void AchievementReportProgressCallback(bool result)
	{
		// Runs whatever the result, and reloads achievements once the counter reaches zero or
		// below.
		m_achievementProgressRequestCount--;
		if (m_achievementProgressRequestCount <= 0)
		{
			ReloadAchievementsInternal();
		}
	}
	
	public void	ShowAchievementsUI()
	{
		// The UI is shown only when authenticated; otherwise the call does nothing.
		if(isAuthenticated)
		{
			Social.ShowAchievementsUI();
		}
	}
}
