/*
 * Drives the boost meter. AddCharge fills the slider toward REQUIRED_CHARGES_COUNT, and once it is
 * full it marks the boost charged with a pulsing slider, the enabled frog icon, a rotating shine,
 * a shake and a sound. Discharge clears the charge and starts discharging mode, in which Update
 * drains the slider and AddCharge ignores coins until it is empty. Update also shows the glow
 * exactly while the speed controller reports a speedup.
 */
using System;

using UnityEngine;

public class BoostEffect : SDAnimatedMenu
{
	private const string FROG_ICON_NAME_ENABLED = "boost_frog_icon_on";
	private const string FROG_ICON_NAME_DISABLED = "boost_frog_icon_off";
	public const int REQUIRED_CHARGES_COUNT = 10;
	private const float SHINE_ROTATION_SPEED = 0.85f;
	
	// properties
	[SerializeField] private Transform shineTransform;
	[SerializeField] private UISprite sliderForeground;
	[SerializeField] private TweenAlpha sliderForegroundTweenAlpha;
	[SerializeField] private UISprite frogIcon;
	[SerializeField] private UISprite glow;

	[SerializeField] public Transform cachedTransform;
	
	[SerializeField] private UIShake    shakeScript; 
	
	// variables
	[HideInInspector] public bool isCharged = false;
	
	private bool dischargingMode = false;
	private int currentChargesCount = 0;
	
	
	public override void OnReset()
	{
		base.OnReset();
				
		// Discharge sets dischargingMode, so it is cleared below to leave the slider empty and
		// charging available at once.
		Discharge();
		sliderForeground.fillAmount = 0;
        dischargingMode = false;
	}
	
	public void SetEnabled(bool state, bool withAnimation)
	{
		// Activation is applied only when the open or close animation finishes, and the shine is
		// restored from isCharged only when enabling.
		Action OnOpenOrCloseFinished = () =>
		{
			gameObject.SetActiveRecursively(state);
			
			if(state)
				shineTransform.gameObject.SetActiveRecursively(isCharged);
			
			glow.gameObject.SetActiveRecursively(isCharged);
		};

		if(state)
			Open(OnOpenOrCloseFinished, withAnimation);
		else
			Close(OnOpenOrCloseFinished, withAnimation);
	}
	
	private void Update()
	{
		if(shineTransform.gameObject.active)
			shineTransform.RotateAroundLocal(Vector3.forward, -Time.deltaTime * SHINE_ROTATION_SPEED); 		
		
		if(dischargingMode)
		{
			// Drains one full slider per second, so a full meter empties in about one second.
			sliderForeground.fillAmount -= 1f * Time.deltaTime;
			
			if(sliderForeground.fillAmount <= 0)
			{
				sliderForeground.fillAmount = 0;
				dischargingMode = false;
			}
		}
		
		bool isAcceleration = MonoSingleton<GameSpeedController>.Instance.IsSpeedup();
		
		// The XOR is true only when glow visibility differs from the speedup state, so activation
		// changes only on a mismatch.
		if(glow.gameObject.active ^ isAcceleration)
			glow.gameObject.SetActiveRecursively(isAcceleration);
	}
	
	public void AddCharge(int coinsCount)
	{
		if(isCharged || dischargingMode)
			return;
		
		currentChargesCount += coinsCount;
		
		// Example: 3 coins then 4 coins give 7 / 10 = 0.7 fill; a further 5 give 12, which is
		// clamped to 10 below.
		sliderForeground.fillAmount = currentChargesCount / (float)REQUIRED_CHARGES_COUNT;
		
		if(currentChargesCount >= REQUIRED_CHARGES_COUNT)
		{
			shineTransform.gameObject.SetActiveRecursively(true);
			
			currentChargesCount = REQUIRED_CHARGES_COUNT;
			
			sliderForeground.fillAmount = 1f;
			sliderForegroundTweenAlpha.Reset();
			sliderForegroundTweenAlpha.Play(true);
			
			frogIcon.spriteName = FROG_ICON_NAME_ENABLED;
			frogIcon.MakePixelPerfect();
			
			isCharged = true;
			
            shakeScript.StartShake();
            
            MonoSingleton<GameMenu>.Instance.backgroundPlayer.PlaySound(BackgroundPlayer.EType.BoostCharged);
		}
	}
	
	public void ForceChargeFull()
	{
		// During discharge the count is left alone and AddCharge(0) returns early, so forcing has
		// no effect until draining ends.
		if(!dischargingMode)
			currentChargesCount = REQUIRED_CHARGES_COUNT;

		AddCharge(0);
	}
	
	public void Discharge()
	{
		shineTransform.gameObject.SetActiveRecursively(false);
		
		sliderForegroundTweenAlpha.enabled = false;
		sliderForegroundTweenAlpha.alpha = 1f;
		
		frogIcon.spriteName = FROG_ICON_NAME_DISABLED;
		frogIcon.MakePixelPerfect();
		
		isCharged = false;
		dischargingMode = true;
		
		currentChargesCount = 0;
		
		MonoSingleton<TutorialController>.Instance.SetBoostUsed();
        
        shakeScript.StopShake();
	}
}
