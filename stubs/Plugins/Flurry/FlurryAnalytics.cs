// Stands in for the Flurry analytics plug-in: each logged event prints one line.
using System;
using UnityEngine;

public class FlurryAnalytics
{
	private static FlurryAnalytics s_instance;

	private FlurryAnalytics()
	{
	}

	public static FlurryAnalytics Instance()
	{
		if (s_instance == null)
		{
			s_instance = new FlurryAnalytics();
			Console.WriteLine("[flurry] session started");
		}
		return s_instance;
	}

	public void LogEvent(string eventName)
	{
		Console.WriteLine("[flurry] event " + eventName);
	}

	public void LogEvent(string eventName, string[] parameters, bool timed)
	{
		Console.WriteLine("[flurry] event " + eventName + " {" + string.Join(", ", parameters ?? new string[0]) + "}" + (timed ? " (timed)" : string.Empty));
	}
}

/// <summary>
/// Keeps one tracker object across level loads: the first caller's object is kept (DontDestroyOnLoad)
/// and instanceFound set; a later caller's object is destroyed while the kept one still exists.
/// </summary>
public static class FlurryAnalyticsAgent
{
	private static GameObject s_retained;

	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, object owner)
	{
		if (instanceFound && s_retained != null && s_retained != gameObject)
		{
			UnityEngine.Object.Destroy(gameObject);
			Console.WriteLine("[flurry] duplicate tracker object destroyed");
			return;
		}
		instanceFound = true;
		s_retained = gameObject;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
		Console.WriteLine("[flurry] tracker object kept");
	}
}
