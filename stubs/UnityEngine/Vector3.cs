// Stand-in for UnityEngine.Vector3 of the Unity engine: a point or a rotation in 3D, three floats.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x; this.y = y; this.z = z;
        }
    }
}
