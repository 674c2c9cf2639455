/*
 * Drives the frog shown in the menu: it sits on the starting lilypad, plays random idle
 * animations, jumps off under rigidbody physics and rebinds worn clothing meshes to its own
 * skeleton. JumpOrPlaceOnStartingLilypadAtStartup either launches the frog through JumpForward or
 * snaps it to finishPos and disables the component. A trigger hit from the collider named
 * "Starting Lilypad" pins the frog in place and parents it to the pad. Each frame, Update holds
 * the pinned pose, moves the shadow and schedules one delayed idle animation once the current one
 * stops. OnReset restores the flags and rigidbody settings.
 */
using UnityEngine;
using System.Collections.Generic;

public class FrogInMenu : MonoBehaviour
{
	private const float			MIN_ANIM_RANGE 			= 0.7f;
	private const float			MAX_ANIM_RANGE 			= 1.8f;
	
	private const int			LOOK_AROUND_PERCENT		= 7;
	private const int			PAW_FORWARD_PERCENT		= 7;
	private const int			SLOWLY_IDLE_PERCENT		= 7;
	
	private bool				automaticStartupMode;
	public Vector3				finishPos;
	
	private bool				inPlace;
	
	[SerializeField]	private GameObject	initialShadow;
	[SerializeField]	private Transform	shadowTransform;
	
	public ClothingStore clothingStore;
	
	public FrogSelector			frogSelector;
	
	[SerializeField]			private StartingLilypad		startingLilypad;
	
	private bool				idleAnimationIsInvoked;
	
	[SerializeField]
	private Transform	m_transform;
	[SerializeField]
	private Rigidbody	m_rigidbody;
	[SerializeField]
	private Animation	frogAnimation;
	
	public SkinnedMeshRenderer	mainRenderer;
	
	/// <summary>
	/// Maps the frog's bone names to its bone transforms. InitBoneMap builds it lazily on first
	/// use; Dictionary.Add throws if two bones share a name.
	/// </summary>
	private Dictionary<string, Transform>	m_boneMap;
		
	private void InitBoneMap()
	{
		if (m_boneMap != null)
		{
			return;
		}
		
		m_boneMap = new Dictionary<string, Transform>();
		foreach (Transform bone in mainRenderer.bones)
		{
			m_boneMap.Add(bone.name, bone);
		}
	}
	
	private void OnReset()
	{
		automaticStartupMode = false;
		inPlace = false;
		idleAnimationIsInvoked = false;
		
		m_rigidbody.isKinematic = true;
		m_rigidbody.useGravity = true;
		
		enabled = true;
	}
	
	private void Update()
	{
		if (inPlace)
		{
			// While pinned, position and rotation are overwritten every frame, so neither physics
			// nor the pad's motion can move the frog until JumpForward clears inPlace.
			m_transform.position = finishPos;
			m_transform.localEulerAngles = Vector3.zero;
		}
		
		Frog frog = MonoSingleton<Frog>.Instance;
		// The shadow is only moved here when this object is not the Frog singleton's own object.
		if (gameObject != frog.gameObject)
		{
			frog.UpdateFrogShadowPosition(m_transform, shadowTransform);
		}
		
		// The flag stops a new Invoke being queued on every frame while waiting. PlayIdleAnimation
		// clears it, and the delay falls between 0.7 and 1.8 seconds.
		if (!idleAnimationIsInvoked && !frogAnimation.isPlaying)
		{
			idleAnimationIsInvoked = true;
			Invoke("PlayIdleAnimation", Random.Range(MIN_ANIM_RANGE, MAX_ANIM_RANGE));
		}
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if (automaticStartupMode)
		{
			return;
		}
		
		// Ignored during the automatic startup, after landing once, or for any collider whose name
		// is not exactly "Starting Lilypad".
		if (inPlace || other.name != "Starting Lilypad")
		{
			return;
		}
			
		m_rigidbody.velocity = Vector3.zero;
		if (m_rigidbody.useGravity)
		{
			m_rigidbody.useGravity = false;
		}
		if (m_rigidbody.isKinematic)
		{
			m_rigidbody.isKinematic = false;
		}
		
		inPlace = true;
		
		// Parenting to the pad lets the frog follow the pad's swing.
		m_transform.parent = startingLilypad.m_transform;
		
		startingLilypad.Swing();
		MonoSingleton<Water>.Instance.BigSplash(startingLilypad.m_transform.position);
		
		PlayQuakSound();
		
		frogAnimation.CrossFade("idle_1");
	}
	
