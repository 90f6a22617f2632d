/*
 * Handles the coach of the season awards once they are chosen: generation, storage, renown and
 * notification. GenererRecompensesAnnee runs the annual selection through
 * GererRecompensesCoachs_SVC. For each winner tuple it stores the award and then sends the in-game
 * email. Storing raises the coach's renown, with a larger gain for the individual title and an
 * extra one on national teams. The email and achievements go out only when the winner is the coach
 * controlled in the current game. The remaining public methods pass award lookups straight to the
 * data access layer.
 */
using System;
using System.Collections.Generic;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Partie;
using LibLOCA;
using LibCONSTANTES;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Coachs;
using LibSVC.Coachs;
using LibMETIER.Competitions;
using LibMETIER.Calendrier;
using LibMETIER.Recompenses;
using LibSVC.Competitions;
using LibSVC.Contrats;
using LibSVC.Recompenses.Helpers;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibSVC.Messageries;
using LibSVC.Design;
using LibMETIER.Competitions.Regles;
using LibSVC.Evenements;
using LibMETIER.Evenements;
using LibSVC.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibSVC.Achievements;
using LibMETIER.Classements;
using LibMETIER.Options;
using LibMEMOIRE;
using LibMEMOIRE.Equipes;
using LibDAO.Recompenses;

namespace LibSVC.Recompenses
{
    public class RecompensesCoachs_SVC
    {
        private const string nomClasse = "RecompensesCoachs_SVC";

