/*
 * A singleton that slides its object with the required TweenPosition: Show plays the tween in
 * reverse and Hide plays it forward.
 */
using UnityEngine;

[RequireComponent(typeof(TweenPosition))]

public class DistanceSignesController : MonoSingleton<DistanceSignesController>
{
	private TweenPosition m_tweenPosition;

	public override void Init()
	{
		base.Init();
		m_tweenPosition = GetComponent<TweenPosition>();
	}

	public void Show()
	{
		m_tweenPosition.Play(false);
	}

	public void Hide()
	{
		m_tweenPosition.Play(true);
	}
}
