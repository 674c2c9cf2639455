using UnityEngine;

public class FlurryAnalyticsListener : MonoBehaviour
{
	/// <summary>
	/// Shared between Flurry trackers to prevent duplication of game objects.
	/// </summary>
	private static bool _instanceFound = false;

	private void Awake()
	{
		// Passed by reference so this call can update the shared flag.
		FlurryAnalyticsAgent.RetainGameObject(ref _instanceFound, gameObject, null);
		FlurryAnalytics.Instance();
	}
}
