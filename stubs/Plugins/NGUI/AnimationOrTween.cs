// Stands in for NGUI's AnimationOrTween namespace: the direction a tween plays in.
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse = -1,
		Forward = 1,
	}
}
