/*
 * Collects static helpers for the Unity UI: number and percentage formatting, star-rating file
 * names chosen from score tables, age, text trimming, rounding, file checksums and resource paths.
 * Every image path is built on RechercherLePathDeLApplication, which works out the application
 * root once and caches it in PATH_APPLICATION. Number formatting reads the shared currentCulture
 * field, so setting it changes every later call.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Security.Policy;
using UnityEngine;

namespace LibTRANSVERSE.Helper
{
    public class Utils
    {
        private const String nomClasse = "Utils";

        // Constante pour les labels sur plusieurs lignes
        public const string SAUT_LIGNE = "<BR>";


        // ---------------------------------------------------------------------------
        // METHODES GENERIQUES BASES POUR LE FORMATAGE D'UI
        // ---------------------------------------------------------------------------

        // Methode permettant de grader sur des bases 3 chiffres quelques soient les langues
        public static CultureInfo currentCulture;

        public static int ConvertPercentageForLoading(double percentage, double percentageMin, double percentageMax)
        {
            // Maps a 0 to 100 percentage into the range from percentageMin to percentageMax: 50
            // between 20 and 80 gives 50, and 25 gives 35. Convert.ToInt32 rounds halves to even,
            // so 42.5 would give 42.
            return Convert.ToInt32(percentageMin + (percentage * (percentageMax - percentageMin) / 100));
        }

        public static String Pointf(Int64 nb)
        {
            return Pointf((double)nb);
        }

        public static String Pointf(double nb)
        {
            // N0 adds group separators and no decimals, rounding the value: 1234567.6 gives
            // 1,234,568 under en-US. A null currentCulture falls back to the thread's current
            // culture.
            return nb.ToString("N0", currentCulture);
        }

        public static Uri GetMusiqueSourceFromString(String loc)
        {
            string absolutePath = System.IO.Path.GetFullPath("sound");
            // GetFullPath resolves sound against the current working directory; cutting the last 5
            // characters removes that folder name and keeps the trailing separator, so loc is
            // appended to the working directory.
            absolutePath = absolutePath.Substring(0, absolutePath.Length - 5);
            Uri path = new Uri(absolutePath + loc, UriKind.Absolute);
            return path;
        }

        public static String GetPathNbEtoile(double moyenne)
        {
            // Joins with backslashes; the file name ends with the code NbEtoiles returns, such as
            // etoile35.png.
            return RechercherLePathDeLApplication() + "\\images\\decor\\icones\\etoile" + NbEtoiles(moyenne) + ".png";
        }

        public static String GetPathNbEtoilePourcentage(double pourcentage)
        {
            return RechercherLePathDeLApplication() + "\\images\\decor\\icones\\etoile" + NbEtoilesPourcentage(pourcentage) + ".png";
        }

        public static String NbEtoiles(double moyenne)
        {
            string nb = "0";
            // The bands are checked from the top down, each lower bound inclusive: 12.0 gives 35,
            // and anything below 8.0, or NaN, gives 0.
            if (moyenne >= 13.50)
                nb = "5";
            else if (moyenne < 13.50 && moyenne >= 12.90)
                nb = "45";
            else if (moyenne < 12.90 && moyenne >= 12.30)
                nb = "4";
            else if (moyenne < 12.30 && moyenne >= 11.8)
                nb = "35";
            else if (moyenne < 11.8 && moyenne >= 11.2)
                nb = "3";
            else if (moyenne < 11.2 && moyenne >= 10.7)
                nb = "25";
            else if (moyenne < 10.7 && moyenne >= 10.1)
                nb = "2";
            else if (moyenne < 10.1 && moyenne >= 9.5)
                nb = "15";
            else if (moyenne < 9.5 && moyenne >= 8.7)
                nb = "1";
            else if (moyenne < 8.7 && moyenne >= 8.0)
                nb = "05";
            else
                nb = "0";

            return nb;
        }

        public static String NbEtoilesPourcentage(double pourcentage)
        {
            string nb = "0";
            // Same codes from percentage bands: 80 gives 4 and 9.9 gives 0.
            if (pourcentage >= 95)
                nb = "5";
            else if (pourcentage < 95 && pourcentage >= 85)
                nb = "45";
            else if (pourcentage < 85 && pourcentage >= 77)
                nb = "4";
            else if (pourcentage < 77 && pourcentage >= 67)
                nb = "35";
            else if (pourcentage < 67 && pourcentage >= 59)
                nb = "3";
            else if (pourcentage < 59 && pourcentage >= 50)
                nb = "25";
            else if (pourcentage < 50 && pourcentage >= 40)
                nb = "2";
            else if (pourcentage < 40 && pourcentage >= 30)
                nb = "15";
            else if (pourcentage < 30 && pourcentage >= 20)
                nb = "1";
            else if (pourcentage < 20 && pourcentage >= 10)
                nb = "05";
            else
                nb = "0";
            return nb;
        }

        public static String NbEtoilesPotentiel(double moyenne)
        {
            string nb = "0";
            // Same as NbEtoiles except for the middle bounds 11.70, 11.10 and 10.6: 11.75 gives 35
            // here but 3 from NbEtoiles.
            if (moyenne >= 13.50)
                nb = "5";
            else if (moyenne < 13.50 && moyenne >= 12.90)
                nb = "45";
            else if (moyenne < 12.90 && moyenne >= 12.30)
                nb = "4";
            else if (moyenne < 12.30 && moyenne >= 11.70)
                nb = "35";
            else if (moyenne < 11.70 && moyenne >= 11.10)
                nb = "3";
            else if (moyenne < 11.10 && moyenne >= 10.6)
                nb = "25";
            else if (moyenne < 10.6 && moyenne >= 10.1)
                nb = "2";
            else if (moyenne < 10.1 && moyenne >= 9.5)
                nb = "15";
            else if (moyenne < 9.5 && moyenne >= 8.7)
                nb = "1";
            else if (moyenne < 8.7 && moyenne >= 8.0)
                nb = "05";
            else
                nb = "0";
            return nb;
        }

        public static Byte CalculAge(int jour, int mois, int annee, System.DateTime date_actuelle)
        {
            // An impossible day, month or year combination throws from the DateTime constructor.
            System.DateTime maDate = new System.DateTime(annee, mois, jour);
            // Convert.ToByte throws OverflowException when the year gap is negative or above 255.
            Byte byAge = Convert.ToByte(date_actuelle.Year - maDate.Year);

            // Takes one year off when the birthday has not yet come round in date_actuelle's year.
            if (maDate > date_actuelle.AddYears(-byAge))
            {
                byAge--;
            }

            return byAge;
        }

        public static String EnleverFin(String texte)
        {
            // Strips every trailing CR LF pair, however many there are; a final LF without a CR
            // before it is kept.
            while (texte.Length >= 2 && texte.Substring(texte.Length - 2, 2) == "\r\n")
            {
                texte = texte.Substring(0, texte.Length - 2);
            }
            return texte;
        }


        public static double TronquerFloat(double f)
        {
            try
            {
                // Keeps two decimals by rounding, not cutting: Convert.ToInt64 rounds to nearest
                // with halves to even, so 2.678 gives 2.68 and 3.14159 gives 3.14.
                f = (Convert.ToInt64(100 * f)) / ((double)100);
                return f;
            }
            catch (Exception e)
            {
                // NaN, infinity or values too large for Int64 after scaling end up here and give
                // 0.
                Monitoring.Exception(e, "Utils > " + MethodInfoHelper.GetCurrentMethod("TronquerFloat"));
                return 0;
            }
        }

        /// <summary>
        /// Cache for the root path, null until the first RechercherLePathDeLApplication call fills
        /// it.
        /// </summary>
        private static string PATH_APPLICATION = null;

        public static string GetTransparentImage()
        {
            return System.IO.Path.Combine(RechercherLePathDeLApplication(), "images/transp.png");
        }

        /// <summary>
        /// Methode permettant de retourner la racine de l ensemble des fichiers necessaires au bon fonctionnement de l ihm
        /// </summary>
        /// <returns></returns>
        public static String RechercherLePathDeLApplication()
        {

            if (PATH_APPLICATION == null)
            {

                // In the editor dataPath is the project's Assets folder, so its parent is used; in
                // a build dataPath itself is the root.
                if (UnityEngine.Application.isEditor)
                    PATH_APPLICATION = System.IO.Path.Combine(UnityEngine.Application.dataPath, "..");
                else
                    PATH_APPLICATION = UnityEngine.Application.dataPath;
             }
            return PATH_APPLICATION;
        }

        public static byte[] CalculateChecksum(String path)
        {
            using (var md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(path))
                {
                    // MD5 hash of the whole file contents, 16 bytes; a missing or unreadable file
                    // throws to the caller.
                    return md5.ComputeHash(stream);
                }
            }
        }
    }
}
