using System;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Trace des erreurs et des exceptions, dans la console du moteur
    /// </summary>
    public static class Monitoring
    {
        public static void Exception(this Exception e, String contexte)
        {
            UnityEngine.Debug.LogError(contexte + " : " + e);
        }

        public static void Error(String message, String contexte)
        {
            UnityEngine.Debug.LogError(contexte + " : " + message);
        }
    }
}
