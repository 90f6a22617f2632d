// Stand-in for UnityEngine.Resolution of the Unity engine: a display mode's size.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }
}
