/*
 * Plays the chosen menu sound through the shared BackgroundPlayer when OnClick runs.
 */
using UnityEngine;

public class SDButtonSound : MonoBehaviour
{
    [SerializeField]
    private BackgroundPlayer.EType soundType = BackgroundPlayer.EType.MenuNavigate;

    private void OnClick()
    {
        MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(soundType);
    }
}
