// Stand-in for the game engine's UnityEngine.UI and UnityEngine.SocialPlatforms namespaces,
// which the scripts import but do not use.
namespace UnityEngine.UI
{
}

namespace UnityEngine.SocialPlatforms
{
}