	/// <summary>
	/// Only the first SkinnedMeshRenderer in the cloth, inactive children included, is rebound.
	/// Each of its bones is swapped for the frog bone with the same name, so a cloth bone named
	/// "head" drives the frog's "head". Unmatched bones keep their own transform and log a warning.
	/// </summary>
	public void OnClothItemWear(GameObject cloth)
	{
		InitBoneMap();
		
		SkinnedMeshRenderer[] skinnedMeshRenderers = cloth.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		if (skinnedMeshRenderers.Length < 1)
		{
			return;
		}
		
		SkinnedMeshRenderer skinnedMeshRenderer = skinnedMeshRenderers[0];
		
		Transform[] bones = new Transform[skinnedMeshRenderer.bones.Length];
		for (int i = 0; i < skinnedMeshRenderer.bones.Length; i++)
		{
			Transform bone = skinnedMeshRenderer.bones[i];
			if (!m_boneMap.TryGetValue(bone.name, out bones[i]))
			{
				Debug.LogWarning(string.Format("Failed to map bone '{0}' in cloth item '{1}'", bone.name, cloth.name));
				bones[i] = bone;
			}
		}
		
		skinnedMeshRenderer.bones = bones; 
	}
	
	public void PrepareBeforeStartup()
	{
		clothingStore.bodySubsectionSwitch.PrepareBeforeStartup();
		clothingStore.accessoriesSubsectionSwitch.PrepareBeforeStartup();
		
		ChangeSkin((byte)StoreInterface.instance.GetCurrentSkin());
	}
	
	/// <summary>
	/// Sitting and Shopping launch the frog and fade the initial shadow to alpha 0.592 over 0.9 s.
	/// Jumping places it at finishPos, sets the shadow to white and disables the component, so
	/// Update stops; automaticStartupMode also blocks the landing trigger. Any other mode does
	/// nothing.
	/// </summary>
	public void JumpOrPlaceOnStartingLilypadAtStartup(float horizontalVelocity, float verticalVelocity)
	{
		switch (MonoSingleton<GameMenu>.Instance.gameStartupMode)
		{
			case MainMenu.EStartupMode.Sitting:
			case MainMenu.EStartupMode.Shopping:
				{
					JumpForward(horizontalVelocity, verticalVelocity);
					iTween.FadeTo(initialShadow, 0.592f, 0.9f);
					break;
				}	
			case MainMenu.EStartupMode.Jumping:
				{
					automaticStartupMode = true;
					m_transform.position = finishPos;
					initialShadow.renderer.material.color = Color.white;
					enabled = false;
					break;
				}
		}
	}
	
	public void SetActive(bool state)
	{
		gameObject.SetActiveRecursively(state);
		shadowTransform.gameObject.active = state;
	}
	
	/// <summary>
	/// Only an inactive frog is reskinned and moved; an active one keeps its current skin and pose.
	/// </summary>
	public void PrepareBeforeJumpIfNeeded(Vector3 pos, Vector3 angles, int skinIndex)
	{
		if(!gameObject.active)
		{
			ChangeSkin(skinIndex);
			m_transform.position = pos;
			m_transform.eulerAngles = angles;
			SetActive(true);
		}
	}
	
	public void StopAndDeactivate()
	{		
		m_rigidbody.velocity = Vector3.zero;
		if (!m_rigidbody.isKinematic)
		{
			m_rigidbody.isKinematic = true;
		}
		
		if (gameObject.active)
		{
			SetActive(false);
		}
	}
	
