/*
 * Checks game rules that need no running level: distance, score and time formatting; plural
 * categories per language; the local best-runs history; and the persisted statistics. Plural rules
 * are reached through reflection on a non-public static factory that returns a count-to-category
 * function for one language. Because the class derives from Play, each test writes to its own
 * prefs folder and the engine starts fresh. The history and statistics tests write, then read back
 * through a new instance, with Engine.Reset in between for statistics, so only persisted values
 * can pass.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RulesTests : Play
{
	[Fact]
	public void TextFormattingShowsDistancesScoresAndTimes()
	{
		Assert.Equal("250 km", TextFormatting.FormatDistanceValueToText(250000));
		Assert.Equal("99,999 m", TextFormatting.FormatDistanceValueToText(99999));
		// Abbreviated forms start at 10,000; 1500000 shows as "2M", so the short figure is
		// rounded, not truncated.
		Assert.Equal("12K", TextFormatting.FormatBigIntValueToText(12345));
		Assert.Equal("2M", TextFormatting.FormatBigIntValueToText(1500000));
		Assert.Equal("9,999", TextFormatting.FormatBigIntValueToText(9999));
		// 125 s shows in whole minutes; anything under a minute stays in seconds.
		Assert.Equal("2 min", TextFormatting.FormatTimeValueToText(125));
		Assert.Equal("59 sec", TextFormatting.FormatTimeValueToText(59));
	}

	[Fact]
	public void PluralRulesFollowTheLanguage()
	{
		MethodInfo rules = typeof(LanguagePluralizer).GetMethod("GetPluralizationFunc", BindingFlags.NonPublic | BindingFlags.Static);
		// Builds the language's function once per call, then applies it to n.
		Func<LanguageCode, int, LanguagePluralizer.PluralizationType> form = (code, n) =>
			((Func<int, LanguagePluralizer.PluralizationType>)rules.Invoke(null, new object[] { code }))(n);
		Assert.Equal(LanguagePluralizer.PluralizationType.One, form(LanguageCode.EN, 1));
		Assert.Equal(LanguagePluralizer.PluralizationType.Other, form(LanguageCode.EN, 0));
		Assert.Equal(LanguagePluralizer.PluralizationType.One, form(LanguageCode.PT, 0));
		// Russian picks by last digits: 21 gives One, 22 gives Few, and 12, a teen, gives Many.
		Assert.Equal(LanguagePluralizer.PluralizationType.One, form(LanguageCode.RU, 21));
		Assert.Equal(LanguagePluralizer.PluralizationType.Few, form(LanguageCode.RU, 22));
		Assert.Equal(LanguagePluralizer.PluralizationType.Many, form(LanguageCode.RU, 12));
		Assert.Equal(LanguagePluralizer.PluralizationType.Other, form(LanguageCode.JA, 1));
		Assert.Equal(LanguagePluralizer.PluralizationType.Few, form(LanguageCode.RO, 0));
		// An undefined code makes the factory throw, and reflection wraps that in
		// TargetInvocationException.
		Assert.Throws<TargetInvocationException>(() => rules.Invoke(null, new object[] { (LanguageCode)(-1) }));
		Assert.Equal(Language.Get("DAYS_AGO_OTHER"), LanguagePluralizer.Pluralize(3, "DAYS_AGO"));
	}

	[Fact]
	public void RunsHistoryKeepsTheTenBestRunsAcrossReloads()
	{
		LocalRunsHistory history = new LocalRunsHistory();
		DateTime start = new DateTime(2026, 1, 13, 14, 0, 0);
		for (int i = 0; i < 12; i++)
		{
			// Scores repeat as i % 6, so runs i and i + 6 tie, the earlier one a minute older; P0
			// and P6 score 0.
			history.Add(new LocalRunsHistory.RunData("P" + i, 100 * (i % 6), i, start.AddMinutes(i)));
		}
		// Saved under one region's settings and read under another's.
		CultureInfo culture = CultureInfo.CurrentCulture;
		LocalRunsHistory reloaded = new LocalRunsHistory();
		try
		{
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			history.Save();
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			reloaded.Load();
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
		Assert.Equal(start.AddMinutes(5), reloaded.GetBestRuns().First().timestamp);
		string[] names = reloaded.GetBestRuns().Select(r => r.playerName).ToArray();
		// Ten of twelve are kept, both zero scores dropped, and each tie lists its earlier run
		// first.
		Assert.Equal(new[] { "P5", "P11", "P4", "P10", "P3", "P9", "P2", "P8", "P1", "P7" }, names);
		// A run repeating an existing run's score and time is refused.
		Assert.Throws<ArgumentException>(() => reloaded.Add(new LocalRunsHistory.RunData("X", 500, 0, start.AddMinutes(5))));

		reloaded.Reset();
		// A fresh instance loads nothing after Reset, so Reset also clears the saved history.
		LocalRunsHistory empty = new LocalRunsHistory();
		empty.Load();
		Assert.Empty(empty.GetBestRuns());
	}

	[Fact]
	public void StatisticsAreCommittedAndReadBack()
	{
		Statistic statistic = new GameObject("Statistic").AddComponent<Statistic>();
		statistic.totalGamesPlayed = 2;
		statistic.lastScore = 30;
		statistic.highScore = 30;
		statistic.lastDistance = 40;
		statistic.totalJumps = 9;
		statistic.lastGameJumps = 5;
		statistic.Commit();
		statistic.totalGamesPlayed = 3;
		statistic.lastScore = 60;
		statistic.lastDistance = 20;
		statistic.Commit();

		Engine.Reset();
		Statistic reloaded = new GameObject("Statistic").AddComponent<Statistic>();
		// Worked figures: scores 30 + 60 over 3 games give 30, distances 40 + 20 give 20, 9 total
		// jumps give 3, and the best single game had 5 jumps.
		Assert.Equal(3, reloaded.totalGamesPlayed);
		Assert.Equal(30, reloaded.averageScore);
		Assert.Equal(20, reloaded.averageDistance);
		Assert.Equal(5, reloaded.maxJumps);
		Assert.Equal(3, reloaded.averageJumps);

		reloaded.Reset();
		Engine.Reset();
		Assert.Equal(0, new GameObject("Statistic").AddComponent<Statistic>().totalGamesPlayed);
	}
}
