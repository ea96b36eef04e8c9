// Stand-in for the Unity engine's UI namespace.
namespace UnityEngine.UI
{
}