        /// <summary>
        /// Runs the annual selection with type 3, matchday 0 and phase 255 for the season's
        /// starting year. Each winner is stored with day 255, period 3 and phase 255, and then
        /// notified.
        /// </summary>
        public static void GenererRecompensesAnnee(Competition competition, List<CalendrierMatch> listMatch)
        {
            try
            {
                var ret = new List<TupleIndivAwardCoach>();
                // An empty match list skips the selection, and nothing is stored.
                if (listMatch.Count > 0)
                {
                    GererRecompensesCoachs_SVC gestion = new GererRecompensesCoachs_SVC(listMatch);
                    ret = gestion.CreerRecompenses(competition.Regles.InformationsRecompenses, competition, 3, 0, 255, Calculs.GetAnneeDebut());
                }
                if (ret.Count != 0) // on vérifie si la recompense doit être attribuée :)
                {
                    for (int e = 0; e < ret.Count; e++)
                    {
                        // Each tuple carries the coach id, the award code, the conference and the
                        // group, in that order.
                        PersistRecompenseIndivCoach(
                                ret[e],
                                competition.Id,
                                255,
                                3,
                                255
                                );
                        EnvoyerEmailCoach(ret[e].Item1, 3, competition, ret[e].Item2, 255, ret[e].Item3, ret[e].Item4);
                    }
                }

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "RecompensesCoachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Adds renown to the coach, saves it, and then writes the award record against the coach's
        /// club or national team.
        /// </summary>
        private static void PersistRecompenseIndivCoach(TupleIndivAwardCoach list, int id_competition, byte jour, byte periode, int id_phase)
        {
            try
            {
                var date_actuelle = Partie_Memoire.DateActuelle;

                int id_club = 0;
                Coach coach = Coachs_SVC.RechercherCoachParId(list.Item1); // coach concerné par la récompense
                // Competition ids below 10000 take the coach's club team, and the others take the
                // national team. Only the national-team case gets the flat +1.5 renown.
                if (id_competition < 10000) // championnat
                {
                    id_club = coach.EquipeId;
                }
                else // équipe nationale
                {
                    id_club = coach.EquipeNationaleId;
                    coach.Renomee += 1.5f; // bonus de renomee car coach de l'équipe nationale a gagné une récompense
                }

                int reputation_competition = LibSVC.Competitions.Competitions_SVC.RechercherCompetitionParId(id_competition).Reputation;
                byte recomp = list.Item2;
                if (recomp == 150) // l'entraineur a gagné le titre individuel
                {
                    // With a competition reputation of 60, the gain is 1.5 × (0.015 × 60 + 0.25) =
                    // 1.725. On a national team this adds to the earlier 1.5, for 3.225 in total.
                    coach.Renomee += Convert.ToSingle(1.5 * (0.015 * reputation_competition + 0.25)); // La valeur du titre est fonction de la réputation de la compétition
                }

                // Renown is saved before the award record is written, so a failure while writing
                // the record still leaves the renown change in place.
                Coachs_SVC.PersisterRenomeeCoach(coach);
                Recompense_Indiv_DAO.PersistRecompenseIndivCoach(new LibMETIER.Recompenses.RecompenseIndividuelleCoach(
                                    list,
                                    id_competition,
                                    id_club,
                                    (int)Calculs.GetAnneeDebut(),
                                    date_actuelle.Month,
                                    jour,
                                    periode,
                                    id_phase
                                ));

            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "RecompensesCoachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Builds an optional suffix naming the conference or group and forwards it to the title
        /// email. Nothing happens unless the id is the game's own coach and the award code is 150.
        /// </summary>
        public static void EnvoyerEmailCoach(int id_coach, byte type, Competition competition, byte recomp, byte phase, int id_conference, int groupe)
        {
            try
            {
                // on envoie le mail au joueur concerné
                if (id_coach > 0 && id_coach == Partie_Memoire.Coach_id) // on met la récompense dans la boite mail du joueur
                {
                    string femme = LibSVC.Design.Design_SVC.RechercherStringSexe(Coachs_SVC.RechercherSexeCoach(id_coach, false));
                    string nom = string.Empty;

                    // A conference takes precedence over a group, so the group name is looked up
                    // only when no conference id is given.
                    if (id_conference > 0)
                    {
                        var conf = LibSVC.Competitions.Clubs.CompetitionsClubs_SVC.RechercherConferenceParId(id_conference);
                        if (conf != null)
                        {
                            nom = " (" + conf.Nom + ")";
                        }
                    }
                    else if (groupe > 0)
                    {
                        PhaseCompetition maphase = competition.Regles.RechercherPhaseDepuisIndex(phase);

                        string libgroupe = LibSVC.Competitions.Phases.Phases_SVC.RechercherLeNomDuGroupe(
                            groupe,
                            maphase);
                        // An empty group name leaves the suffix empty rather than adding empty
                        // brackets.
                        if (libgroupe.Length > 0)
                        {
                            nom = " (" + libgroupe + ")";
                        }
                    }

                    if (recomp == 150)
                    {
                        EnvoyerEmailEntraineurDeLaCompetition(id_coach, type, competition, recomp, femme, nom);
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "RecompensesCoachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Only type 3 sends anything. It posts message 117 and then records achievements.
        /// </summary>
        private static void EnvoyerEmailEntraineurDeLaCompetition(int id_coach, byte type, Competition competition, byte recompense, string femme, string nom_conference_groupe)
        {
            try
            {
                if (type == 3) // joueur de la saison seulement
                {
                    string abrev = Competitions_SVC.RechercherCompetitionParId(competition.Id).AbrevChamp;
                    // The resource key is suffixed with the coach's sex string from Design_SVC.
                    // The placeholder #c1 becomes the coach's full name, and the conference or
                    // group suffix is appended at the end.
                    string msg = LibLOCA.Localisation.GetStringFromResources("SUJET_MESSAGE_117" + femme).Replace("#c1", Coachs_SVC.RechercherNomCompletCoach(id_coach, false)) + nom_conference_groupe;

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, abrev, msg, 117, id_coach, id_coach, competition.Id, 0, 0, 0, 0, 0, 0);

                    // An international competition gives the international achievement, and every
                    // other competition gives the general one.
                    if (Competitions_SVC.RechercherCompetitionParId(competition.Id) is CompetitionInternationale)
                    {
                        Achievements_SVC.AjouterAchievment("MEILLEUR_COACH_COMPETITION_INTERNATIONALE");
                    }
                    else
                    {
                        Achievements_SVC.AjouterAchievment("MEILLEUR_COACH_COMPETITION");
                    }

                    // These two competition ids also unlock one extra achievement.
                    if (competition.Id == 10011 || competition.Id == 10012)
                    {
                        Achievements_SVC.AjouterAchievment("COACH_COMPETITION_JO");
                    }
                }
            }
            catch (Exception ex)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(ex, "RecompensesCoachs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// All individual awards recorded for one coach, as returned by the DAO.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RecherchePalmaresParIdCoach(int id_coach)
        {
            return Recompense_Indiv_DAO.RecherchePalmaresParIdCoach(id_coach);
        }
        /// <summary>
        /// Coach awards filtered by championship, year, matchday, month and periodicity, passed to
        /// the DAO unchanged.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompenses(
            int id_championnat,
            short annee,
            int journee,
            int mois,
            byte periodicite)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesCoachs(
                id_championnat,
                annee,
                journee,
                mois,
                periodicite);
        }

        /// <summary>
        /// Coach awards of one competition for a given periodicity.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompenses(
            int id_competition, byte periodicite)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesCoachs(
                id_competition, periodicite);
        }

        /// <summary>
        /// Coach awards of the phases of a competition for the given phase id.
        /// </summary>
        public static List<RecompenseIndividuelleCoach> RechercherToutesLesRecompensesDesPhasesDeLaCompetition(
            int id_competition,
            int id_phase)
        {
            return Recompense_Indiv_DAO.RechercherToutesLesRecompensesDesPhasesDeLaCompetitionCoach(
                id_competition,
                id_phase);
        }

    }
}
