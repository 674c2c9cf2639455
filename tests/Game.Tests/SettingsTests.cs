/*
 * Tests that drive the game through its menus by clicking named controls, waiting, and reading the
 * screen text: statistics, the runs history, volumes, control mode, reset, tutorial, language,
 * credits and version. Several tests seed PlayerPrefs and call Save before Start, so the game
 * reads those values at launch, and Relaunch shows what survives a restart. In the Screen text a
 * bracketed control name comes just before its label, and lines are joined by newlines, so one
 * Contains can check adjacent lines together. The Drag helper at the end asserts that a drag hit a
 * control and then advances one frame.
 */
using System;
using UnityEngine;
using Xunit;

public class SettingsTests : Game
{
	[Fact]
	public void AfterARunTheStatisticsMenuShowsTheSavedFiguresAndItsTabsSwitch()
	{
		// Seeds figures as if one run had been played; the run below makes it two, so averages
		// become the mean of 90000 and the new figure.
		PlayerPrefs.SetInt("TutorialSeen", 1);
		PlayerPrefs.SetInt("Total games played", 1);
		PlayerPrefs.SetInt("High Score", 90000);
		PlayerPrefs.SetInt("Last Score", 90000);
		PlayerPrefs.SetInt("Average Score", 90000);
		PlayerPrefs.SetInt("Highscore Distance", 2000);
		PlayerPrefs.SetInt("Average Distance", 2000);
		PlayerPrefs.SetInt("Total play time", 600);
		PlayerPrefs.SetInt("Longest play time", 600);
		PlayerPrefs.SetInt("Total jumps", 300);
		PlayerPrefs.SetInt("Max jumps", 300);
		PlayerPrefs.SetInt("Killed crocs", 4);
		PlayerPrefs.SetInt("Flower jumps", 7);
		PlayerPrefs.Save();
		Start();

		Click("JumpButton");
		Wait(4);
		Click("PauseButton");
		Wait(1);
		// Going home from the pause panel ends the run, and the asserts below expect it recorded:
		// games played becomes 2 and the last distance and jumps are above zero.
		Click("HomeButton");
		Wait(3);
		Click("StatisticsButton");
		Wait(1);

		// The runs tab is the one open first; the history tab slides the figures in, and back.
		Statistic statistic = Find<GameMenu>().statistic;
		Assert.True(statistic.lastDistance > 0 && statistic.lastGameJumps > 0);
		Assert.Equal(2, PlayerPrefs.GetInt("Total games played"));
		string screen = Screen();
		// The history was empty before, so the run just played is entry 1, shown with the
		// statistic's last distance.
		Assert.Contains("[HistoryTab]\nHistory\n[RunsTab]\nRuns\n1. Player\n" + statistic.lastDistance + " m\n", screen);
		Assert.DoesNotContain("Games played", screen);

		Click("HistoryTab");
		Wait(1);
		// After the switch, the draggable camera bounds itself by the first section transform,
		// which is read through the private field sectionsTransforms.
		Assert.Same(Private<Transform[]>(Find<StatisticsMenu>(), "sectionsTransforms")[0], Find<GameMenu>().statistic_draggableCamera.rootForBounds);
		screen = Screen();
		Assert.Contains("Games played\n2\n", screen);
		Assert.Contains("High score\n90,000\n", screen);
		Assert.Contains("Last score\n" + TextFormatting.FormatIntValueToText(statistic.lastScore) + "\n", screen);
		// Integer division: for example, a last score of 1001 gives (90000 + 1001) / 2 = 45500.
		Assert.Contains("Average score\n" + TextFormatting.FormatIntValueToText((90000 + statistic.lastScore) / 2) + "\n", screen);
		Assert.Contains("Best distance\n2,000 m\n", screen);
		Assert.Contains("Last distance\n" + statistic.lastDistance + " m\n", screen);
		Assert.Contains("Total play time\n10 min\n", screen);
		Assert.Contains("Last game\n" + statistic.lastPlayTime + " sec\n", screen);
		// Jumps add this run to the seeded 300, while crocodiles and flower jumps keep their
		// seeded 4 and 7.
		Assert.Contains("Jumps\n" + (300 + statistic.lastGameJumps) + "\n", screen);
		Assert.Contains("Crocodiles killed\n4\n", screen);
		Assert.Contains("Flower jumps\n7\n", screen);
		Assert.DoesNotContain("1. Player", screen);

		Click("RunsTab");
		Wait(1);
		screen = Screen();
		Assert.Contains("1. Player\n", screen);
		Assert.DoesNotContain("Games played", screen);
	}

