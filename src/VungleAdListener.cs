/*
 * Keeps one persistent listener for ad agent events. Later copies destroy their own game object,
 * and handlers stay attached only while the component is enabled.
 */
using UnityEngine;

public class VungleAdListener : MonoBehaviour {
	public bool debug = true;
	
	void Awake(){ 
		if (_instanceFound)
		{
			Destroy(gameObject);
			return;
		}
		_instanceFound = true;
		DontDestroyOnLoad(this);

		// Initiate VungleSDK early
		VungleAd.Instance();
	}
	
	void OnEnable() {
		VungleAdAgent.OnAdStarted 	+= OnAdStarted;
		VungleAdAgent.OnAdEnded 	+= OnAdEnded;
		VungleAdAgent.OnAdViewed	+= OnAdViewed;
	}
	
	void OnDisable() { 
		// Unsubscribing mirrors OnEnable, so a disabled or destroyed listener leaves no handlers
		// on the static events.
		VungleAdAgent.OnAdStarted 	-= OnAdStarted;
		VungleAdAgent.OnAdEnded 	-= OnAdEnded;
		VungleAdAgent.OnAdViewed	-= OnAdViewed;
	}
	
	
	void OnAdStarted() { 
		if (debug)
		{
			Debug.Log( this.GetType().ToString() + " - OnAdStarted() Fired." ); 
		}
	}
	
	void OnAdEnded(){ 

		if (debug)
		{
			Debug.Log( this.GetType().ToString() + " - OnAdEnded() Fired." ); 
		}

		// Ending an ad always hands control back to the game menu through ContinueAfterVideoAd,
		// whatever the debug setting.
		MonoSingleton<GameMenu>.Instance.ContinueAfterVideoAd();
	} 

	void OnAdViewed(double watchedSeconds, double totalAdSeconds)
	{
		if (debug)
		{
			Debug.Log( this.GetType().ToString() + " - OnAdViewed() Fired. " + "watchedSeconds: " + watchedSeconds + ", totalAdSeconds: " + totalAdSeconds); 
		}
	}

	/// <summary>
	/// To prevent the listener duplication;
	/// </summary>
	private static bool _instanceFound = false; 
}
