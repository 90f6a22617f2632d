// Stand-in for UnityEngine.Random of the Unity engine: named by an alias, no member called.
namespace UnityEngine
{
    public static class Random
    {
    }
}