	[Fact]
	public void TheRunsHistoryListsTheTenBestRunsWithNameDistanceAndAge()
	{
		Start();
		LocalRunsHistoryScript history = LocalRunsHistoryScript.Instance;
		// Eleven runs of 100 to 1,100 m, all three days old, recorded before any name is set, so
		// they list as Player.
		for (int i = 1; i <= 11; i++)
		{
			history.OnRunFinish(i * 100, i * 1000, DateTime.Now.AddDays(-3));
		}
		// The name applies only to runs recorded after it.
		history.SetPlayerName("Anna");
		// 550 m comes after 1,100, 1,000, 900, 800, 700 and 600 m, so it ranks seventh.
		history.OnRunFinish(550, 5000, DateTime.Now.AddHours(-5));

		Click("StatisticsButton");
		Wait(1);

		string screen = Screen();
		Assert.Contains("1. Player\n1,100 m\n3 days ago\n", screen);
		Assert.Contains("7. Anna\n550 m\n5 hours ago\n", screen);
		Assert.Contains("10. Player\n300 m\n3 days ago\n", screen);
		// Only ten runs are kept: 500, 400 and 300 m take places 8 to 10, and 200 and 100 m drop
		// off.
		Assert.DoesNotContain("\n200 m\n", screen);
		Assert.DoesNotContain("11. ", screen);
		// The tenth kept run is stored under index 9, so the keys count from 0.
		Assert.False(string.IsNullOrEmpty(PlayerPrefs.GetString("RunData_9", "")));
	}

	[Fact]
	public void SoundAndMusicVolumesAreSetBySlidersAndKeptAfterARestart()
	{
		Start();
		Click("SettingsButton");
		Wait(1);
		// From full volume, -150 px of the 300 px track leaves sound at 0.5, and -75 px leaves
		// music at 0.75.
		Drag("SoundSlider", -150);
		Drag("MusicSlider", -75);

		BackgroundPlayer player = Find<GameMenu>().backgroundPlayer;
		Assert.Equal(0.5f, player.GetSoundVolume(), 3);
		Assert.Equal(0.75f, player.GetMusicVolume(), 3);
		Click("BackButton");
		Wait(1);

		// After a restart, both the slider positions and the player volumes must come back from
		// the saved values.
		Relaunch();
		GameMenu gameMenu = Find<GameMenu>();
		Assert.Equal(0.5f, gameMenu.soundSlider.sliderValue, 3);
		Assert.Equal(0.75f, gameMenu.musicSlider.sliderValue, 3);
		Assert.Equal(0.5f, gameMenu.backgroundPlayer.GetSoundVolume(), 3);
		Assert.Equal(0.75f, gameMenu.backgroundPlayer.GetMusicVolume(), 3);
	}

	[Fact]
	public void MuteButtonsSwitchSoundAndMusicOffAndOnAndStaySoAfterARestart()
	{
		Start();
		Click("SettingsButton");
		Wait(1);
		// Sound is set to 0.5 before muting, so the unmute after the restart can show that this
		// level returns.
		Drag("SoundSlider", -150);
		Click("MuteSoundButton");
		Click("MuteMusicButton");

		GameMenu gameMenu = Find<GameMenu>();
		Assert.Equal(0f, gameMenu.backgroundPlayer.GetSoundVolume());
		Assert.Equal(0f, gameMenu.backgroundPlayer.GetMusicVolume());
		// UICamera.Drag returns false because the muted slider does not take the drag.
		Assert.False(UICamera.Drag("SoundSlider", new Vector2(100, 0)), "a muted slider takes no drag");
		Click("BackButton");
		Wait(1);

		Relaunch();
		gameMenu = Find<GameMenu>();
		Assert.Equal(0f, gameMenu.backgroundPlayer.GetSoundVolume());
		Assert.Equal(0f, gameMenu.backgroundPlayer.GetMusicVolume());
		Click("SettingsButton");
		Wait(1);
		// Opening the settings after the restart must not lift the saved mute.
		Assert.Equal(0f, gameMenu.backgroundPlayer.GetSoundVolume());
		Click("MuteSoundButton");
		Click("MuteMusicButton");
		// Unmuting brings back the 0.5 saved before the mute and the untouched full music volume,
		// and both mute flags in PlayerPrefs return to 0.
		Assert.Equal(0.5f, gameMenu.backgroundPlayer.GetSoundVolume(), 3);
		Assert.Equal(1f, gameMenu.backgroundPlayer.GetMusicVolume(), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("SFXMuted"));
		Assert.Equal(0, PlayerPrefs.GetInt("MusicMuted"));
	}

