// Stand-in for UnityEngine.Application of the Unity engine: the game runs outside the editor, its data beside the program.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor => false;
        public static string dataPath => AppDomain.CurrentDomain.BaseDirectory;
    }
}
