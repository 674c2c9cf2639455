using UnityEngine;
using System;

/// <summary>
/// Represents Current Game Version. Can be used safely before MonoSingleton initialization.
/// </summary>
public class GameVersion : MonoSingleton<GameVersion>
{
	/// <summary>
	/// Current String Version Identifier
	/// </summary>
	/// <value>The version identifier.</value>
	public string versionId
	{
		get;
		private set;
	}

	/// <summary>
	/// Is this the first start of the game or no?
	/// </summary>
	/// <value><c>true</c> if this instance is first run; otherwise, <c>false</c>.</value>
	public bool isFirstRun
	{
		get;
		private set;
	}

	/// <summary>
	/// Is this the first start of this game version or no?
	/// </summary>
	/// <value><c>true</c> if this instance is first vesion run; otherwise, <c>false</c>.</value>
	public bool isVesionChangeInThisRun
	{
		get;
		private set;
	}

	public override void Init()
	{
		base.Init();
		versionId = GetCurrentVersionInternal();
		
		isVesionChangeInThisRun = false;
		isFirstRun = false;
		// An empty stored id means no version was ever saved, so a mismatch against it also marks
		// the first run.
		string lastVersionId = PlayerPrefs.GetString(PlayerPrefKeys.LAST_VERSION_ID, string.Empty);
		if (!versionId.Equals(lastVersionId))
		{
			isVesionChangeInThisRun = true;
			isFirstRun = string.IsNullOrEmpty(lastVersionId);
			// The id is saved only on a change, so both flags can be true for just one run per
			// version.
			PlayerPrefs.SetString(PlayerPrefKeys.LAST_VERSION_ID, versionId);
		}
	}

	private string GetCurrentVersionInternal()
	{
		return "0.0";
	}
}
