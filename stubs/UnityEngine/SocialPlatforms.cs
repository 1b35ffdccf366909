// Stand-in for the Unity engine's UnityEngine.SocialPlatforms namespace (imported by two scripts, nothing used from it).
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
