using System;

namespace LibTRANSVERSE.Helper
{
    /// <summary>
    /// Les adresses des serveurs du jeu (classements en ligne, métriques). Chacune se règle par une variable
    /// d'environnement ; par défaut elle désigne cette machine, où tourne son remplaçant (stubs/OnlineServer,
    /// stubs/MetricsServer).
    /// </summary>
    public static class Serveurs
    {
        /// <summary>
        /// Le serveur des classements en ligne (JEU_SERVEUR_CLASSEMENTS)
        /// </summary>
        public static string ServeurClassements = Lire("JEU_SERVEUR_CLASSEMENTS", "http://localhost:8731/");

        /// <summary>
        /// Le serveur des métriques et des versions du jeu (JEU_SERVEUR_METRIQUES)
        /// </summary>
        public static string ServeurMetriques = Lire("JEU_SERVEUR_METRIQUES", "http://localhost:8732/");

        private static string Lire(string variable, string parDefaut)
        {
            string valeur = Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(valeur) ? parDefaut : valeur;
        }
    }
}
