using System;

namespace LibCONSTANTES.Systemes
{
    /// <summary>
    /// Constantes du moteur de match : durée d'un tick, vitesses des humains et du ballon,
    /// échelle entre les pixels et les mètres du terrain, dossiers des systèmes de jeu.
    /// </summary>
    public class Systemes_CONSTANTES
    {
        /// <summary>
        /// Durée d'un tick du moteur de match, en millisecondes.
        /// </summary>
        public const double INTERVAL_TICK = 50d;

        /// <summary>
        /// Nombre de pixels pour un mètre de terrain.
        /// </summary>
        public const double ECHELLE_PIXEL_METRE = 33d;

        /// <summary>
        /// Durées minimales, en millisecondes, à garder pour une opération avec ballon.
        /// </summary>
        public const int TEMPS_OPERATION_500 = 500;
        public const int TEMPS_OPERATION_1500 = 1500;

        /// <summary>
        /// Codes des vitesses de déplacement, de la marche (0) au sprint (4).
        /// </summary>
        public const byte DEPLACEMENT_LENT = 0;
        public const byte DEPLACEMENT_LENT_PLUS = 1;
        public const byte DEPLACEMENT_NORMAL = 2;
        public const byte DEPLACEMENT_NORMAL_PLUS = 3;
        public const byte DEPLACEMENT_RAPIDE = 4;

        /// <summary>
        /// Vitesse en m/s de chaque code de déplacement : marche, course lente, course normale,
        /// course rapide, sprint.
        /// </summary>
        private static readonly double[] VITESSES_MS = { 1.5, 2.0, 3.2, 4.8, 6.1 };

        /// <summary>
        /// Dossier des systèmes de jeu livrés, puis celui des systèmes créés par le joueur :
        /// renseignés au lancement.
        /// </summary>
        public static string DOSSIER_SYSTEMES_LOCAL = string.Empty;
        public static string DOSSIER_SYSTEMES_LOCAL_CUSTOM = string.Empty;

        /// <summary>
        /// Vitesse en m/s d'un code de déplacement ; un code au-delà du sprint reste au sprint.
        /// </summary>
        public static double GetVitesseMs(byte vitesse)
        {
            return VITESSES_MS[Math.Min(vitesse, VITESSES_MS.Length - 1)];
        }

        /// <summary>
        /// Distance parcourue en un tick, en mètres, à la vitesse donnée en m/s.
        /// </summary>
        public static double GetMetresParTicks(double vitesse_ms)
        {
            return vitesse_ms * INTERVAL_TICK / 1000d;
        }

        /// <summary>
        /// Norme du déplacement d'un tick pour un code de vitesse.
        /// </summary>
        public static double GetNormeDeplacement(byte vitesse)
        {
            return GetMetresParTicks(GetVitesseMs(vitesse));
        }

        /// <summary>
        /// Norme du déplacement d'un tick pour une vitesse en m/s.
        /// </summary>
        public static double GetNormeDeplacement(double vitesse_ms)
        {
            return GetMetresParTicks(vitesse_ms);
        }

        public static double GetValeurEnMetres(double pixels)
        {
            return pixels / ECHELLE_PIXEL_METRE;
        }

        public static double GetValeurEnPixels(double metres)
        {
            return metres * ECHELLE_PIXEL_METRE;
        }

        /// <summary>
        /// Vitesse du ballon en m/s selon le type de passe (0 directe, 1 lobée, 2 à terre) : plus la
        /// passe est longue, plus elle est appuyée.
        /// </summary>
        public static double GetVitessePasseBalleFromType(byte type_passe, double distance)
        {
            switch (type_passe)
            {
                case 1:
                    return Math.Min(6.0 + 0.2 * distance, 10.0);
                case 2:
                    return Math.Min(7.0 + 0.2 * distance, 11.0);
                default:
                    return Math.Min(9.0 + 0.25 * distance, 14.0);
            }
        }

        /// <summary>
        /// Vitesse horizontale du ballon en m/s pour un tir de la distance donnée : le vol dure
        /// 0.6 s plus 0.07 s par mètre, avec un minimum de 3 m/s pour les tirs sous le cercle.
        /// </summary>
        public static double GetVitesseTirFromDistance(double distance)
        {
            return Math.Max(3.0, distance / (0.6 + 0.07 * distance));
        }
    }
}
