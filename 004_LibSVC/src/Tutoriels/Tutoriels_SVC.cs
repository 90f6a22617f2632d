using System;
using System.Collections.Generic;
using System.Data.SQLite;
using LibBDD;
using LibMEMOIRE.Tutoriels;
using LibMETIER.Competitions.Regles.Phases;
using LibMETIER.Dates;
using LibMETIER.Tutoriels;
using LibTRANSVERSE.Helper;

namespace LibSVC.Tutoriels
{
    /// <summary>
    /// Les tutoriels de la partie (table DYN_tutoriel) : chargés en mémoire, datés de la saison de
    /// départ ou éteints quand on crée une partie
    /// </summary>
    public class Tutoriels_SVC
    {
        private const string nomClasse = "Tutoriels_SVC";

        /// <summary>
        /// Charge en mémoire les tutoriels de la partie
        /// </summary>
        public static void InitialiserTousLesTutoriels()
        {
            List<Tutoriel> tutoriels = new List<Tutoriel>();
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_tutoriel ORDER BY date", infos.Item1))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tutoriels.Add(new Tutoriel(reader));
                    }
                    reader.Close();
                }
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            Tutoriels_Memoire._listeTutorielsMemoire = tutoriels;
        }

        /// <summary>
        /// Date chaque tutoriel, jour et mois gardés, dans la saison qui commence le 1er juillet de
        /// l'année donnée, et l'active
        /// </summary>
        public static void SetDateTousLesTutoriels(int annee_debut)
        {
            try
            {
                List<Tutoriel> tutoriels = new List<Tutoriel>();
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM DYN_tutoriel", infos.Item1))
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        tutoriels.Add(new Tutoriel(reader));
                    }
                    reader.Close();
                }
                foreach (Tutoriel tutoriel in tutoriels)
                {
                    // July to December belong to the first year of the season, January to June to the second
                    int annee = tutoriel.Date.Month >= CompetitionCoupure.MOIS_DEBUT_SAISON ? annee_debut : annee_debut + 1;
                    int jour = Math.Min(tutoriel.Date.Day, DateTime.DaysInMonth(annee, tutoriel.Date.Month));
                    using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_tutoriel SET date=@date, actif=1 WHERE id=@id", infos.Item1))
                    {
                        command.Parameters.AddWithValue("@date", DateMetier.RechercherNombreSecondesDansLaDate(new DateTime(annee, tutoriel.Date.Month, jour)));
                        command.Parameters.AddWithValue("@id", tutoriel.Id);
                        command.ExecuteNonQuery();
                    }
                }
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Éteint tous les tutoriels de la partie
        /// </summary>
        public static void DesactiverTousLesTutoriels()
        {
            try
            {
                DatabaseInfos infos = Connexion_Bdd.getCurrentSQLiteConnection();
                using (SQLiteCommand command = new SQLiteCommand("UPDATE DYN_tutoriel SET actif=0", infos.Item1))
                {
                    command.ExecuteNonQuery();
                }
                if (infos.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }
    }
}
