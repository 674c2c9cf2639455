// Stands in for NGUI's UIDraggableCamera: a camera scrolled by dragging, within the bounds of a root.
using UnityEngine;

public class UIDraggableCamera : IgnoreTimeScale
{
	public Transform rootForBounds;

	private Vector2 m_momentum = Vector2.zero;

	public Vector2 currentMomentum
	{
		get { return m_momentum; }
		set { m_momentum = value; }
	}
}
