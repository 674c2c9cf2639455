// Stands in for the AdMob banner plug-in: each call prints one line saying what it did.
using System;

public enum AdMobBanner
{
	SMART_BANNER
}

public enum AdMobLocation
{
	TOP,
	BOTTOM
}

public static class AdMob
{
	public static void init(string iosPublisherId, string androidPublisherId)
	{
		Console.WriteLine("[admob] initialized");
	}

	public static void createBanner(string iosUnitId, string androidUnitId, AdMobBanner type, AdMobLocation location)
	{
		Console.WriteLine("[admob] banner shown at " + location);
	}

	public static void destroyBanner()
	{
		Console.WriteLine("[admob] banner hidden");
	}
}
