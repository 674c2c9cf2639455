// Stands in for the Vungle video-ad plug-in: a video is available (unless a test says none) and plays to the end as watched.
using System;
using UnityEngine;

public class VungleAd
{
	/// <summary>
	/// Frames between OnAdStarted and the end of the video (OnAdViewed, then OnAdEnded).
	/// </summary>
	public const int VIDEO_FRAMES = 10;

	/// <summary>
	/// The length reported to OnAdViewed, watched in full.
	/// </summary>
	public const double VIDEO_SECONDS = 15.0;

	/// <summary>
	/// For tests only (off by default; no game code nor host sets it): while true, the service has no
	/// video to show.
	/// </summary>
	public static bool TestNoVideo;

	private static VungleAd s_instance;

	private VungleAd()
	{
	}

	public static VungleAd Instance()
	{
		if (s_instance == null)
		{
			s_instance = new VungleAd();
		}
		return s_instance;
	}

	public bool IsVideoAvailable()
	{
		return !TestNoVideo;
	}

	/// <summary>
	/// Raises VungleAdAgent.OnAdStarted at once; VIDEO_FRAMES frames later (counted by a hidden object,
	/// whatever the time scale) OnAdViewed(VIDEO_SECONDS, VIDEO_SECONDS) and OnAdEnded.
	/// </summary>
	public void PlayInterstitialAd()
	{
		Console.WriteLine("[vungle] video ad playing");
		VungleVideoPlayer.Play(VIDEO_FRAMES);
		if (VungleAdAgent.OnAdStarted != null)
		{
			VungleAdAgent.OnAdStarted();
		}
	}
}

public static class VungleAdAgent
{
	public static Action OnAdStarted;

	public static Action OnAdEnded;

	public static Action<double, double> OnAdViewed;
}

/// <summary>
/// Counts the frames of a playing video; made when a video starts, destroyed when it ends.
/// </summary>
internal class VungleVideoPlayer : MonoBehaviour
{
	private int m_framesLeft;

	public static void Play(int frames)
	{
		GameObject go = new GameObject("Vungle Video");
		UnityEngine.Object.DontDestroyOnLoad(go);
		go.AddComponent<VungleVideoPlayer>().m_framesLeft = frames;
	}

	private void Update()
	{
		m_framesLeft--;
		if (m_framesLeft > 0)
		{
			return;
		}
		Destroy(gameObject);
		Console.WriteLine("[vungle] video ad watched to the end");
		if (VungleAdAgent.OnAdViewed != null)
		{
			VungleAdAgent.OnAdViewed(VungleAd.VIDEO_SECONDS, VungleAd.VIDEO_SECONDS);
		}
		if (VungleAdAgent.OnAdEnded != null)
		{
			VungleAdAgent.OnAdEnded();
		}
	}
}
