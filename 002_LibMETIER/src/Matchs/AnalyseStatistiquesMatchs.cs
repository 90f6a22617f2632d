/*
 * Collects process-wide basketball statistics separately for played, simulated and quick-simulated
 * matches, and dumps them to a semicolon-separated text file for comparison. Code elsewhere feeds
 * the public static StatistiquesMoyennes objects and int counters. SauvegarderLesStatistiques then
 * writes a header line and one row per match kind, built by GetHeaders and the three GetData
 * methods. Every row has to keep the header's 23 fields in the same order, so the three builders
 * mirror each other column for column. Nothing here resets the shared counters.
 */
namespace LibMETIER.Matchs
{
    using LibMETIER.Statistiques;
    using LibTRANSVERSE.Helper;
    using System;
    using System.IO;

    public class AnalyseStatistiquesMatchs
    {
        private const string nomClasse = "AnalyseStatistiquesMatchs";
        /// <summary>
        /// Accumulators for the three match kinds. They are static, so every match in the process
        /// adds to the same objects, and each one becomes one row of the log.
        /// </summary>
        public static StatistiquesMoyennes statsMatchJoue = new StatistiquesMoyennes();
        public static StatistiquesMoyennes statsMatchSimule = new StatistiquesMoyennes();
        public static StatistiquesMoyennes statsMatchSimuleRapide = new StatistiquesMoyennes();

        /// <summary>
        /// Counters kept outside StatistiquesMoyennes, in _JOUE/_SIMULE pairs. When a row is
        /// written, each TEMPS/DUREE total is divided by its NB_ partner to give an integer
        /// average.
        /// </summary>
        public static int FAUTE_OFFENSIVE_JOUE = 0;
        public static int FAUTE_OFFENSIVE_SIMULE = 0;
        public static int FAUTE_DEFENSIVE_JOUE = 0;
        public static int FAUTE_DEFENSIVE_SIMULE = 0;
        public static int TEMPS_POSSESSION_JOUE = 0;
        public static int TEMPS_POSSESSION_SIMULE = 0;
        public static int NB_POSSESSION_SIMULE = 0;
        public static int NB_POSSESSION_JOUE = 0;
        public static int DUREE_MONTEE_BALLE_SIMULE = 0;
        public static int DUREE_MONTEE_BALLE_JOUE = 0;
        public static int NB_MONTEE_BALLE_SIMULE = 0;
        public static int NB_MONTEE_BALLE_JOUE = 0;

        public static int BALLES_PERDUES_MARCHER_SIMULE = 0;
        public static int BALLES_PERDUES_MARCHER_JOUE = 0;

        /// <summary>
        /// Injury counts are the only counter kept for all three match kinds, quick simulation
        /// included.
        /// </summary>
        public static int NB_BLESSE_JOUE = 0;
        public static int NB_BLESSE_SIMULE = 0;
        public static int NB_BLESSE_SIMULE_RAPIDE = 0;

        /// <summary>
        /// Writes the log only when at least one match kind has recorded a match. Returns the
        /// created file's name, or an empty string when there was nothing to write or the write
        /// failed; a failure is logged through Monitoring.
        /// </summary>
        public static string SauvegarderLesStatistiques()
        {
            string nomFichierLog = string.Empty;
            try
            {
                if (statsMatchJoue.Nb_match > 0 || statsMatchSimule.Nb_match > 0 || statsMatchSimuleRapide.Nb_match > 0)
                {
                    // The name is the fixed prefix followed by day, month, hour, minute and
                    // second, appended as plain unpadded numbers. The path is relative to the
                    // current working directory, and File.CreateText overwrites an existing file
                    // of the same name.
                    string nomFichier = "LogStatsJouesVsSimules_"
                    + DateTime.Now.Day
                    + DateTime.Now.Month
                    + DateTime.Now.Hour
                    + DateTime.Now.Minute
                    + DateTime.Now.Second
                    + ".txt";
                    StreamWriter sw = File.CreateText(nomFichier);
                    // Order matters: the header comes first, then the Played, Simulated and Quick
                    // Simulation rows, each named in the Type column.
                    sw.WriteLine(GetHeaders());
                    sw.WriteLine(GetDataJoue());
                    sw.WriteLine(GetDataSimule());
                    sw.WriteLine(GetDataSimuleRapide());
                    sw.Close();
                    // Set only after Close returns, so a failure anywhere above leaves the return
                    // value empty.
                    nomFichierLog = nomFichier;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, nameof(AnalyseStatistiquesMatchs) + " > " + MethodInfoHelper.GetCurrentMethod(nameof(SauvegarderLesStatistiques)));
            }
            return nomFichierLog;
        }

        private static string GetHeaders()
        {
            // 23 fields, each followed by ';', including a trailing one. The GetData rows use the
            // same layout so the columns line up.
            const string headers = "Type;Nb_games;points_total;3pts_made;3pts_attempts;shots_made;shots_attempts;FT_made;FT_attempts;assists;def_rebounds;off_rebounds;blocks;offensive_fouls;travellings;turnovers;steals;defensives_fouls_in_game;total_defensive_fouls;injuries;possession_duration_average;montee_balle(remaining time);Nb_possession;";
            return headers;
        }

