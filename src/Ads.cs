/// <summary>
/// Wraps AdMob calls: Init registers the publisher ID, Show creates a smart banner at the screen's
/// top or bottom, and Hide destroys that banner.
/// </summary>
public static class Ads
{
	private const string PUBLISHER_ID = "pub-0000000000000000";

	private const string APP_UNIT_ID_IOS = "ca-app-pub-0000000000000000/0000000000";

	private const string APP_UNIT_ID_ANDROID = "ca-app-pub-0000000000000000/0000000001";

	public static void Init()
	{
		AdMob.init(PUBLISHER_ID, PUBLISHER_ID);
	}

	public static void Show(bool top)
	{
		// Both unit IDs are passed together in one call, with the iOS ID first and the Android ID
		// second.
		AdMob.createBanner(APP_UNIT_ID_IOS, APP_UNIT_ID_ANDROID, AdMobBanner.SMART_BANNER, 
		                   top ? AdMobLocation.TOP : AdMobLocation.BOTTOM);
	}

	public static void Hide()
	{
		AdMob.destroyBanner();
	}

}