	[Fact]
	public void TheSensitivitySetInSettingsSteersTheNextRun()
	{
		StartSeen();
		Click("SettingsButton");
		Wait(1);
		// The saved 14 puts the slider at 14/30; 60 px of 300 add 0.2.
		Drag("ControlSlider", 60);
		Click("BackButton");
		Wait(1);
		// (14/30 + 60/300) × 30 = 20, which is the coefficient saved when the panel is left.
		Assert.Equal(20f, PlayerPrefs.GetFloat("ControlCoefVelX"), 2);

		Relaunch();
		Click("JumpButton");
		Wait(4);
		// A tilt of 0.1 times the coefficient of 20 is the expected x velocity of 2 after two
		// frames.
		Tilt(0.1f);
		Engine.Frame();
		Engine.Frame();
		Frog frog = Frog.Instance;
		Assert.True(frog.controlsModeAccelerometer);
		Assert.Equal(2f, frog.GetComponent<Rigidbody>().velocity.x, 2);
	}

	[Fact]
	public void FingerControlIsSavedAndUsedByTheNextRunAndTiltResetsTheSensitivity()
	{
		StartSeen();
		Click("SettingsButton");
		Wait(1);
		Click("FingerButton");
		// Drag returns false: in finger mode the sensitivity slider takes no drag.
		Assert.False(UICamera.Drag("ControlSlider", new Vector2(30, 0)), "finger control has no sensitivity");
		Click("BackButton");
		Wait(1);
		// The ControlMode values are 0 for finger and 1 for tilt, as this assert and the one for
		// the accelerometer below show.
		Assert.Equal(0, PlayerPrefs.GetInt("ControlMode"));

		Relaunch();
		Click("JumpButton");
		Wait(4);
		Assert.False(Frog.Instance.controlsModeAccelerometer);

		// Back to tilt: the sensitivity returns to the middle of the slider, 15.
		Relaunch();
		Click("SettingsButton");
		Wait(1);
		Click("AccelerometerButton");
		Click("BackButton");
		Wait(1);
		Assert.Equal(1, PlayerPrefs.GetInt("ControlMode"));
		// Choosing tilt again saves 15, not the coefficient used before.
		Assert.Equal(15f, PlayerPrefs.GetFloat("ControlCoefVelX"), 2);
	}

	[Fact]
	public void ResetStatisticsAsksThenClearsTheFiguresRunsAndSignsAndIsRefusedDuringARun()
	{
		// Seeds a high score, best distance and game count, and one run below, so the reset has
		// figures, a run and signs to clear.
		PlayerPrefs.SetInt("TutorialSeen", 1);
		PlayerPrefs.SetInt("Total games played", 3);
		PlayerPrefs.SetInt("High Score", 1234);
		PlayerPrefs.SetInt("Highscore Distance", 567);
		PlayerPrefs.Save();
		Start();
		LocalRunsHistoryScript.Instance.OnRunFinish(567, 1234, DateTime.Now);
		Click("SettingsButton");
		Wait(1);

		Click("ResetButton");
		// Reset asks first, and No closes the prompt with the figures and the run still stored.
		Assert.Contains("Reset all statistics?\n[YesButton]", Screen());
		Click("NoButton");
		Assert.DoesNotContain("Reset all statistics?", Screen());
		Assert.Equal(1234, PlayerPrefs.GetInt("High Score"));
		Assert.True(PlayerPrefs.HasKey("RunData_0"));

		Click("ResetButton");
		Click("YesButton");
		// Yes deletes the keys outright, so HasKey is false rather than the value being 0.
		Assert.False(PlayerPrefs.HasKey("Total games played"));
		Assert.False(PlayerPrefs.HasKey("High Score"));
		Assert.False(PlayerPrefs.HasKey("RunData_0"));
		Click("BackButton");
		Wait(1);
		// Afterwards the main menu reads 0 for the best score and 0 m for the best distance.
		Assert.Contains("0\nBest score\n0 m\nBest distance\n", Screen());
		Click("StatisticsButton");
		Wait(1);
		Assert.DoesNotContain("1. ", Screen());
		Click("HistoryTab");
		Wait(1);
		string screen = Screen();
		Assert.Contains("Games played\n0\n", screen);
		Assert.Contains("High score\n0\n", screen);
		Click("BackButton");
		Wait(1);

		Click("JumpButton");
		Wait(3);
		Click("PauseButton");
		Wait(1);
		Click("SettingsButton");
		Wait(1);
		Assert.Contains("Reset statistics", Screen());
		// During a run the settings still show the Reset label, but the click is refused, so no
		// prompt opens.
		Assert.False(UICamera.Click("ResetButton"), "no reset during a run");

		// Back in the main menu after the run, the reset is offered again.
		Click("BackButton");
		Wait(1);
		Click("HomeButton");
		Wait(3);
		Click("SettingsButton");
		Wait(1);
		Click("ResetButton");
		Assert.Contains("Reset all statistics?", Screen());
	}