        private static string GetDataJoue()
        {
            string sep = ";";
            string data = "Played" + sep;
            // Each value is appended followed by the separator, so the row also ends with ';'.
            data += "" + statsMatchJoue.Nb_match + sep;
            data += "" + statsMatchJoue.PointsCumuleOuMoyen(1) + sep;
            data += "" + statsMatchJoue.Trois_pts_reussis + sep;
            data += "" + statsMatchJoue.Trois_pts_tentes + sep;
            data += "" + statsMatchJoue.Tir_reussis + sep;
            data += "" + statsMatchJoue.Tir_tentes + sep;
            data += "" + statsMatchJoue.Lf_reussis + sep;
            data += "" + statsMatchJoue.Lf_tentes + sep;
            data += "" + statsMatchJoue.PassesDecisivesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchJoue.RebondsDefCumuleOuMoyen(1) + sep;
            data += "" + statsMatchJoue.RebondsOffCumuleOuMoyen(1) + sep;
            data += "" + statsMatchJoue.ContresCumuleOuMoyen(1) + sep;
            data += "" + FAUTE_OFFENSIVE_JOUE + sep;
            data += "" + BALLES_PERDUES_MARCHER_JOUE + sep;
            data += "" + statsMatchJoue.BallesPerduesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchJoue.InterceptionsCumuleOuMoyen(1) + sep;
            data += "" + FAUTE_DEFENSIVE_JOUE + sep;
            data += "" + statsMatchJoue.FautesCumuleOuMoyen(1) + sep;

            data += "" + NB_BLESSE_JOUE + sep;
            // Integer averages guarded against zero. For example, TEMPS_POSSESSION_JOUE 250 over
            // NB_POSSESSION_JOUE 100 gives 2, and a count of zero writes 0 instead of dividing.
            data += "" + (NB_POSSESSION_JOUE > 0 ? TEMPS_POSSESSION_JOUE / NB_POSSESSION_JOUE : 0) + sep;
            data += "" + (NB_MONTEE_BALLE_JOUE > 0 ? DUREE_MONTEE_BALLE_JOUE / NB_MONTEE_BALLE_JOUE : 0) + sep;
            data += "" + NB_POSSESSION_JOUE + sep;
            return data;
        }

        private static string GetDataSimule()
        {
            string sep = ";";
            string data = "Simulated" + sep;
            data += "" + statsMatchSimule.Nb_match + sep;
            data += "" + statsMatchSimule.PointsCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimule.Trois_pts_reussis + sep;
            data += "" + statsMatchSimule.Trois_pts_tentes + sep;
            data += "" + statsMatchSimule.Tir_reussis + sep;
            data += "" + statsMatchSimule.Tir_tentes + sep;
            data += "" + statsMatchSimule.Lf_reussis + sep;
            data += "" + statsMatchSimule.Lf_tentes + sep;
            data += "" + statsMatchSimule.PassesDecisivesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimule.RebondsDefCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimule.RebondsOffCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimule.ContresCumuleOuMoyen(1) + sep;
            data += "" + FAUTE_OFFENSIVE_SIMULE + sep;
            data += "" + BALLES_PERDUES_MARCHER_SIMULE + sep;
            data += "" + statsMatchSimule.BallesPerduesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimule.InterceptionsCumuleOuMoyen(1) + sep;
            data += "" + FAUTE_DEFENSIVE_SIMULE + sep;
            data += "" + statsMatchSimule.FautesCumuleOuMoyen(1) + sep;
            data += "" + NB_BLESSE_SIMULE + sep;
            // Same guarded integer averages as the played row, using the simulated counters.
            data += "" + (NB_POSSESSION_SIMULE > 0 ? TEMPS_POSSESSION_SIMULE / NB_POSSESSION_SIMULE : 0) + sep;
            data += "" + (NB_MONTEE_BALLE_SIMULE > 0 ? DUREE_MONTEE_BALLE_SIMULE / NB_MONTEE_BALLE_SIMULE : 0) + sep;
            data += "" + NB_POSSESSION_SIMULE + sep;
            return data;
        }

        private static string GetDataSimuleRapide()
        {
            string sep = ";";
            // Quick simulation has no counters for offensive fouls, travelling, in-game defensive
            // fouls, possession duration, montee_balle or possession count. A '-' fills each of
            // those columns so the row stays aligned with the header.
            string data = "Quick Simulation" + sep;
            data += "" + statsMatchSimuleRapide.Nb_match + sep;
            data += "" + statsMatchSimuleRapide.PointsCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimuleRapide.Trois_pts_reussis + sep;
            data += "" + statsMatchSimuleRapide.Trois_pts_tentes + sep;
            data += "" + statsMatchSimuleRapide.Tir_reussis + sep;
            data += "" + statsMatchSimuleRapide.Tir_tentes + sep;
            data += "" + statsMatchSimuleRapide.Lf_reussis + sep;
            data += "" + statsMatchSimuleRapide.Lf_tentes + sep;
            data += "" + statsMatchSimuleRapide.PassesDecisivesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimuleRapide.RebondsDefCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimuleRapide.RebondsOffCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimuleRapide.ContresCumuleOuMoyen(1) + sep;
            // Placeholders for offensive_fouls and travellings.
            data += "-" + sep;
            data += "-" + sep;
            data += "" + statsMatchSimuleRapide.BallesPerduesCumuleOuMoyen(1) + sep;
            data += "" + statsMatchSimuleRapide.InterceptionsCumuleOuMoyen(1) + sep;
            // Placeholder for defensives_fouls_in_game.
            data += "-" + sep;
            data += "" + statsMatchSimuleRapide.FautesCumuleOuMoyen(1) + sep;
            data += "" + NB_BLESSE_SIMULE_RAPIDE + sep;
            // Placeholders for the last three columns: possession average, montee_balle and
            // Nb_possession.
            data += "-" + sep;
            data += "-" + sep;
            data += "-" + sep;
            return data;
        }
    }
}
