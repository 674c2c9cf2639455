/*
 * Animates the starting lilypad with three TweenRotation components and iTween moves. Swing stops
 * iTween and the idle and spin tweens, then plays tweenRotation from the current angles.
 * OnSwingFinished, which nothing in this class calls, then starts an idle wobble or a 45-degree
 * spin step, depending on the store menu and clothing store. The two rotation-complete handlers,
 * also not called here, fall back to idle. MoveUnderWater swaps in the pitch material and runs a
 * two-phase iTween move, and OnReset stops iTween and restores the default material.
 */
using UnityEngine;

public class StartingLilypad : MonoBehaviour
{
	private const float IDLE_OFFSET = 3.5f;
	private const float SPIN_OFFSET = 4.5f;

    public const float ANGLE_Y_IN_CLOTHING_STORE = 331.0f;

	public ClothingStore clothingStore;
	public TweenRotation tweenRotation;
	public TweenRotation idleRotation;
	public TweenRotation spinRotation;
	
	private int spinDirection;
	public Transform m_transform;
	private Platform m_platformScript;

	// ------------------------------------------------------------------------
	private void Awake()
	{
		m_platformScript = GetComponent< Platform >();
	}

	// ------------------------------------------------------------------------
	private void OnReset()
	{
		// Stops any running iTween, such as the underwater move, before putting the default
		// material back.
		iTween.Stop( gameObject );
		m_platformScript.mainRenderer.material = m_platformScript.getDefaultMaterial();
	}

	// ------------------------------------------------------------------------
	public void Swing()
	{
		iTween.Stop( gameObject );
		// The idle and spin tweens are disabled so they don't drive the rotation at the same time
		// as the swing.
		if( idleRotation.enabled )
			idleRotation.enabled = false;
		if( spinRotation.enabled )
			spinRotation.enabled = false;

		tweenRotation.from = m_transform.eulerAngles;
		// The target y copies the current heading, so the swing changes only the x and z angles
		// set on the tween.
		tweenRotation.to.y = m_transform.eulerAngles.y;
		tweenRotation.Play( true );
	}

	// ------------------------------------------------------------------------
	private void OnSwingFinished()
	{
		// Idle is used when the store menu is inactive or the clothing store is open; spin only
		// when the store menu is up and the clothing store is closed.
		if ( !GameMenu.Instance.storeMenu.active || clothingStore.IsOpen)
		{
			AnimateIdle();
		}
		else
		{
			AnimateSpin();
		}
	}

	// ------------------------------------------------------------------------
	private void AnimateIdle()
	{
		// X and z get a random tilt within ±3.5 degrees, giving each idle cycle a slightly
		// different wobble.
		float randomX = UnityEngine.Random.Range( -IDLE_OFFSET, IDLE_OFFSET );
		float randomY = 0.0f;
        // In the clothing store the Y target wobbles around ANGLE_Y_IN_CLOTHING_STORE rather than
        // around zero.
        if ( !clothingStore.IsOpen )
            randomY = UnityEngine.Random.Range(-IDLE_OFFSET, IDLE_OFFSET);
        else
            randomY = UnityEngine.Random.Range( ANGLE_Y_IN_CLOTHING_STORE - IDLE_OFFSET, ANGLE_Y_IN_CLOTHING_STORE + IDLE_OFFSET);
		// With the clothing store open, y ends between 327.5 and 334.5 degrees.
		float randomZ = UnityEngine.Random.Range( -IDLE_OFFSET, IDLE_OFFSET );

		idleRotation.from = m_transform.eulerAngles;
		idleRotation.to = new Vector3( randomX, randomY, randomZ );

		// Reset rewinds the tween so Play starts from the new from and to values instead of the
		// previous end state.
		idleRotation.Reset();
		idleRotation.Play( true );
	}

	// ------------------------------------------------------------------------
	public void Spin(bool isDirLeft)
	{
		// Left maps to +1, which adds 45 degrees to y on each spin step.
		spinDirection = isDirLeft ? 1 : -1;
		AnimateSpin();
	}

	// ------------------------------------------------------------------------
	private void AnimateSpin()
	{
		spinRotation.from = m_transform.eulerAngles;

		float randomX = UnityEngine.Random.Range(-SPIN_OFFSET ,SPIN_OFFSET);
		// Each step is relative to the current heading: y 331 with direction -1 targets 286.
		float newY  =  m_transform.eulerAngles.y + (45.0f * spinDirection);
		float randomZ = UnityEngine.Random.Range(-SPIN_OFFSET ,SPIN_OFFSET);

		spinRotation.to = new Vector3(randomX ,newY,randomZ);

		spinRotation.Reset();
		spinRotation.Play(true);
	}

	// ------------------------------------------------------------------------
	private void OnRotationCompleteInClothingStore()
	{
		AnimateIdle();
	}

	// ------------------------------------------------------------------------
	private void OnRotationCompleteAfterStoreClose()
	{
		AnimateIdle();
	}

	// ------------------------------------------------------------------------
	public void MoveUnderWater()
	{
		m_platformScript.mainRenderer.material = m_platformScript.pitchMaterial;
		// iTween RotateBy amounts are fractions of a full turn, so this rotates about 72 degrees
		// on y and -3.6 on z over 2 seconds.
		iTween.RotateBy (gameObject, new Vector3 (0f, .2f, -.01f), 2f);
		// A quick 0.2-second first phase; iTween then calls OnFirstPhaseMoveComplete by name on
		// this object.
		iTween.MoveTo(gameObject, iTween.Hash(
						"easetype", iTween.EaseType.easeInOutQuad,
						"x", -0.50f,
						"y", -0.50f,
						"time", 0.2f,
						"oncomplete", "OnFirstPhaseMoveComplete",
						"oncompletetarget", gameObject)
						);
	}

	// ------------------------------------------------------------------------
	private void OnFirstPhaseMoveComplete ()
	{
		// The second phase eases over 2 seconds to its final x and y; z is not given and stays
		// where it is.
		iTween.MoveTo(gameObject, iTween.Hash(
						"easetype", iTween.EaseType.easeInOutQuad,
						"x", -0.1f,
						"y", -0.01f,
						"time", 2.0f)
						);
	}
}
