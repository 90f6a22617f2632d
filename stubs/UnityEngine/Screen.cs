// Stand-in for UnityEngine.Screen of the Unity engine: the window's mode and size, kept in memory; one display mode.
namespace UnityEngine
{
    public static class Screen
    {
        private static Resolution courante = new Resolution { width = 1920, height = 1080 };

        public static bool fullScreen { get; set; } = true;

        public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.ExclusiveFullScreen;

        public static Resolution[] resolutions => new[] { new Resolution { width = 1920, height = 1080 } };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            courante = new Resolution { width = width, height = height };
            fullScreen = fullscreen;
        }
    }
}
