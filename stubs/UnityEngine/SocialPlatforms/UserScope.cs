// A plain stand-in for the engine's UserScope.
namespace UnityEngine.SocialPlatforms
{
	public enum UserScope
	{
		Global,
		FriendsOnly
	}
}
