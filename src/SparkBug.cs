/*
 * Moves a pooled bug each frame by adding two velocities. One is a random shake velocity that a
 * spring pulls back toward an anchor point. The other pushes away from AvoidObject inside
 * AvoidDistance and decays to zero outside it. Avoidance displacement moves the anchor too, so a
 * pushed bug settles at its new place instead of springing back. OnSpawn must run before Update,
 * because it sets the anchor, caches the squared distance and gives the first velocity kick.
 */
using UnityEngine;
using System;

public class SparkBug : MonoBehaviour
{
	/// <summary>
	/// Per-axis bounds for the random shake acceleration; an axis of zero, like the default z,
	/// never gets random acceleration.
	/// </summary>
	public Vector3 ShakeAccelRange = new Vector3( 0.25f, 0.25f, 0.0f );

	public float ShakeSpringCoeff = 1.0f;

	public int ShakeAccelStepCount = 3;

	public float SpeedRandomizationTimeMin = 2.0f;

	public float SpeedRandomizationTimeMax = 4.0f;

	public float InitialSpeedupTime = 3.0f;

	public float AvoidDistance = 3.0f;

	public float AvoidSpringCoeff = 7.0f;

	public float AvoidDecelleration = 10.0f;
	
	private Vector3 m_sourcePos;

	private Vector3 m_shakeVelocity;

	private Vector3 m_shakeAcceleration;

	private float m_timeBeforeShakeUpdate;

	public Transform AvoidObject;

	private float m_avoidDistanceSquared;

	private Vector3 m_avoidVelocity;

	public Transform m_transform;
	
	/// <summary>
	/// Returns a random acceleration in [-range, range], snapped to multiples of range /
	/// ShakeAccelStepCount.
	/// </summary>
	private float RandomizeAccel( float range )
	{
		if( range <= 0.0f )
			return 0.0f;

		float step = range / ShakeAccelStepCount;
		// With range 0.25 and 3 steps, step is about 0.083; a raw draw of 0.1 gives round(1.2) =
		// 1, so the result is 0.083.
		return Mathf.Round( UnityEngine.Random.Range( -range, range ) / step ) * step;
	}

	private void RandomizeShake()
	{
		m_shakeAcceleration.x = RandomizeAccel( ShakeAccelRange.x );
		m_shakeAcceleration.y = RandomizeAccel( ShakeAccelRange.y );
		m_shakeAcceleration.z = RandomizeAccel( ShakeAccelRange.z );
		// The shake direction is kept for a random 2 to 4 seconds by default before Update draws a
		// new one.
		m_timeBeforeShakeUpdate = UnityEngine.Random.Range( SpeedRandomizationTimeMin, SpeedRandomizationTimeMax );
	}

	private float CalcSpringAccel( float offset )
	{
		return -offset * ShakeSpringCoeff;
	}

	private void CheckShakeRange()
	{
		// Spring acceleration is proportional to distance from the anchor: an x offset of 0.5 with
		// coefficient 1 adds -0.5 to x acceleration.
		Vector3 offset = m_transform.position - m_sourcePos;
		Vector3 sourceAccel = new Vector3();
		sourceAccel.x = CalcSpringAccel( offset.x );
		sourceAccel.y = CalcSpringAccel( offset.y );
		sourceAccel.z = CalcSpringAccel( offset.z );
		m_shakeVelocity += ( m_shakeAcceleration + sourceAccel ) * Time.deltaTime;
	}

	/// <summary>
	/// Brakes one velocity component toward zero and clamps it there, so it never overshoots and
	/// changes sign.
	/// </summary>
	private void ProcessDecellAvoidVelocityComponent( ref float velocity )
	{
		if( velocity > 0.0f )
		{
			velocity -= AvoidDecelleration * Time.deltaTime;
			// For example, 0.05 minus 10 × 0.016 would be -0.11, so it is set to 0.
			if( velocity < 0.0f )
				velocity = 0.0f;
		}
		else if( velocity < 0.0f )
		{
			velocity += AvoidDecelleration * Time.deltaTime;
			if( velocity > 0.0f )
				velocity = 0.0f;
		}
	}

	private void ProcessUpdateAvoidVelocity()
	{
		// Squared distances are compared first so the square root is only taken when the bug is
		// inside the avoid radius.
		Vector3 diff = m_transform.position - AvoidObject.position;
		float sqrDist = diff.sqrMagnitude;
		if( sqrDist < m_avoidDistanceSquared )
		{
			float realDist = Mathf.Sqrt( sqrDist );
			// The push grows linearly as the bug gets closer: with AvoidDistance 3 at distance 1,
			// the scaled direction has length 2. With coefficient 7 that is 14 units per second
			// squared away from the object.
			float scalar = AvoidDistance - realDist;
			diff = ( diff / realDist ) * scalar;
			m_avoidVelocity += ( diff * AvoidSpringCoeff ) * Time.deltaTime;
		}
		else
		{
			ProcessDecellAvoidVelocityComponent( ref m_avoidVelocity.x );
			ProcessDecellAvoidVelocityComponent( ref m_avoidVelocity.y );
			ProcessDecellAvoidVelocityComponent( ref m_avoidVelocity.z );
		}
	}

	private void Update()
	{
		float dt = Time.deltaTime;

		Vector3 p = m_transform.position;

		// Shake the bug
		m_timeBeforeShakeUpdate -= dt;
		if( m_timeBeforeShakeUpdate <= 0.0f )
			RandomizeShake();
		CheckShakeRange();
		p += m_shakeVelocity * dt;

		// Avoid object
		ProcessUpdateAvoidVelocity();
		Vector3 avoidDist = m_avoidVelocity * dt;
		// Moving the anchor by the same step keeps the shake spring from pulling the bug back
		// toward the avoided object.
		m_sourcePos += avoidDist;
		p += avoidDist;

		m_transform.position = p;
	}

	public void OnSpawn()
	{
		m_sourcePos = m_transform.position;
		// Cached here, so a later change to AvoidDistance does not update the squared radius until
		// the next spawn.
		m_avoidDistanceSquared = AvoidDistance * AvoidDistance;
		m_shakeVelocity = Vector3.zero;
		m_avoidVelocity = Vector3.zero;

		// Set one big velocity on start
		RandomizeShake();
		// The first drawn acceleration becomes a velocity burst, for example 0.25 × 3 = 0.75 units
		// per second on that axis.
		m_shakeVelocity = m_shakeAcceleration * InitialSpeedupTime;
	}

	public Color GetSharedColor()
	{
		// Reads the shared material, so every bug using the prefab material returns the same base
		// color.
		return renderer.sharedMaterial.color;
	}

	public void SetOverrideColor( Color color )
	{
		// Setting renderer.material gives this renderer its own material copy, leaving the shared
		// color unchanged for the others.
		renderer.material.color = color;
	}
}