	/// <summary>
	/// Returns early when the descriptor material is already assigned. Otherwise it assigns that
	/// material and forces its render queue to 2450.
	/// </summary>
	public void ChangeSkin(int index)
	{
		var currentMaterial = frogSelector.GetSkinDescriptorByIndex(index).material;
		if (mainRenderer.material == currentMaterial)
		{
			return;
		}
		mainRenderer.material = currentMaterial;
		
		int requiredRenderQueue = 2450;
		if(mainRenderer.material.renderQueue != requiredRenderQueue)	
		{
			mainRenderer.material.renderQueue = requiredRenderQueue;
		}
	}
	
	/// <summary>
	/// Velocity is horizontalVelocity times the forward vector's x and z, plus a vertical part. For
	/// example, forward (0,0,1) with h=3 and v=5 gives (0,5,3).
	/// </summary>
	public void JumpForward(float horizontalVelocity, float verticalVelocity)
	{
		inPlace = false;
		
		if (m_transform.parent != null)
		{
			m_transform.parent = null;
		}
		
		if (!m_rigidbody.useGravity)
		{
			m_rigidbody.useGravity = true;
		}
		
		if (m_rigidbody.isKinematic)
		{
			m_rigidbody.isKinematic = false;
		}
		
		Vector3 forward = m_transform.forward;
		m_rigidbody.velocity = new Vector3(horizontalVelocity * forward.x, verticalVelocity, horizontalVelocity * forward.z);
		
		frogAnimation.Play();
	}
	
	/// <summary>
	/// The value r is 0–99. Values 0–6 play idle_1 and 7–13 play idle_2, and both also swing the
	/// pad, splash and quack. Values 14–20 play idle_3 and 21–99 play idle_4, so idle_4 has a 79%
	/// chance.
	/// </summary>
	public void PlayIdleAnimation()
	{
		idleAnimationIsInvoked = false;
		
		string anim = null;
		
		int r = Random.Range(0, 100);
		if (r < LOOK_AROUND_PERCENT)
		{
			anim = "idle_1";
			startingLilypad.Swing();
			MonoSingleton<Water>.Instance.BigSplash(startingLilypad.m_transform.position);
			
			PlayQuakSound();
		}
		else if (r < LOOK_AROUND_PERCENT + PAW_FORWARD_PERCENT)
		{
			anim = "idle_2";	
			startingLilypad.Swing();
			MonoSingleton<Water>.Instance.BigSplash(startingLilypad.m_transform.position);
			
			PlayQuakSound();
		}
		else if (r < LOOK_AROUND_PERCENT + PAW_FORWARD_PERCENT + SLOWLY_IDLE_PERCENT)
		{
			anim = "idle_3";	
		}
		else
		{
			// The most common anim 
			anim = "idle_4";	
		}
		
		frogAnimation.CrossFade(anim);
	}
	
	public void PlayStruggleAnimation()
	{
		// Cancels any pending idle so it cannot override the struggle, and clears the flag so
		// Update can schedule a new idle once animation stops.
		CancelInvoke("PlayIdleAnimation");
		idleAnimationIsInvoked = false;
		
		if (!frogAnimation.isPlaying)
		{
			frogAnimation.Play("idle_4");
		}
		MonoSingleton<Frog>.Instance.StruggleAnimation(false, true);	
	}
	
	private void PlayQuakSound()
	{
		BackgroundPlayer backgroundPlayer = MonoSingleton<GameMenu>.Instance.backgroundPlayer;
		// If the frog source is already playing, a random quack is layered on with PlayOneShot so
		// the current sound is not cut off; otherwise it goes through PlaySound.
		if (backgroundPlayer.frogSoundSourse.isPlaying)
		{
			int ind = Random.Range(0, backgroundPlayer.frogQuack.Length);
			backgroundPlayer.frogSoundSourse.PlayOneShot(backgroundPlayer.frogQuack[ind]);
		}
		else
		{
			backgroundPlayer.PlaySound(BackgroundPlayer.EType.FrogQuack);
		}
	}
}
