// A plain stand-in for the engine's leaderboard Range: the first rank and how many.
namespace UnityEngine.SocialPlatforms
{
	public struct Range
	{
		public int from;
		public int count;

		public Range(int fromValue, int valueCount)
		{
			from = fromValue;
			count = valueCount;
		}
	}
}
