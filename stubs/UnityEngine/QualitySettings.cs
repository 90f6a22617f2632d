// Stand-in for UnityEngine.QualitySettings of the Unity engine: the current quality level, kept in memory.
namespace UnityEngine
{
    public static class QualitySettings
    {
        private static int niveau = 3;

        public static int GetQualityLevel() => niveau;

        public static void SetQualityLevel(int index) => niveau = index;
    }
}
