/*
 * Silently installs the Visual C++ 2015 x86 redistributable that ships in the application's
 * _Redist folder. Any failure to start the installer is logged through Monitoring and is not
 * rethrown.
 */
using System;
using System.Diagnostics;

using LibTRANSVERSE.Helper;

namespace LibSVC.Options
{
    public class Dependances_SVC
    {
        private const string nomClasse = "Dependances_SVC";

        /// <summary>
        /// Installe les dependances.
        /// </summary>
        public static void InstallerDependances(bool force = true)
        {
            try
            {
                Process process = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = Utils.RechercherLePathDeLApplication() + @"/_Redist/vscpp/2015/vc_redist_x86.exe",
                        Arguments = @"/install /quiet /norestart"
                    }
                };
                process.Start();
                // WaitForExit(30000) stops waiting after 30 seconds even if the installer is still
                // running, and the next line logs its message in either case.
                process.WaitForExit(30000);
                // Monitoring.Exception is passed a null exception here so that it records a plain
                // message.
                Monitoring.Exception(null, "Redist vsc++ 2015 installed");
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, $"Dependances_SVC > {MethodInfoHelper.GetCurrentMethod("InstallerDependances")}");
            }
        }
    }
}
