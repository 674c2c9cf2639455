/*
 * Shows or hides this dialog together with the shared menu overlay: the overlay appears before
 * activation and is hidden after deactivation.
 */
using UnityEngine;

public class BonusSombreroDialog : MonoBehaviour
{
	public void Show()
	{
        MonoSingleton<GameMenu>.Instance.overlay.Show(transform, true);
		gameObject.SetActiveRecursively(true);
	}
	
	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
        MonoSingleton<GameMenu>.Instance.overlay.Hide();
	}
}
