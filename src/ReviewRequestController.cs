using System;
using UnityEngine;
#if UNITY_IPHONE
using U3DXT.iOS.GUI;
#endif

public class ReviewRequestController : MonoSingleton<ReviewRequestController>
{
	private const int MIN_DAYS_BETWEEN_REQUESTS = 3;

	protected void Start ()
	{
		if (PlayerPrefs.HasKey (PlayerPrefKeys.REVIEW_NOT_ASK_ANYMORE)) {
			// This user does not want to see a rate request
			return;
		}
		
		if (!PlayerPrefs.HasKey (PlayerPrefKeys.REVIEW_REQUEST_LAST_TIMESTAMP) || MonoSingleton<GameVersion>.Instance.isVesionChangeInThisRun) {
			// Reset and wait for the next entry
			PlayerPrefKeys.SetTimestamp (PlayerPrefKeys.REVIEW_REQUEST_LAST_TIMESTAMP, DateTime.Now);
			return;
		}
		
		DateTime lastTimestamp = PlayerPrefKeys.GetTimestamp (PlayerPrefKeys.REVIEW_REQUEST_LAST_TIMESTAMP, DateTime.Now);
		if ((DateTime.Now - lastTimestamp).TotalDays < MIN_DAYS_BETWEEN_REQUESTS) {
			return;
		}
		
		PlayerPrefKeys.SetTimestamp (PlayerPrefKeys.REVIEW_REQUEST_LAST_TIMESTAMP, DateTime.Now);
		RequestReview ();
	}
	
	void RequestReview ()
	{
		Debug.Log ("Would request review");
	}
	
#if UNITY_IPHONE
	void AlertViewDismissed (object sender, AlertViewDismissedEventArgs args)
	{
		GUIXT.AlertDismissed -= AlertViewDismissed;
		switch (args.selectedButtonIndex) {
		case (0):
			// Not interested
			break;
		case (1):
			// Interested
			ProcessOpenReview ();
			break;
		case (2):
			// No more
			PlayerPrefs.SetString (PlayerPrefKeys.REVIEW_NOT_ASK_ANYMORE, "*");
			break;
		}
	}
#endif
	
	private void ProcessOpenReview ()
	{
	}
}
