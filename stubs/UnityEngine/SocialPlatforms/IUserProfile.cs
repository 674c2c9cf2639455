// A plain stand-in for the engine's IUserProfile.
namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}
}