	[Fact]
	public void ShowTutorialAgainStartsARunWithTheTutorial()
	{
		StartSeen();
		Click("SettingsButton");
		Wait(1);

		Click("TutorialButton");
		// The button clears TutorialSeen and starts a run that uses the tutorial.
		Assert.Equal(0, PlayerPrefs.GetInt("TutorialSeen"));

		// The hint comes some seconds into the run.
		for (int i = 0; i < 40 && !Screen().Contains("Tilt your device to steer the frog"); i++)
		{
			Wait(0.25f);
		}
		Assert.True(Frog.Instance.isLevelStarted);
		Assert.Contains("Tilt your device to steer the frog", Screen());
	}

	[Fact]
	public void TheLanguageButtonSwitchesTheLocalisedTextsBetweenTheLanguages()
	{
		Start();
		LocalRunsHistoryScript.Instance.OnRunFinish(300, 900, DateTime.Now.AddDays(-3));
		Click("SettingsButton");
		Wait(1);

		// One press switches from EN to DE, saves the choice, swaps the flag sprite and relabels
		// the texts on screen.
		Click("LanguageButton");
		Assert.Equal("DE", PlayerPrefs.GetString("Language"));
		Assert.Equal("flag_DE", GameObject.Find("Flag").GetComponent<UISprite>().spriteName);
		Assert.StartsWith("Du hast: ", Find<GameMenu>().purchaseHats_currentHatsValue.text);
		Click("BackButton");
		Wait(1);
		Click("StatisticsButton");
		Wait(1);
		// Run ages are localised too, so the same run three days ago reads in German.
		Assert.Contains("1. Player\n300 m\nvor 3 Tagen\n", Screen());
		Click("BackButton");
		Wait(1);

		Click("SettingsButton");
		Wait(1);
		Click("LanguageButton");
		Assert.Equal("EN", PlayerPrefs.GetString("Language"));
		Click("BackButton");
		Wait(1);
		Click("StatisticsButton");
		Wait(1);
		Assert.Contains("1. Player\n300 m\n3 days ago\n", Screen());
	}

	[Fact]
	public void PluralFormsFollowTheRulesOfTheCurrentLanguage()
	{
		// Pluralize returns a format string with {0} left for the count; in English 1 takes the
		// singular and 0 takes the plural.
		Assert.Equal("{0} day ago", LanguagePluralizer.Pluralize(1, "DAYS_AGO"));
		Assert.Equal("{0} days ago", LanguagePluralizer.Pluralize(0, "DAYS_AGO"));
		Language.SwitchLanguage("DE");
		Assert.Equal("vor {0} Tag", LanguagePluralizer.Pluralize(1, "DAYS_AGO"));
		Assert.Equal("vor {0} Tagen", LanguagePluralizer.Pluralize(21, "DAYS_AGO"));
		// 2.5 hours ago shows as 2 hours, so only whole hours are counted.
		Assert.Equal("vor 2 Stunden", TextFormatting.FormateDateToAgo(DateTime.Now.AddHours(-2.5)));
	}

	[Fact]
	public void CreditsOpenFromSettingsAndCloseBackToThem()
	{
		Start();
		Click("SettingsButton");
		Wait(1);

		Click("CreditsButton");
		string screen = Screen();
		// The credits panel replaces the settings, so the tutorial button is not on screen.
		Assert.Contains("Credits\n[BackButton]", screen);
		Assert.Contains("Producing\nAlex Morgan\n", screen);
		Assert.Contains("Management\nMorgan Blake\n", screen);
		Assert.DoesNotContain("[TutorialButton]", screen);

		// Back from the credits returns to the settings, not to the main menu.
		Click("BackButton");
		screen = Screen();
		Assert.DoesNotContain("Producing", screen);
		Assert.Contains("[CreditsButton]", screen);
	}

	[Fact]
	public void TheVersionLabelShowsTheGameVersion()
	{
		Start();
		Click("SettingsButton");
		Wait(1);

		Assert.Contains("\nv" + GameVersion.Instance.versionId + "\n", Screen());
		// The label is v followed by versionId, which here reads 0.0.
		Assert.Equal("0.0", GameVersion.Instance.versionId);
	}

	/// <summary>
	/// Asserts that the drag found a control named so, then runs one frame so the new value shows
	/// before the caller asserts.
	/// </summary>
	static void Drag(string name, float dx)
	{
		Assert.True(UICamera.Drag(name, new Vector2(dx, 0)), "nothing to drag named " + name);
		Engine.Frame();
	}
}
