/*
 * Groups an obstacle's main, jump-platform and dive-zone colliders so that SetCollidersState
 * switches all three together. OnSpawn turns them back on, and GetDiveBoundsWorldSpace reports the
 * dive zone's world bounds.
 */
using UnityEngine;

public class WoodObstacle : MonoBehaviour
{
	Collider m_mainCollider;
	[SerializeField]
	private Collider m_jumpPlatformCollider;
	[SerializeField]
	private Collider m_diveZoneCollider;

	public void Awake()
	{
		m_mainCollider = collider;
	}

	public Bounds GetDiveBoundsWorldSpace()
	{
		return m_diveZoneCollider.bounds;
	}

	public void SetCollidersState(bool state)
	{
		m_mainCollider.enabled = state;
		m_jumpPlatformCollider.enabled = state;
		m_diveZoneCollider.enabled = state;
	}

	private void OnSpawn()
	{
		SetCollidersState(true);
	}
}
