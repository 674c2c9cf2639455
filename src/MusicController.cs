/*
 * Mutes music while the application is paused and fades it back in after resuming, through the
 * shared menu's BackgroundPlayer.
 */
using UnityEngine;
using System.Collections;

public class MusicController : MonoBehaviour {

    const float RESTORE_AFTER = 1.5f;
    const float RESTORE_DURING = 1f;
    private float volume;
    private bool startedFadeIn = false;
    bool wasPauseIn = false;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            wasPauseIn = true;

            // Skipped during a fade, so the saved target volume is kept rather than overwritten by
            // the partly faded level.
            if (startedFadeIn == false)
            {
                volume = MonoSingleton<GameMenu>.Instance.backgroundPlayer.GetMusicVolume();
                MonoSingleton<GameMenu>.Instance.backgroundPlayer.SetMusicVolume(0f);
            }
        }
        else
        {
            if (wasPauseIn == true && !Mathf.Approximately(volume, 0f) && startedFadeIn == false)
            {
                StartCoroutine(FadeInSound());
            }
        }
    }

	IEnumerator FadeInSound()
    {
		startedFadeIn = true;
		
        yield return new WaitForSeconds(RESTORE_AFTER);

        float tempVolume = 0f;

		// Fade in
		while (tempVolume <= volume)
		{
			// Rises by volume per RESTORE_DURING seconds: with volume 0.8 it goes up 0.8 per
			// second and reaches the target after about one second.
			tempVolume += Time.deltaTime * (volume / RESTORE_DURING);
			MonoSingleton<GameMenu>.Instance.backgroundPlayer.SetMusicVolume(tempVolume);
			yield return null;
		}
		
		startedFadeIn = false;
	}
}
