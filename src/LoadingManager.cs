using UnityEngine;

/// <summary>
///  Manages the game reload process
/// </summary>
public class LoadingManager : MonoBehaviour {

	private const string GAME_SCENE = "GameScene";

	void Start()
	{
		Application.LoadLevel(GAME_SCENE);
	}

	/// <summary>
	/// Processes resetting
	/// </summary>
	public static void ReloadGame()
	{	
		// Resets through the resettable list instead of loading the scene again.
		MonoSingleton<ResettableObjectList>.Instance.ProcessReset();
	}
}
