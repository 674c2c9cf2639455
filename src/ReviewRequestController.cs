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
		if (PlayerPrefs.HasKey ("NoReviewQuestions")) {
			// This user does not want to see a rate request
			return;
		}
		
		if (!PlayerPrefs.HasKey ("code2") || MonoSingleton<GameVersion>.Instance.isVesionChangeInThisRun) {
			// Reset and wait for the next entry
			PlayerPrefKeys.SetTimestamp ("code2", DateTime.Now);
			return;
		}
		
		DateTime lastTimestamp = PlayerPrefKeys.GetTimestamp ("code2", DateTime.Now);
		if ((DateTime.Now - lastTimestamp).TotalDays < MIN_DAYS_BETWEEN_REQUESTS) {
			return;
		}
		
		PlayerPrefKeys.SetTimestamp ("code2", DateTime.Now);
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
			PlayerPrefs.SetString ("NoReviewQuestions", "*");
			break;
		}
	}
#endif
	
	private void ProcessOpenReview ()
	{
	}
}
