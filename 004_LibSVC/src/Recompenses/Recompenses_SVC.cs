using System;
using System.Collections.Generic;
using System.Linq;
using LibLOCA;
using LibMEMOIRE.Championnats;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.Phases;
using LibMETIER.Recompenses;
using LibSVC.Calendriers;
using LibSVC.Competitions;
using LibSVC.Partie;
using LibTRANSVERSE.Helper;

namespace LibSVC.Recompenses
{
    /// <summary>
    /// Les récompenses individuelles de toutes les compétitions : celles des journées terminées,
    /// des semaines (le dimanche), des mois (le 1er) et de la saison, et ce qu'on en affiche
    /// </summary>
    public class Recompenses_SVC
    {
        private const string nomClasse = "Recompenses_SVC";

        /// <summary>
        /// La phase que joue la compétition (son avancement), null si elle n'en a pas
        /// </summary>
        private static PhaseCompetition RechercherLaPhaseEnCours(Competition competition)
        {
            return competition.Regles.RechercherPhaseDepuisIndex(Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id));
        }

        /// <summary>
        /// Les récompenses de la saison d'une compétition, joueurs et coachs, sur ses matchs joués
        /// </summary>
        public static void GenererRecompensesAnnee(int id_competition)
        {
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                List<CalendrierMatch> matchs = Calendrier_SVC.RechercherMatchPasses(competition.Id, competition.TypeCompetition, competition.ChampionnatPays);
                RecompensesJoueur_SVC.GenererRecompensesAnnee(competition, matchs);
                RecompensesCoachs_SVC.GenererRecompensesAnnee(competition, matchs);
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Les récompenses des journées de la compétition qui attendent (celles dont un match vient
        /// d'être joué) : une journée dont tous les matchs sont joués est récompensée puis retirée
        /// de l'attente, les autres attendent encore
        /// </summary>
        public static void GenererRecompensesJourneesPourLaCompetition(int id_competition)
        {
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                // A copy: the rewarded matchdays leave the list in memory as the loop goes
                foreach (CompetitionJourneeARecompenser journee in Competitions_Memoire.RechercherLesJourneesPhaseChampionnat(id_competition).ToList())
                {
                    if (RecompensesJoueur_SVC.GenererRecompensesJournees(competition, (byte)journee.Journee, journee.IdPhase))
                    {
                        Competitions_Memoire.SetRecompensesFaites(id_competition, journee.Journee, journee.IdPhase);
                    }
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Le dimanche : les récompenses de la semaine (du lundi au dimanche) de chaque compétition qui en donne, dans la phase
        /// qu'elle joue. La semaine se compte depuis la semaine 1 de l'année sous laquelle la récompense se range (celle du
        /// début de la saison pour un club, au-delà de 52 après le nouvel an), comme GetFirstDateOfWeek(année, semaine) la relit
        /// </summary>
        public static void GenererToutesRecompensesSemaines()
        {
            try
            {
                DateTime date = Partie_Memoire.DateActuelle;
                foreach (Competition competition in Competitions_SVC.RechercherToutesLesCompetitionsQuiOntDesRecompensesSemaines())
                {
                    short annee = competition.Id >= ChargementDonneesPartie_SVC.ID_MIN_COMPETITION_INTERNATIONALE ? (short)date.Year : Calculs.GetAnneeDebut();
                    int semaine = (int)Math.Floor((date.Date - Date_Utils.GetFirstDateOfWeek(annee, 1)).TotalDays / 7) + 1;
                    PhaseCompetition phase = RechercherLaPhaseEnCours(competition);
                    if (phase != null)
                        RecompensesJoueur_SVC.GenererRecompensesSemaines(competition, semaine, annee, phase.Id);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// Le 1er du mois : les récompenses du mois écoulé de chaque compétition qui en donne, dans
        /// la phase qu'elle joue
        /// </summary>
        public static void GenererToutesRecompensesMois()
        {
            try
            {
                foreach (Competition competition in Competitions_SVC.RechercherToutesLesCompetitions().Where(u => u.Regles.InformationsRecompenses.AuMoinsUneRecompenseMoisAGenerer))
                {
                    PhaseCompetition phase = RechercherLaPhaseEnCours(competition);
                    if (phase != null)
                        RecompensesJoueur_SVC.GenererRecompensesMois(competition, Calculs.GetAnneeDebut(), phase.Id);
                }
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
        }

        /// <summary>
        /// La saison d'une récompense telle qu'on l'affiche : "2015/2016" pour un club, l'année
        /// pour une compétition internationale (rangée sous son année civile)
        /// </summary>
        public static string RechercherSaisonAAfficher(Competition competition, RecompenseIndividuelle recompense)
        {
            if (competition is CompetitionInternationale)
                return recompense.Annee.ToString();
            return recompense.Annee + "/" + (recompense.Annee + 1);
        }

        /// <summary>
        /// Le joueur qui a reçu le plus souvent ce type de récompense dans la compétition jusqu'à la
        /// date donnée, et combien de fois : { id du joueur, nombre }, { 0, 0 } si personne
        /// </summary>
        public static int[] RechercherLeRecordManPourCeTypeDeRecompense(int id_competition, byte type_recompense, DateTime date_max)
        {
            int[] record = new int[] { 0, 0 };
            try
            {
                Competition competition = Competitions_SVC.RechercherCompetitionParId(id_competition);
                // Awards are filed under the season's first year for clubs and the calendar year
                // otherwise
                int annee_max = competition is CompetitionInternationale ? date_max.Year : Calculs.GetAnneeDebut(date_max);
                List<RecompenseIndividuelleJoueur> recompenses = new List<RecompenseIndividuelleJoueur>();
                foreach (TypeRecompense periodicite in Enum.GetValues(typeof(TypeRecompense)))
                {
                    recompenses.AddRange(RecompensesJoueur_SVC.RechercherToutesLesRecompenses(id_competition, (byte)periodicite));
                }
                var meilleur = recompenses.Where(u => u.Type_recompense == type_recompense && u.Annee <= annee_max)
                    .GroupBy(u => u.Id_joueur).Select(u => new { IdJoueur = u.Key, Nombre = u.Count(), Premiere = u.Min(v => v.Annee) })
                    .OrderByDescending(u => u.Nombre).ThenBy(u => u.Premiere).FirstOrDefault();
                if (meilleur != null)
                    record = new int[] { meilleur.IdJoueur, meilleur.Nombre };
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return record;
        }

        /// <summary>
        /// Le nom d'une récompense (le texte RECOMPENSE_ suivi de son type), avec sa saison si demandé
        /// </summary>
        public static string RechercherLeNomDeLaRecompense(RecompenseIndividuelle recompense, bool avec_la_saison)
        {
            string nom = Localisation.GetStringFromResources("RECOMPENSE_" + recompense.Type_recompense);
            try
            {
                if (avec_la_saison)
                    nom += " (" + RechercherSaisonAAfficher(Competitions_SVC.RechercherCompetitionParId(recompense.Id_competition), recompense) + ")";
            }
            catch (Exception e) { Monitoring.Exception(e, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod()); }
            return nom;
        }
    }
}
