/*
 * Central list of PlayerPrefs key names, plus helpers that store DateTime values as tick-count
 * strings, since PlayerPrefs has no date type.
 */
using UnityEngine;
using System;

public static class PlayerPrefKeys
{
	public const string LAST_VERSION_ID 								= "LastVersion";

	public const string SOUND_VOLUME									= "SFXVolume";
	public const string SOUND_MUTED										= "SFXMuted";
	public const string MUSIC_VOLUME									= "MusicVolume";
	public const string MUSIC_MUTED										= "MusicMuted";

	public const string CONTROL_MODE									= "ControlMode";
	public const string CONTROL_COEF_VEL_X								= "ControlCoefVelX";

	public const string STORE_SECTION_MODE								= "SectionMode";
	public const string STORE_ACCESSORIES_SUBSECTION_MODE				= "AccessoriesSubsectionMode";

	public const string BONUS_SOMBRERO_LAST_TIMESTAMP					= "code1";
	public const string REVIEW_REQUEST_LAST_TIMESTAMP					= "code2";
	public const string REVIEW_NOT_ASK_ANYMORE							= "NoReviewQuestions";
	public const string CUSTOM_PLAYER_NAME								= "PlayerName";
	public const string FIRST_LAUNCH									= "code3";
	public const string COINS_FOR_SHARE_TIMESTAMP_PREFIX				= "code4_";

	public static void SetTimestamp(string key, DateTime timestamp)
	{
		// Ticks are 100-nanosecond units, stored as a decimal string because a long does not fit
		// PlayerPrefs' int storage. The DateTime Kind is not kept.
		long timestampValue = timestamp.Ticks;
		PlayerPrefs.SetString(key, timestampValue.ToString());
	}

	public static DateTime GetTimestamp(string key, DateTime defaultTimestamp)
	{
		string str = PlayerPrefs.GetString(key, string.Empty);
		long timestampValue;
		// A missing key, or any text that is not a valid long, falls back to the caller's default
		// instead of throwing.
		if (string.IsNullOrEmpty(str) || !long.TryParse(str, out timestampValue))
		{
			return defaultTimestamp;
		}
		return new DateTime(timestampValue);
	}
}
