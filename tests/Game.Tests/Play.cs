using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with PlayerPrefs in a new temporary folder and a fixed seed.
/// </summary>
public abstract class Play : IDisposable
{
	protected readonly string prefsDir;

	protected Play()
	{
		prefsDir = Path.Combine(Path.GetTempPath(), "frog-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(prefsDir);
		Environment.SetEnvironmentVariable("FROG_PREFS_DIR", prefsDir);
		Engine.Reset();
		NewProcess();
		UnityEngine.Random.seed = 7;
	}

	/// <summary>
	/// The statics that live for a whole program run start over, as in a new process.
	/// </summary>
	private static void NewProcess()
	{
		const BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
		typeof(VungleAdListener).GetField("_instanceFound", flags).SetValue(null, false);
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", flags).SetValue(null, false);
		typeof(GameCenter).GetField("s_instance", flags).SetValue(null, null);
		// Sign-in, achievements and scores, the run's achievement tracker, the real-time clock and
		// the coin runs of the shared platform spawners.
		GPGSocial.Clear();
		Renew(IngameAchievementState.Instance);
		Renew(SystemTimeProvider.Instance);
		foreach (FieldInfo spawner in typeof(CommonPlatformSpawner).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			foreach (string run in new[] { "m_currentCoinSequenceLengthWanted", "m_currentCoinSequenceLengthGenerated" })
			{
				typeof(CommonPlatformSpawner).GetField(run, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(spawner.GetValue(null), 0);
			}
		}
	}

	// Gives an object that lives as long as the program the fields of a newly made one.
	private static void Renew(object kept)
	{
		object fresh = Activator.CreateInstance(kept.GetType(), true);
		foreach (FieldInfo field in kept.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
		{
			field.SetValue(kept, field.GetValue(fresh));
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(prefsDir, true);
	}
}
