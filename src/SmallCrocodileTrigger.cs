/*
 * Snaps a small crocodile when an object named Frog enters its trigger while not swimming. Update
 * then cross-fades bite, bite_to_open and the default clip in turn, each one after the previous
 * stops playing.
 */
using UnityEngine;

public class SmallCrocodileTrigger : MonoBehaviour
{
	public Animation smallCrocodileAnimation;
	private bool biteAnimationIsStarted;
	private bool biteToOpenAnimationStarted;
	private BackgroundPlayer backgroundPlayer;
		
	private void OnTriggerEnter(Collider other)
	{
		if (other.name != "Frog") {
			return;
		}
		
		if (MonoSingleton<Frog>.Instance.mode == Frog.Mode.Swimming) {
			return;
		}
		
		// The player is fetched on the first bite and reused on later ones.
		if (backgroundPlayer == null) {
			backgroundPlayer = MonoSingleton<GameMenu>.Instance.backgroundPlayer;
		}
		backgroundPlayer.PlaySound(BackgroundPlayer.EType.CrocodileSnapAttack);
		
		smallCrocodileAnimation.CrossFade("bite");
		biteAnimationIsStarted = true;
	}
	
	private void Update()
	{
		if (biteAnimationIsStarted && !smallCrocodileAnimation.isPlaying) {
			smallCrocodileAnimation.CrossFade("bite_to_open");
			biteToOpenAnimationStarted = true;
			biteAnimationIsStarted = false;
		} else if (biteToOpenAnimationStarted && !smallCrocodileAnimation.isPlaying) {
			smallCrocodileAnimation.CrossFade(smallCrocodileAnimation.clip.name);
			biteToOpenAnimationStarted = false;
		}
	}
}
