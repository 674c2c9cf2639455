using System;
using System.Linq;
using Soomla;
using U3DXT.iOS.Data;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

/// <summary>
/// Tutorial, play services and achievements, bonus hats, notifications, cloud sync, review request,
/// analytics and ads, and the app going to the background.
/// </summary>
public class ServicesTests : Game
{
	private const string TILT_HINT = "Tilt your device to steer the frog";
	private const string TOUCH_HINT = "Touch the screen where the frog should go";
	private const string BOOST_HINT = "Swipe up to boost";

	[Fact]
	public void TheTutorialTeachesSteeringPowerupsAndBoostOnceAndIsNotShownAgain()
	{
		Start();
		Click("JumpButton");

		Assert.True(PlayUntil(() => Screen().Contains(TILT_HINT), 10, true));
		Play(1, true);
		Assert.Contains(TILT_HINT, Screen());
		// The player tilts as told: once the frog is 0.7 aside the hint fades.
		Tilt(Frog.Instance.transform.position.x > 0 ? 0.3f : -0.3f);
		Assert.True(PlayUntil(() => Mathf.Abs(Frog.Instance.transform.position.x) >= 0.7f, 2, false));
		Assert.True(PlayUntil(() => !Screen().Contains(TILT_HINT), 2, true));

		// The searose part, then the coin lilies charge the boost bar before its hint shows.
		Assert.True(PlayUntil(() => GameMenu.Instance.boostEffect.isCharged, 25, true));
		Assert.DoesNotContain(BOOST_HINT, Screen());
		Assert.True(GameMenu.Instance.statistic.flowerJumps >= 1);
		Assert.True(PlayUntil(() => Screen().Contains(BOOST_HINT), 5, true));
		Play(0.5f, true);
		Assert.Contains(BOOST_HINT, Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialSeen", 0));

		Swipe(true);
		Assert.True(PlayUntil(() => !Screen().Contains(BOOST_HINT), 3, true));
		Assert.True(PlayUntil(() => PlayerPrefs.GetInt("TutorialSeen", 0) == 1, 10, true));

		// The next launch plays the ordinary track: no hint at all.
		Relaunch();
		Click("JumpButton");
		Assert.False(PlayUntil(() => Screen().Contains(TILT_HINT) || Screen().Contains(BOOST_HINT), 12, true));
		Assert.True(Frog.Instance.transform.position.z > 30);
	}

	[Fact]
	public void ADeathDuringTheTutorialRestartsTheRunAndTheFingerHintComesBack()
	{
		PlayerPrefs.SetInt("ControlMode", 0);
		PlayerPrefs.Save();
		Start();
		string printed = Printed(() =>
		{
			Click("JumpButton");
			Assert.True(PlayUntil(() => Screen().Contains(TOUCH_HINT), 10, false));
			Assert.DoesNotContain(TILT_HINT, Screen());
			// A finger held at the left edge keeps the frog by the bank, off the lily pads, until
			// the crocodile takes it: the run starts again, with the hint.
			Vector2 left = new Vector2(0, UnityEngine.Screen.height / 2);
			Input.SetTouches(left);
			UICamera.TouchWater(true, left);
			Assert.True(PlayUntil(() => !Frog.Instance.isLevelStarted, 15, false));
			Input.SetTouches();
			UICamera.TouchWater(false, Vector2.zero);
			Assert.True(PlayUntil(() => Frog.Instance.isLevelStarted, 6, false));
			Assert.True(PlayUntil(() => Screen().Contains(TOUCH_HINT), 10, false));
		});

		Assert.Equal(2, Count(printed, "[flurry] event Level.Started"));
		Assert.DoesNotContain("Level.Finish", printed);
		Assert.DoesNotContain("Game over", Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialSeen", 0));
		Assert.Equal(0, StoreInterface.instance.GetCoinsCount());
	}

	[Fact]
	public void ThePlayGamesButtonSignsInOpensItsMenuAndTheGameOverReportsTheScores()
	{
		StartSeen();
		Assert.False(GameCenter.Instance.isAuthenticated);

		string printed = Printed(() =>
		{
			Click("GameCenterButton");
			Assert.True(GameCenter.Instance.isAuthenticated);
			Assert.Contains("[JumpButton]", Screen());
			Click("GameCenterButton");
			Assert.Contains("[LeaderboardsButton]", Screen());
			Assert.DoesNotContain("[JumpButton]", Screen());
			Click("LeaderboardsButton");
			Click("AchievementsButton");
			Click("BackButton");
		});
		Assert.Contains("[play games] signed in as Player", printed);
		Assert.Contains("[play games] leaderboards screen: none", printed);
		Assert.Contains("[play games] achievements screen: none", printed);
		Assert.Contains("[JumpButton]", Screen());

		Click("JumpButton");
		Assert.True(PlayUntil(() => Screen().Contains("Game over"), 40, false));
		Wait(1);
		printed = Printed(() => Click("LeaderboardButton"));
		int distance = GameMenu.Instance.statistic.lastDistance;
		Assert.True(distance > 0);
		Assert.Contains("\n" + distance + " m\n", Screen());
		Assert.Contains("lb_dist Player " + distance + ",", printed);
		Assert.Contains("lb_score Player " + GameMenu.Instance.statistic.highScore + ",", printed);
		Assert.Matches("lb_coins Player [0-9]+", printed);
	}

	[Fact]
	public void AchievementsProgressFromPlayAndTheNoMissDistanceStartsAfreshEachRun()
	{
		Start();
		Click("GameCenterButton");
		Click("JumpButton");
		Assert.True(PlayUntil(() => Frog.Instance.isLevelStarted, 3, false));

		// The first run misses a lily pad at 25 m, swims onto the next and dies in the boost gap
		// beyond 100 m, so it has gone 100 m but not 100 m without a miss.
		bool missed = false;
		Assert.True(PlayUntil(() =>
		{
			missed |= Frog.Instance.mode == Frog.Mode.Swimming;
			if (Frog.Instance.transform.position.z > 25 && !missed)
			{
				Input.acceleration = -Input.acceleration;
			}
			return !Frog.Instance.isLevelStarted;
		}, 40, true));
		Assert.Equal(100, Progress("ENGAGE_SEAROSE"));
		Assert.Equal(100, Progress("JUMP_100M"));
		Assert.Equal(0, Progress("JUMP_100M_NO_MISS"));

		// The tutorial restarts the run: its first landings are not 100 m from its start.
		Assert.True(PlayUntil(() => Frog.Instance.isLevelStarted, 8, false));
		Assert.True(Frog.Instance.transform.position.z < 0);
		Assert.True(PlayUntil(() => Frog.Instance.transform.position.z > 20, 15, true));
		Assert.Equal(0, Progress("JUMP_100M_NO_MISS"));

		// Boost through the gap, then let the frog fall: the game over adds a game, play time and
		// the coins of the run.
		Assert.True(PlayUntil(() => Screen().Contains(BOOST_HINT), 10, true));
		Swipe(true);
		Assert.True(PlayUntil(() => TutorialState.TutorialSeen, 10, true));
		Assert.Equal(0, Progress("PLAY_10_TIMES"));
		Assert.True(PlayUntil(() => Screen().Contains("Game over"), 40, false));
		Assert.Equal(10, Progress("PLAY_10_TIMES"));
		Assert.Equal(1, Progress("PLAY_100_TIMES"));
		Assert.InRange(Progress("PLAY_10_MIN"), 0.1, 10);
		int coins = StoreInterface.instance.GetCoinsCount();
		Assert.True(coins >= 10);
		Assert.Equal(coins, Progress("COLLECT_100_COINS_TOTAL"), 3);
		Assert.Equal(0, Progress("COLLECT_100_COINS_IN_ONE_GAME"));
	}

	[Fact]
	public void BonusHatsComeOnTheFirstLaunchAndAfterADayWithoutAFinishedLevel()
	{
		Start();
		Assert.Equal(3, StoreInterface.instance.GetHatCount());
		StoreInterface.instance.ConsumeHats(3);

		// Within a day of the first launch: no more hats, whether launched again or resumed.
		Relaunch();
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Engine.Frame();
		Assert.Equal(0, StoreInterface.instance.GetHatCount());
		Assert.DoesNotContain("A free sombrero for you!", Screen());

		// Two days after the last finished level, holding none: one hat and its dialog.
		PlayerPrefKeys.SetTimestamp("code1", DateTime.Now.AddDays(-2));
		PlayerPrefs.Save();
		string printed = Printed(() => Relaunch());
		Assert.Contains("[flurry] event Sombreros.FreeSombreroAwarded", printed);
		Assert.Equal(1, StoreInterface.instance.GetHatCount());
		Assert.Contains("A free sombrero for you!", Screen());
		Assert.Contains("[HatsBar]\n1\n", Screen());
		Click("BonusCloseButton");
		Assert.DoesNotContain("A free sombrero for you!", Screen());

		// Holding a hat at launch: none; spent, the next return to the app gives one.
		PlayerPrefKeys.SetTimestamp("code1", DateTime.Now.AddDays(-2));
		PlayerPrefs.Save();
		Relaunch();
		Assert.Equal(1, StoreInterface.instance.GetHatCount());
		StoreInterface.instance.ConsumeHats(1);
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Engine.Frame();
		Assert.Equal(1, StoreInterface.instance.GetHatCount());
		Assert.Contains("A free sombrero for you!", Screen());
	}

	[Fact]
	public void RemindersAreScheduledOnStartOnPauseAndAfterEachLevel()
	{
		StartSeen();
		DateTime lastGameOver = DateTime.Now.AddDays(-3);
		PlayerPrefKeys.SetTimestamp("code1", lastGameOver);
		PlayerPrefs.Save();

		string printed = Printed(() => Relaunch());
		AssertReminders(lastGameOver);
		Assert.Contains("[notification] scheduled for " + lastGameOver.AddDays(7).ToString("yyyy-MM-dd HH:mm"), printed);

		NotificationServices.CancelAllLocalNotifications();
		Engine.ApplicationPause(true);
		AssertReminders(lastGameOver);
		Engine.ApplicationPause(false);

		// Steered into the bank, the run soon ends.
		Tilt(1);
		Click("JumpButton");
		Assert.True(PlayUntil(() => Screen().Contains("Game over"), 40, false));
		DateTime finished = PlayerPrefKeys.GetTimestamp("code1", DateTime.MinValue);
		Assert.True(finished > DateTime.Now.AddMinutes(-1));
		AssertReminders(finished);
	}

	[Fact]
	public void PurchasesGoToTheCloudAndItemsFoundThereAreRestored()
	{
		iCloudPrefs.SetInt("STORE_UpgradeTrampoline1", 1);
		Start();
		StoreInventory.GiveItem("currency_coins", 100);
		Assert.True(StoreInterface.instance.HasItem(StoreAssets.EAllItemIds.UpgradeTrampoline1));
		Assert.Equal(1, iCloudPrefs.GetInt("STORE_SkinGreen", 0));

		Click("StoreButton");
		Wait(2);
		Assert.Contains("Sea Rose: level 2", Screen());
		Click("MagnetButton");
		Click("ConfirmButton");
		Wait(1);
		Assert.Contains("Magnet: level 2", Screen());
		Assert.Equal(1, iCloudPrefs.GetInt("STORE_UpgradeMagnet1", 0));

		// Another account with its own purchases.
		iCloudPrefs.SetInt("STORE_UpgradeFlying1", 1);
		iCloudPrefs.SimulateAccountChange();
		Engine.Frame();
		Assert.Contains("Duck and Dragonfly: level 2", Screen());

		// Another device of the account; a zero there takes nothing away here.
		iCloudPrefs.SimulateChangeFromOtherDevice("STORE_UpgradeGrasshopper1", 1);
		iCloudPrefs.SimulateChangeFromOtherDevice("STORE_UpgradeMagnet1", 0);
		iCloudPrefs.SimulateChangeFromOtherDevice("STORE_SkinBlue", 0);
		Engine.Frame();
		Assert.Contains("Grasshopper: level 2", Screen());
		Assert.Contains("Magnet: level 2", Screen());
		Assert.False(StoreInterface.instance.HasItem(StoreAssets.EAllItemIds.SkinBlue));
		Assert.Equal(1, StoreInventory.GetItemBalance("UpgradeGrasshopper1"));
	}

	[Fact]
	public void TheReviewIsRequestedEveryThreeDaysOfTheSameVersion()
	{
		// First launch: only the date is kept.
		string printed = Printed(() => Start());
		Assert.DoesNotContain("Would request review", printed);
		Assert.True(PlayerPrefKeys.GetTimestamp("code2", DateTime.MinValue) > DateTime.Now.AddMinutes(-1));
		PlayerPrefs.Save();

		PlayerPrefKeys.SetTimestamp("code2", DateTime.Now.AddDays(-2));
		PlayerPrefs.Save();
		Assert.DoesNotContain("Would request review", Printed(() => Relaunch()));

		PlayerPrefKeys.SetTimestamp("code2", DateTime.Now.AddDays(-4));
		PlayerPrefs.Save();
		Assert.Contains("[log] Would request review", Printed(() => Relaunch()));
		Assert.True(PlayerPrefKeys.GetTimestamp("code2", DateTime.MinValue) > DateTime.Now.AddMinutes(-1));

		// A new version starts counting again.
		PlayerPrefKeys.SetTimestamp("code2", DateTime.Now.AddDays(-4));
		PlayerPrefs.SetString("LastVersion", "old");
		PlayerPrefs.Save();
		Assert.DoesNotContain("Would request review", Printed(() => Relaunch()));
		Assert.True(PlayerPrefKeys.GetTimestamp("code2", DateTime.MinValue) > DateTime.Now.AddMinutes(-1));
	}

	[Fact]
	public void AnalyticsEventsAndTheBannerFollowTheGame()
	{
		PlayerPrefs.SetInt("TutorialSeen", 1);
		PlayerPrefs.Save();
		string printed = Printed(() =>
		{
			Start();
			Click("JumpButton");
			Wait(4);
			Click("PauseButton");
			Wait(1);
			Click("ResumeButton");
			Wait(1);
			Assert.True(PlayUntil(() => Screen().Contains("Game over"), 40, false));
		});

		AssertInOrder(printed,
			"[flurry] event Game.Started",
			"[admob] banner shown at TOP",
			"[admob] banner hidden",
			"[flurry] event Level.Started",
			"[admob] banner shown at TOP",
			"[admob] banner hidden",
			"[flurry] event Level.Finish {reason:BigCrocodile, distance:" + GameMenu.Instance.statistic.lastDistance + ", coins:",
			"[admob] banner shown at TOP");
	}

	[Fact]
	public void GoingToTheBackgroundPausesTheRunAndFadesTheMusicBackAndQuittingSavesSettings()
	{
		PlayerPrefs.SetInt("TutorialSeen", 1);
		PlayerPrefs.SetFloat("MusicVolume", 0.8f);
		PlayerPrefs.Save();
		Start();
		BackgroundPlayer music = GameMenu.Instance.backgroundPlayer;
		Assert.Equal(0.8f, music.GetMusicVolume(), 3);

		// In the main menu the music comes back 1.5 s after the return, over a second.
		Engine.ApplicationPause(true);
		Assert.Equal(0, music.GetMusicVolume());
		Engine.ApplicationPause(false);
		Wait(1);
		Assert.Equal(0, music.GetMusicVolume());
		Wait(2);
		Assert.InRange(music.GetMusicVolume(), 0.8f, 0.9f);

		// A running level pauses and stays paused, silent, until the player resumes it.
		Click("JumpButton");
		Wait(4);
		Engine.ApplicationPause(true);
		Engine.ApplicationPause(false);
		Wait(3);
		Assert.Contains("Paused", Screen());
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(0, music.GetMusicVolume());
		float z = Frog.Instance.transform.position.z;
		Click("ResumeButton");
		Wait(3);
		Assert.InRange(music.GetMusicVolume(), 0.8f, 0.9f);
		Assert.True(Frog.Instance.transform.position.z > z);

		// Quitting with the settings open saves them.
		Click("PauseButton");
		Wait(1);
		Click("SettingsButton");
		Wait(1);
		Assert.True(UICamera.Drag("MusicSlider", new Vector2(-100, 0)));
		Engine.Frame();
		float volume = music.GetMusicVolume();
		Assert.True(volume < 0.7f);
		Engine.Quit();
		Engine.Reset();
		Assert.Equal(volume, PlayerPrefs.GetFloat("MusicVolume", 1), 3);
	}

	// ---- helpers ----

	/// <summary>
	/// Runs frames until the condition holds (true) or the time is up (false), tilting toward the
	/// next lily pad when asked.
	/// </summary>
	private static bool PlayUntil(Func<bool> condition, float seconds, bool steer)
	{
		for (float t = 0; t < seconds; t += Engine.FrameTime)
		{
			if (steer)
			{
				Steer();
			}
			if (condition())
			{
				return true;
			}
			Engine.Frame();
		}
		return condition();
	}

	private static void Play(float seconds, bool steer)
	{
		PlayUntil(() => false, seconds, steer);
	}

	private static void Steer()
	{
		Transform frog = Frog.Instance.transform;
		bool swimming = Frog.Instance.mode == Frog.Mode.Swimming;
		Platform next = PoolManager.poolCollections["Platforms"].GetComponentsInChildren<Platform>()
			.Where(p => swimming || p.transform.position.z > frog.position.z + 0.5f)
			.OrderBy(p => swimming ? (p.transform.position - frog.position).sqrMagnitude : p.transform.position.z)
			.ThenBy(p => Mathf.Abs(p.transform.position.x - frog.position.x))
			.FirstOrDefault();
		float dx = next == null ? 0 : next.transform.position.x - frog.position.x;
		Tilt(Mathf.Clamp(3 * dx, -1, 1));
	}

	private static int Count(string text, string part)
	{
		return (text.Length - text.Replace(part, "").Length) / part.Length;
	}

	private static void AssertInOrder(string text, params string[] parts)
	{
		int at = 0;
		foreach (string part in parts)
		{
			int found = text.IndexOf(part, at, StringComparison.Ordinal);
			Assert.True(found >= 0, "not printed after position " + at + ": " + part + "\n" + text);
			at = found + part.Length;
		}
	}

	private static double Progress(string achievement)
	{
		double progress = 0;
		Social.LoadAchievements(list =>
		{
			IAchievement found = list.FirstOrDefault(a => a.id == "YOUR_ACHIEVEMENT_ID_" + achievement);
			progress = found == null ? 0 : found.percentCompleted;
		});
		return progress;
	}

	private static void AssertReminders(DateTime lastGameOver)
	{
		LocalNotification[] scheduled = NotificationServices.scheduledLocalNotifications;
		Assert.Equal(2, scheduled.Length);
		Assert.Equal(lastGameOver.AddDays(7), scheduled[0].fireDate, TimeSpan.FromSeconds(1));
		Assert.Equal(lastGameOver.AddDays(20), scheduled[1].fireDate, TimeSpan.FromSeconds(1));
		Assert.All(scheduled, n => Assert.Equal(Language.Get("NOTIFICATION_BONUS_SOMBRERO"), n.alertBody));
	}
}
