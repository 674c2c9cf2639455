/*
 * Runs a three-part first-run tutorial keyed to distance along the track. CreateBeginSection and
 * CreateEndSection hand out each section's start and end Marker. Once those markers are armed with
 * SetMark, CheckMarkers tests them against the current z. Passing a start mark launches a
 * coroutine that fades hint widgets in, waits for the player's action or game over, then fades
 * them out; passing an end mark completes the section. When every section is complete,
 * TutorialState persists the seen flag in PlayerPrefs, and OnGameplayPaused and OnGameplayResumed
 * hide and restore hint widgets only while that flag is unset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Persists whether the tutorial has been completed, as an int in PlayerPrefs under
/// TUTORIAL_SEEN_KEY.
/// </summary>
public static class TutorialState {
	
	private const string TUTORIAL_SEEN_KEY = "TutorialSeen";
	
	public static bool TutorialSeen {
		get {
			// A missing key defaults to 0, so a fresh install reads as not seen.
			return PlayerPrefs.GetInt(TUTORIAL_SEEN_KEY, 0) == 1;
		}
		set {
			PlayerPrefs.SetInt(TUTORIAL_SEEN_KEY, value ? 1 : 0);
			// Writes to disk at once rather than waiting for the application to quit.
			PlayerPrefs.Save();
			// Clearing the flag also marks every section of the controller singleton incomplete,
			// so CheckMarkers will show them again.
			if (!value) {
				MonoSingleton<TutorialController>.Instance.SetAllSectionsCompleted(false);
			}
		}
	}
}

public class TutorialController : MonoSingleton<TutorialController> {

	public enum Section
	{
		Movement,
		Powerup,
		Boost
	}

	/// <summary>
	/// A one-shot distance trigger: inactive until SetMark, then MarkPassed reports true exactly
	/// once, on the first call whose z is beyond the mark.
	/// </summary>
	class Marker : ITrackMarker
	{
		private bool isActive {get; set;}
		private float m_markDistance;

		public void SetMark(float lastZOffs)
		{
			m_markDistance = lastZOffs;
			isActive = true;
		}

		public bool MarkPassed(float curZ)
		{
			if (!isActive) 
			{
				return false;
			}

			// Strictly greater: with a mark at 100, curZ 100 does not trigger but 100.1 does, and
			// it disarms the marker so later calls return false until SetMark rearms it.
			if (curZ > m_markDistance) 
			{
				isActive = false;
				return true;
			}
			return false;
		}
	}

	private const float FADING_TIME = 0.5f;
	private const float FADING_TIME_BOOST_HAND = 0.25f;
	public Transform tutorialsLabelsRootTransform;
	
	[SerializeField] GameObject tutorialsSpritesRoot;
	
	[SerializeField] UILabel accelerometerLabel;
	[SerializeField] UILabel handLabel;
	[SerializeField] UILabel boostLabel;
	
	[SerializeField] UISprite acceleratorModeBackground;
	[SerializeField] UISprite acceleratorModeArrow1;
	[SerializeField] UISprite acceleratorModeArrow2;
	
	[SerializeField] UISprite fingerModeBackground;
	[SerializeField] UISprite fingerModeHand;
	
	[SerializeField] UISprite boostModeBackground;
	[SerializeField] UISprite boostModeHand;
	
	[SerializeField] float tutorialDelaySeconds = 3;
	[SerializeField] float boostTutorialDelaySeconds = 0.5f;
	[SerializeField] float boostTutorialIterationsDelay = 1.0f;
	[SerializeField] float coordMoveFinishTutorial = 0.7f;
	
	bool m_boostUsed = false;
	
	readonly Dictionary<Section, Marker> m_startMarkers = new Dictionary<Section, Marker>();
	readonly Dictionary<Section, Marker> m_endMarkers = new Dictionary<Section, Marker>();
	readonly Dictionary<Section, bool> m_sectionsCompleted = new Dictionary<Section, bool>();
	
	/// <summary>
	/// Returns the single Marker built in Init for this section rather than a new one; before Init
	/// the dictionary is empty and any section throws.
	/// </summary>
	public ITrackMarker CreateBeginSection(Section section)
	{
		Marker result;
		if (!m_startMarkers.TryGetValue(section,out result)) {
			throw new System.ApplicationException("Bad section type "+section);
		}
		return result;
	}
	
	/// <summary>
	/// Same lookup as CreateBeginSection, for the end marker.
	/// </summary>
	public ITrackMarker CreateEndSection(Section section)
	{
		Marker result;
		if (!m_endMarkers.TryGetValue(section,out result)) {
			throw new System.ApplicationException("Bad section type "+section);
		}
		return result;
	}
	
	public void SetAllSectionsCompleted(bool completed)
	{
		foreach (Section val in System.Enum.GetValues(typeof(Section)))
		{
			SetSectionCompleted(val, completed);
		}
	}

	void SetSectionCompleted(Section section, bool completed)
	{
		m_sectionsCompleted[section] = completed;
	}

	public bool IsSectionCompleted(Section section)
	{
		bool completed;
		// Sections with no entry count as incomplete.
		if (!m_sectionsCompleted.TryGetValue(section,out completed))
		{
			return false;
		}
		return completed;
	}

	public bool AllSectionsCompleted()
	{
		foreach (Section val in System.Enum.GetValues(typeof(Section)))
		{
			if (!IsSectionCompleted(val)) return false;
		}
		return true;
	}

	/// <summary>
	/// Called with the player's current z; each call can fire at most one show and one completion
	/// per section, since each marker disarms itself after passing.
	/// </summary>
	public void CheckMarkers(float curZ)
	{
		foreach (Section val in System.Enum.GetValues(typeof(Section))) 
		{
			// Completed sections are skipped, so their markers are not tested again even if
			// rearmed.
			if (!IsSectionCompleted(val))
			{
				if (m_startMarkers[val].MarkPassed(curZ))
				{
					ShowTutorial(val);
				}
				// Checked in the same pass as the start marker, so one step past both marks starts
				// the hint and completes the section together; HideTutorial does nothing, so the
				// hint coroutine still runs to its own end.
				if (m_endMarkers[val].MarkPassed(curZ))
				{
					HideTutorial(val);
					SetSectionCompleted(val, true);
				}
			}
		}

		// Runs on every call once all sections are done, rewriting and saving the PlayerPrefs flag
		// each time.
		if (AllSectionsCompleted()) 
		{
			TutorialState.TutorialSeen = true;
		}
	}

	private void ShowTutorial(Section section)
	{
		switch(section)
		{
		case Section.Movement:
			// The movement hint follows the frog's control mode as read at the moment the start
			// mark is passed.
			if (MonoSingleton<Frog>.Instance.controlsModeAccelerometer)
			{
				StartCoroutine(RunTutorialAccelerometer());
			}
			else
			{
				StartCoroutine(RunTutorialFinger());
			}
			break;
		case Section.Powerup:
			// Powerup has markers and completion tracking but no hint.
			break;
		case Section.Boost:
			StartCoroutine(RunTutorialBoost());
			break;
		}
	}
	
	private void HideTutorial(Section section)
	{
		switch(section)
		{
		case Section.Movement:
			break;
		case Section.Powerup:
			break;
		case Section.Boost:
			break;
		}
	}

	/// <summary>
	/// Stops every running hint coroutine, even mid-fade, and deactivates all hint widgets, so none
	/// is left half-visible.
	/// </summary>
	void OnReset()
	{
		StopAllCoroutines();
		
		accelerometerLabel.gameObject.SetActiveRecursively(false);
		handLabel.gameObject.SetActiveRecursively(false);
		boostLabel.gameObject.SetActiveRecursively(false);
		
		acceleratorModeBackground.gameObject.SetActiveRecursively(false);
		acceleratorModeArrow1.gameObject.SetActiveRecursively(false);
		acceleratorModeArrow2.gameObject.SetActiveRecursively(false);
		
		fingerModeBackground.gameObject.SetActiveRecursively(false);
		fingerModeHand.gameObject.SetActiveRecursively(false);
		
		boostModeBackground.gameObject.SetActiveRecursively(false);
		boostModeHand.gameObject.SetActiveRecursively(false);
	}
	
	public override void Init()
	{
		base.Init();
		// Fails at once when any serialized widget reference is unassigned.
		if (accelerometerLabel == null || handLabel == null || boostLabel == null 
			|| acceleratorModeBackground == null || acceleratorModeArrow1 == null || acceleratorModeArrow2 == null
			|| fingerModeBackground == null || fingerModeHand == null
			|| boostModeBackground == null || boostModeHand == null)
		{
			throw new System.ApplicationException("Some argument is null in TutorialManager");
		}
	
		// Each Section value needs an entry in both dictionaries, because CheckMarkers indexes
		// them directly; Dictionary.Add also means Init must run only once per instance.
		m_startMarkers.Add(Section.Movement,new Marker());
		m_startMarkers.Add(Section.Powerup,new Marker());
		m_startMarkers.Add(Section.Boost,new Marker());
		
		m_endMarkers.Add(Section.Movement,new Marker());
		m_endMarkers.Add(Section.Powerup,new Marker());
		m_endMarkers.Add(Section.Boost,new Marker());
		
		// Starts with every section incomplete, regardless of TutorialState.
		SetAllSectionsCompleted(false);
	}
	
	/// <summary>
	/// Lets the boost hint's wait loops end; RunTutorialBoost clears the flag first, so only a
	/// boost used after that hint starts counts.
	/// </summary>
	public void SetBoostUsed()
	{
		m_boostUsed = true;
	}
	
	/// <summary>
	/// Waits tutorialDelaySeconds, then shows and fades in the tilt hint. It holds the hint until
	/// the frog strays far enough sideways or the game-over effect starts, then fades it out and
	/// hides it.
	/// </summary>
	IEnumerator RunTutorialAccelerometer()
	{
		yield return new WaitForSeconds(tutorialDelaySeconds);
		
		accelerometerLabel.gameObject.SetActiveRecursively(true);
		
		acceleratorModeBackground.gameObject.SetActiveRecursively(true);
		acceleratorModeArrow1.gameObject.SetActiveRecursively(true);
		acceleratorModeArrow2.gameObject.SetActiveRecursively(true);
		
		yield return StartCoroutine(FadeInOut(0, 1, accelerometerLabel,acceleratorModeBackground, acceleratorModeArrow1,  acceleratorModeArrow2, FADING_TIME));
		
		//Wait for frog finish..
		while (true)
		{
			// With coordMoveFinishTutorial at 0.7, a frog at x = -0.75 gives 0.75 and ends the
			// hint; either side counts.
			if ((Mathf.Abs(MonoSingleton<Frog>.Instance.m_transform.position.x) >= coordMoveFinishTutorial) ||
				(MonoSingleton<Frog>.Instance.gameOverEffectMode))
			{
				break;
			}
			
			yield return null;
		}
		
		yield return StartCoroutine(FadeInOut(1, 0,accelerometerLabel, acceleratorModeBackground, acceleratorModeArrow1, acceleratorModeArrow2,  FADING_TIME));
		
		accelerometerLabel.gameObject.SetActiveRecursively(false);
		
		acceleratorModeBackground.gameObject.SetActiveRecursively(false);
		acceleratorModeArrow1.gameObject.SetActiveRecursively(false);
		acceleratorModeArrow2.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Same flow as RunTutorialAccelerometer, using the hand widgets; null fills the unused fourth
	/// slot of FadeInOut.
	/// </summary>
	IEnumerator RunTutorialFinger()
	{
		yield return new WaitForSeconds(tutorialDelaySeconds);
		
		handLabel.gameObject.SetActiveRecursively(true);
		
		fingerModeBackground.gameObject.SetActiveRecursively(true);
		fingerModeHand.gameObject.SetActiveRecursively(true);
		
		yield return StartCoroutine(FadeInOut(0, 1, handLabel, fingerModeBackground, fingerModeHand, null, FADING_TIME));
		
		while (true)
		{
			//Wait for frog finish..
			if ((Mathf.Abs(MonoSingleton<Frog>.Instance.m_transform.position.x) >= coordMoveFinishTutorial) ||
				(MonoSingleton<Frog>.Instance.gameOverEffectMode))
			{
				break;
			}
			
			yield return null;
		}
		
		yield return StartCoroutine(FadeInOut(1, 0, handLabel, fingerModeBackground, fingerModeHand, null, FADING_TIME));
		
		handLabel.gameObject.SetActiveRecursively(false);
		
		fingerModeBackground.gameObject.SetActiveRecursively(false);
		fingerModeHand.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Fills the boost charge through GameMenu's boostEffect, shows the label and background, then
	/// repeats a hand animation until boost is used or the game-over effect starts.
	/// </summary>
	IEnumerator RunTutorialBoost()
	{
		// Cleared first so a boost used before this hint does not end it at once.
		m_boostUsed = false;
		MonoSingleton<GameMenu>.Instance.boostEffect.ForceChargeFull();
		yield return new WaitForSeconds(boostTutorialDelaySeconds);
		
		boostLabel.gameObject.SetActiveRecursively(true);
		
		boostModeBackground.gameObject.SetActiveRecursively(true);
		boostModeHand.gameObject.SetActiveRecursively(true);
		
		// The hand starts transparent and is left out of the first fade, because it fades in and
		// out on its own each round of the loop.
		boostModeHand.alpha = 0;
		
		TweenPosition tween = boostModeHand.GetComponent<TweenPosition>();
		tween.Reset();
		// Disabled so the hand stays still until BoostHandMove plays the tween.
		tween.enabled = false;
		yield return StartCoroutine(FadeInOut(0, 1, boostLabel, boostModeBackground, null, null, FADING_TIME));
		// Each round fades the hand in, plays its move, fades it out and pauses for
		// boostTutorialIterationsDelay. The move and the pause return early on boost or game over,
		// but the fades always run to completion.
		while (true)
		{
			if ((m_boostUsed) ||
				(MonoSingleton<Frog>.Instance.gameOverEffectMode))
			{
				break;
			}
			
			tween.Reset();
			
			yield return StartCoroutine(FadeInOut(0, 1, null, boostModeHand, null, null, FADING_TIME_BOOST_HAND));
			
			yield return StartCoroutine(BoostHandMove(tween));
			
			yield return StartCoroutine(FadeInOut(1, 0, null, boostModeHand, null, null, FADING_TIME_BOOST_HAND));
			
			yield return StartCoroutine(BoostWaitForSeconds(boostTutorialIterationsDelay));
		}
		
		yield return StartCoroutine(FadeInOut(1, 0, boostLabel, boostModeBackground, null, null, FADING_TIME));
		
		boostLabel.gameObject.SetActiveRecursively(false);
		
		boostModeBackground.gameObject.SetActiveRecursively(false);
		boostModeHand.gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Like WaitForSeconds, but checked each frame so it can end early when boost is used or the
	/// game-over effect starts.
	/// </summary>
	IEnumerator BoostWaitForSeconds(float timeToWait)
	{
		var targetTime = Time.time + timeToWait;
		while (Time.time < targetTime)
		{
			if ((m_boostUsed) ||
				(MonoSingleton<Frog>.Instance.gameOverEffectMode))
			{
				yield break;
			}
			
			yield return null;
		}
	}
	
	IEnumerator BoostHandMove(TweenPosition tween)
	{
		if ((m_boostUsed) ||
			(MonoSingleton<Frog>.Instance.gameOverEffectMode))
		{
			yield break;
		}
			
		tween.Reset();
		tween.Play(true);
			
		// Ends when the tween component turns itself off after playing, or earlier on boost or
		// game over.
		while (tween.enabled)
		{
			if ((m_boostUsed) ||
				(MonoSingleton<Frog>.Instance.gameOverEffectMode))
			{
				yield break;
			}
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Moves alpha linearly from fadeFrom to fadeTo over fadeTime seconds on every non-null widget,
	/// one step per frame.
	/// </summary>
	IEnumerator FadeInOut(float fadeFrom, float fadeTo, UILabel label, UISprite sprite1, UISprite sprite2, UISprite sprite3, float fadeTime)
	{
		bool sign = (fadeTo > fadeFrom);
		// Example: fadeTime 0.5 gives 2 alpha per second, about 0.033 per frame at 60 frames per
		// second, so 0 to 1 takes about 30 frames.
		var deltaPerSecond = (sign ? 1 : -1) / fadeTime;
		var val = fadeFrom;
	
		// If fadeFrom equals fadeTo, no frame is spent and only the final assignments run.
		while ((sign && (val < fadeTo)) ||
				(!sign && (val > fadeTo)))
		{
			if (label != null)
			{
				label.alpha = val;
			}
			
			if (sprite1 != null)
			{
				sprite1.alpha = val;
			}
			
			if (sprite2 != null)
			{
				sprite2.alpha = val;
			}
			
			if (sprite3 != null)
			{
				sprite3.alpha = val;
			}
			
			val += deltaPerSecond * Time.deltaTime;
		
			yield return null;
		}
		
		// The last alpha written inside the loop is still short of fadeTo, so the exact target is
		// set here.
		if (label != null)
		{
			label.alpha = fadeTo;
		}
		
		if (sprite1 != null)
		{
			sprite1.alpha = fadeTo;
		}
		
		if (sprite2 != null)
		{
			sprite2.alpha = fadeTo;
		}
		
		if (sprite3 != null)
		{
			sprite3.alpha = fadeTo;
		}
	}

	/// <summary>
	/// Collects only active widgets and disables their components, which hides them while their
	/// GameObjects stay active.
	/// </summary>
	public void OnGameplayPaused()
	{
		if (TutorialState.TutorialSeen) return;
		var sprites = tutorialsSpritesRoot.GetComponentsInChildren<UISprite>(false);
		if (sprites != null)
		{
			foreach (var spr in sprites)
			{
				if (spr.enabled)
				{
					spr.enabled = false;
				}
			}
		}
		var labels = tutorialsLabelsRootTransform.GetComponentsInChildren<UILabel>(false);
		if (labels != null)
		{
			foreach (var label in labels)
			{
				if (label.enabled)
				{
					label.enabled = false;
				}
			}
		}
	}

	public void OnGameplayResumed()
	{
		if (TutorialState.TutorialSeen) return;
		// Includes inactive children, so components on deactivated widgets are re-enabled too and
		// show when their object is next activated.
		var sprites = tutorialsSpritesRoot.GetComponentsInChildren<UISprite>(true);
		if (sprites != null)
		{
			foreach (var spr in sprites)
			{
				if (!spr.enabled)
				{
					spr.enabled = true;
				}
			}
		}
		var labels = tutorialsLabelsRootTransform.GetComponentsInChildren<UILabel>(true);
		if (labels != null)
		{
			foreach (var label in labels)
			{
				if (!label.enabled)
				{
					label.enabled = true;
				}
			}
		}
	}
}
