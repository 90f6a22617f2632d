// Stand-in for UnityEngine.SystemInfo of the Unity engine: what the machine tells of itself; no graphics device.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string processorType => Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? Environment.OSVersion.Platform.ToString();
        public static int processorFrequency => 0;
        public static int processorCount => Environment.ProcessorCount;
        public static string graphicsDeviceName => "none";
    }
}
