using UnityEngine;

/// <summary>
/// The sign that shows a caption while the store is open. Like DistanceSignesController, Show plays
/// the tween in reverse and Hide plays it forward.
/// </summary>
[RequireComponent(typeof(TweenPosition))]
public class StoreInfoSign : MonoSingleton<StoreInfoSign>
{
	[SerializeField]
	private UILabel label;

	private TweenPosition m_tweenPosition;

	public override void Init()
	{
		base.Init();
		m_tweenPosition = GetComponent<TweenPosition>();
	}

	public void SetValue(string text)
	{
		label.text = text;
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
