// A plain stand-in for the engine's TimeScope.
namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope
	{
		Today,
		Week,
		AllTime
	}
}
