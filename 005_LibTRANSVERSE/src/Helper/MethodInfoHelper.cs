using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Nom de la methode en cours, pour les traces
    /// </summary>
    public class MethodInfoHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetCurrentMethod()
        {
            return new StackFrame(1).GetMethod()?.Name;
        }

        public static String GetCurrentMethod(String methode)
        {
            return methode;
        }
    }
}
