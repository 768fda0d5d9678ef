// Stand-in for Unity's UnityEngine.SocialPlatforms: the game only names it in a using, so it holds nothing.
namespace UnityEngine.SocialPlatforms
{
}
