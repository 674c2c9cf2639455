// A plain stand-in for the engine's IAchievementDescription.
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievementDescription
	{
		string id { get; }
	}
}
