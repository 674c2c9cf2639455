using System;
using System.IO;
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
		UnityEngine.Random.seed = 7;
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(prefsDir, true);
	}
}
