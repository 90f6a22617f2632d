/*
 * Builds the calendar of a national knockout cup phase and ranks its teams once play ends.
 * CreerCalendrierPhase passes the start marker 150 to CreerCalendrierTourSuivant. That call either
 * draws the first round (CreerPremierTour) from the active club teams of the competition's
 * country, or builds the next round (CreerTourSuivant) from the brackets and qualified teams of
 * the round just finished. Every tie is stored as legs with the home side alternating, each leg
 * gets a playoff correspondence row, and series checks and an end-of-round or end-of-phase event
 * are queued. RetournerLeClassementFinalDeLaPhase reads those correspondence rows and results
 * back, round by round, to extend a ranking.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibDAO.Calendriers;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibTRANSVERSE.Helper;
using LibSVC.Outils;

#endregion

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    public class PhaseCoupeNationale : PhaseEliminationServices
    {
        /// <summary>
        /// Builds the phase from a database row; all loading happens in the base class.
        /// </summary>
        public PhaseCoupeNationale(SQLiteDataReader r) : base(r)
        {
        }

        /// <summary>
        /// Builds the phase from explicit settings, forwarded unchanged and in the same order to
        /// the base constructor.
        /// </summary>
        public PhaseCoupeNationale(int id, int id_competition, byte ordre, byte provenance_equipes,
            byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type,
            byte nombre_matchs, byte nombre_equipe_total, byte type_classement,
            byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
            : base(
                id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut,
                type_repartition,
                type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipes_qualifiees,
                nombre_matchs_finale, tour_max)
        {
        }


        /// <summary>
        /// Picks the entrants, pairs them through first-round brackets, persists every leg with its
        /// correspondence row and check events, then queues the event that closes the round or the
        /// phase. The round size is half of Number_Utils.ProchainePuissanceDe2 of the active team
        /// count: if that call gives 32 for 20 active teams, the 16 highest budgets enter and play
        /// 8 ties.
        /// </summary>
        private void CreerPremierTour(Competition competition)
        {
            DateTime date_max;

#pragma warning disable 219
            // A default DateTime is earlier than any match date, so the first persisted leg always
            // replaces it.
            date_max = new DateTime();
#pragma warning restore 219
            try
            {
                int id_competition = competition.Id;
                // Season key written on every correspondence row and used when looking up the next
                // match dates.
                short annee_debut = Calculs.GetAnneeDebut();

                if (_ordre > 0)
                {
                    competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                }

                // Start date shared by every tie of this round; each tie restarts from it.
                DateTime prochaine_date_match = RechercherDateDebutPhase(competition);

                //On rassemble toutes les équipes du championnat concerné
                List<EquipeClub> liste_participants =
                    EquipesClubs_SVC.RechercherToutesLesEquipesDuPaysParCategorieAge(competition.ChampionnatPays,
                        competition.Sexe, competition.CategorieAgeCalendrier)
                        .Where(u => u.IsEquipeActive).OrderByDescending(u => u.Budget).ToList();

                //Dans le cadre d'un système à élimination on évite les 1er tours à 1 seul match
                int nombre_equipes_en_tour = Convert.ToInt32(Number_Utils.ProchainePuissanceDe2(liste_participants.Count) / 2);
                // Entrants are capped at 128, so this round never has more than 64 ties.
                if (nombre_equipes_en_tour > 128)
                {
                    nombre_equipes_en_tour = 128;
                }

                // The list is sorted by descending budget, so Take keeps the richest teams; if
                // there are fewer teams than the round size, all of them stay.
                liste_participants = liste_participants.Take(nombre_equipes_en_tour).ToList();

                //On mixe tout et on obtient une liste aléatoire de tous les participants. 
                Listes_SVC.Shuffle(liste_participants);

                // The round code picked from the team count drives the leg days, the match
                // records, the correspondence rows and the choice of the closing event.
                byte tour = Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(nombre_equipes_en_tour);
                //On commence par créer la phase et tous les matches avec les équipes

                var det_date_match = new DeterminerDateMatch(
                    liste_participants.Select(u => u.IdEquipe).ToList(),
                    -3,
                    14, false);

                int nombre_equipe_max = nombre_equipes_en_tour;

                var cal = new LibDAO.Calendriers.Calendrier_DAO();
                int nb_match = _nombreMatchs;
                int nb_finale = 0;
                // Brackets for a round with no earlier round; PositionEquipePhasePrecedente is a
                // 1-based index into the shuffled entrant list.
                List<CompetitionBracket> liste_brackets =
                    CompetitionBrackets_SVC.GenererBracketsPremierTourSansProvenance(competition.Id, tour, this,
                        nombre_equipe_max);

                // The highest IndexMatch plus one is the tie count. An empty bracket list makes
                // this line throw before anything is persisted, and the outer catch only logs it.
                int derniere_phase_index =
                    liste_brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                // A round with a single tie is the final: it uses the final leg count, and
                // nb_finale = 1 is passed on with the closing event.
                if (derniere_phase_index == 1)
                {
                    nb_match = _nombreMatchsFinale;
                    nb_finale = 1;
                }

                for (int index_quadrant = 0; index_quadrant < derniere_phase_index; index_quadrant++)
                {
                    List<CompetitionBracket> liste_brackets_match =
                        liste_brackets.Where(u => u.IndexMatch == index_quadrant).OrderBy(u => u.Id).ToList();
                    // A tie is scheduled only when exactly two brackets share its index; any other
                    // count is skipped without notice.
                    if (liste_brackets_match != null && liste_brackets_match.Count == 2)
                    {
                        // Copy of the phase start, advanced leg by leg, so every tie's first leg
                        // falls in the same week.
                        DateTime prochaine_date_match2 = prochaine_date_match;

                        // Positions 3 and 7, for example, select shuffled entrants at indexes 2
                        // and 6.
                        EquipeClub equipe1 = liste_participants[liste_brackets_match[0].PositionEquipePhasePrecedente - 1];
                        EquipeClub equipe2 = liste_participants[liste_brackets_match[1].PositionEquipePhasePrecedente - 1];
                        int id_conf = liste_brackets_match[0].IdConference;

                        // Both teams of the tie are told of their qualification before any leg is
                        // created.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe1.IdEquipe);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe2.IdEquipe);

                        var id_equipe_dom1 = 0;
                        var id_equipe_ext1 = 0;
                        var id_equipe_dom2 = 0;
                        var id_equipe_ext2 = 0;
                        // Odd legs are hosted by the first bracket's team and even legs by the
                        // second.
                        id_equipe_dom1 = equipe1.IdEquipe;
                        id_equipe_ext1 = equipe2.IdEquipe;

                        id_equipe_dom2 = equipe2.IdEquipe;
                        id_equipe_ext2 = equipe1.IdEquipe;

                        for (int index_match_dans_playoffs = 1;
                            index_match_dans_playoffs <= nb_match;
                            index_match_dans_playoffs++)
                        {
                            int equipe_dom = id_equipe_dom1;
                            int equipe_ext = id_equipe_ext1;

                            // With 3 legs, equipe1 hosts legs 1 and 3 and equipe2 hosts leg 2.
                            if (index_match_dans_playoffs%2 == 0)
                            {
                                equipe_dom = id_equipe_dom2;
                                equipe_ext = id_equipe_ext2;
                            }

                            // The host is resolved back to its team object so its IdSalle can be
                            // used as the venue.
                            EquipeClub equipe_domicile = equipe2;
                            if (equipe_dom == equipe1.IdEquipe)
                            {
                                equipe_domicile = equipe1;
                            }

                            // Weekday this leg is played on for this round; the empty loop then
                            // walks forward one day at a time until that weekday is reached.
                            var jour_match = RechercherLeJourAuquelSeDisputeLeMatch(index_match_dans_playoffs, 0, 0,
                                tour, prochaine_date_match2.DayOfWeek);
                            for (; prochaine_date_match2.DayOfWeek != jour_match; prochaine_date_match2 = prochaine_date_match2.AddDays(1))
                            {
                            }

                            // _id ties the match to this phase; group 0 is used because
                            // first-round brackets carry no group.
                            var m = new CalendrierMatch(id_competition, equipe_dom, equipe_ext,
                                equipe_domicile.IdSalle, prochaine_date_match2, competition.ChampionnatPays, 0, 0,
                                competition.TypeCompetition, tour, 0, _id, 0);
                            det_date_match.DeterminerDateDuMatch(m);

                            // Keeps the latest leg of the whole round, which dates the closing
                            // event.
                            if (date_max.CompareTo(m.DateDuMatch) < 0)
                            {
                                date_max = m.DateDuMatch;
                            }

                            // IdMatch is read only after persisting, so the correspondence row and
                            // the check event refer to the stored match.
                            LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(m);
                            int id_match = m.IdMatch;
                            // One row per leg, keyed by leg number, tie index, round, season,
                            // conference and phase; RetournerLeClassementFinalDeLaPhase looks
                            // results up by the same tie index and round.
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(id_competition, id_match,
                                (byte)index_match_dans_playoffs, (byte)index_quadrant, tour,
                                annee_debut, id_conf, 0, _id);

                            // With 2 legs the midpoint is 1.0, so only the second leg queues a
                            // check.
                            double nombre_match_milieu_serie_playoffs = nb_match/2d;
                            // The series check is queued only after legs past the midpoint; with 3
                            // legs the midpoint is 1.5, so legs 2 and 3 each queue one. A one-leg
                            // tie queues one after its only leg, as in CreerTourSuivant.
                            if ((index_match_dans_playoffs > nombre_match_milieu_serie_playoffs && nb_match > 1) || nb_match == 1)
                            {
                                // Après le match du milieu, on programme une vérification de la série
                                DateTime date_vf = m.DateDuMatch.AddDays(1);

                                // The check is dated the day after the leg and carries the tie
                                // index, round, match id, conference and phase id.
                                Evenements_SVC.AjouterEvenement(0, date_vf.Day, date_vf.Month, date_vf.Year,
                                    new VerifierPlayoff(), id_competition, index_quadrant, tour, id_match, id_conf,
                                    Id);
                            }

                            // Without configured match days the gap is the phase's _ecartMatchs;
                            // with them it is 1 and RechercherLaProchaineDate works from the leg
                            // number.
                            int nb_jour_entre_matchs = 1;
                            if (_listeJoursDeMatch.Count == 0)
                            {
                                nb_jour_entre_matchs = _ecartMatchs;
                            }

                            // The next leg's date starts from this leg's date, so legs of one tie
                            // keep moving forward.
                            prochaine_date_match2 =
                                RechercherLaProchaineDate(prochaine_date_match2, index_match_dans_playoffs,
                                    annee_debut, tour, nb_jour_entre_matchs);
                        } //fin de boucle par match
                    }
                } //Fin de boucle par affrontement


                //On fait revenir les équipes en début de première phase
                FaireRevenirLesEquipesClubsDeVacances(competition,
                    liste_participants.Select(u => u.IdEquipe).ToList(), prochaine_date_match);

                // The closing event fires the day after the round's latest leg.
                date_max = date_max.AddDays(1);
                // 200 from RechercherTourSuivant means there is no further round, and a non-zero
                // TourMax stops the phase earlier, so either case ends the phase instead of just
                // this round.
                byte tour_suivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour);
                if (tour_suivant == 200 || (TourMax > 0 && tour_suivant > TourMax))
                {
                    // C'est le dernier tour
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year, new FinPhase(),
                        id_competition, Id, 0, 0, 0, 0, 0, 0, nb_finale);
                }
                else
                {
                    // The closing event carries the finished round so the next round can be built
                    // from it.
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinTourPhase(), id_competition, tour, Id, 0, 0, 0, 0, 0, nb_finale);
                }

                // Records the competition's progress at this phase's order.
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception e)
            {
                // Failures are logged, not rethrown; legs already persisted before the error stay
                // stored.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Builds round tour from the winners of ancien_tour. Teams come from the stored brackets
        /// of that round, or from default brackets when none exist, and are resolved through the
        /// phase at index _ordre - 1. Legs, correspondence rows, checks and the closing event
        /// follow the same rules as the first round, with groups added.
        /// </summary>
        private void CreerTourSuivant(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {
                short annee_debut = Calculs.GetAnneeDebut();
                // Earlier phase used to resolve the qualified teams and their ranking.
                PhaseCompetition p_bracket = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));

                DateTime date_max = new DateTime();
                int id_competition = competition.Id;
                // Number of ties in each group for this round; a value of 1 marks the final.
                int nb_match_dans_groupe = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nb_match = _nombreMatchs;
                int nb_finale = 0;

                // on recherche la date du premier match
                DateTime date_prochain_match = Partie_Memoire.DateActuelle.AddDays(1);

                for (; date_prochain_match.DayOfWeek != DayOfWeek.Monday;
                    date_prochain_match = date_prochain_match.AddDays(1))
                {
                }

                // Adjusts that Monday through the base date lookup using the finished round, with
                // leg 0 and no gap.
                date_prochain_match = RechercherLaProchaineDate(date_prochain_match, 0, annee_debut, ancien_tour, 0);

                //On détermine les différents groupes qui vont s'affronter
                List<GroupeBrackets<byte, List<CompetitionBracket>>> liste_groupe =
                    _listeBrackets.Where(u => u.Tour == tour)
                        .GroupBy(u => u.IdGroupe)
                        .Select(u => new GroupeBrackets<byte, List<CompetitionBracket>>(u.Key, u.ToList()))
                        .ToList();

                // ToList never yields null, so an empty list is what triggers generation of
                // default brackets from the earlier phase.
                if (liste_groupe == null || liste_groupe.Count == 0)
                {
                    liste_groupe =
                        CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this,
                            p_bracket, nb_match_dans_groupe, ancien_tour)
                            .GroupBy(u => u.IdGroupe)
                            .Select(u => new GroupeBrackets<byte, List<CompetitionBracket>>(u.Key, u.ToList()))
                            .ToList();
                }

                // Built with no team ids, unlike the first round.
                var det_date_match = new DeterminerDateMatch(new List<int>(), -3,
                    15, false);

                for (int index_groupe = 0; index_groupe < liste_groupe.Count; index_groupe++)
                {
                    List<CompetitionBracket> liste_brackets = liste_groupe[index_groupe].Liste;
                    byte id_groupe = liste_groupe[index_groupe].Groupe;
                    // Once any group has a single tie, the final leg count and nb_finale stay set
                    // for the rest of the round.
                    if (nb_match_dans_groupe == 1)
                    {
                        nb_match = _nombreMatchsFinale;
                        nb_finale = 1;
                    }
                    var index_match = 0;
                    // The round is reread from the group's first bracket, and the value left after
                    // the last group decides the closing event.
                    tour = liste_brackets[0].Tour;
                    // index_match advances even for skipped ties, so tie indexes match the bracket
                    // indexes.
                    while (index_match < nb_match_dans_groupe)
                    {
                        List<CompetitionBracket> liste_brackets_match =
                            liste_brackets.Where(u => u.IndexMatch == index_match).OrderBy(u => u.Id).ToList();
                        if (liste_brackets_match != null && liste_brackets_match.Count == 2)
                        {
                            // Resolves the team that qualified out of each bracket through the
                            // earlier phase and season.
                            int id_equipe1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this,
                                liste_brackets_match[0],
                                p_bracket, annee_debut, new List<int>());
                            int id_equipe2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this,
                                liste_brackets_match[1],
                                p_bracket, annee_debut, new List<int>());

                            Equipe equipe1 = Equipes_SVC.RechercherEquipeParId(id_equipe1);
                            Equipe equipe2 = Equipes_SVC.RechercherEquipeParId(id_equipe2);
                            int id_conf = liste_brackets_match[0].IdConference;
                            DateTime prochaine_date_match = date_prochain_match;
                            // Rankings in the earlier phase decide the first host: with rankings 3
                            // and 5, equipe1 hosts legs 1 and 3. Equal rankings hand the first leg
                            // to equipe2.
                            var classement1 = Classements_SVC.RechercherClassementEquipe(p_bracket, id_equipe1,
                                annee_debut);
                            var classement2 = Classements_SVC.RechercherClassementEquipe(p_bracket, id_equipe2,
                                annee_debut);

                            var id_equipe_dom2 = 0;
                            var id_equipe_ext2 = 0;
                            var id_equipe_dom1 = 0;
                            var id_equipe_ext1 = 0;

                            if (classement1 < classement2)
                            {
                                id_equipe_dom1 = id_equipe1;
                                id_equipe_ext1 = id_equipe2;

                                id_equipe_dom2 = id_equipe2;
                                id_equipe_ext2 = id_equipe1;
                            }
                            else
                            {
                                id_equipe_dom1 = id_equipe2;
                                id_equipe_ext1 = id_equipe1;

                                id_equipe_dom2 = id_equipe1;
                                id_equipe_ext2 = id_equipe2;
                            }

                            for (int index_match_dans_playoffs = 1;
                                index_match_dans_playoffs <= nb_match;
                                index_match_dans_playoffs++)
                            {
                                int equipe_dom = id_equipe_dom1;
                                int equipe_ext = id_equipe_ext1;
                                if (index_match_dans_playoffs%2 == 0)
                                {
                                    equipe_dom = id_equipe_dom2;
                                    equipe_ext = id_equipe_ext2;
                                }

                                // Only club teams have a venue; any other host type gives venue 0
                                // below.
                                Equipe equipe_domicile = equipe2;
                                if (equipe_dom == equipe1.IdEquipe)
                                {
                                    equipe_domicile = equipe1;
                                }

                                var jour_match = RechercherLeJourAuquelSeDisputeLeMatch(index_match_dans_playoffs,
                                    0, 0, tour,
                                    prochaine_date_match.DayOfWeek);
                                for (;
                                    prochaine_date_match.DayOfWeek != jour_match;
                                    prochaine_date_match =
                                        prochaine_date_match.AddDays(1))
                                {
                                }

                                // Unlike the first round, the group id is stored on the match.
                                var m = new CalendrierMatch(id_competition, equipe_dom, equipe_ext,
                                    equipe_domicile is EquipeClub ? ((EquipeClub)equipe_domicile).IdSalle : 0,
                                    prochaine_date_match, competition.ChampionnatPays, 0, 0,
                                    competition.TypeCompetition, tour, 0, _id, id_groupe);
                                det_date_match.DeterminerDateDuMatch(m);

                                if (date_max.CompareTo(m.DateDuMatch) < 0)
                                {
                                    date_max = m.DateDuMatch;
                                }

                                LibDAO.Calendriers.Calendrier_DAO.PersisterUnMatch(m);
                                int id_match = m.IdMatch;
                                // The correspondence row also carries the group id.
                                Calendrier_SVC.AjouterPlayoffsCorrespondance(id_competition, id_match,
                                    (byte)index_match_dans_playoffs, (byte)index_match, tour,
                                    annee_debut, id_conf, id_groupe, _id);

                                // Same check rule as the first round: after legs past the
                                // midpoint, or after a single leg.
                                double nombre_match_milieu_serie_playoffs = nb_match / 2d;
                                if ((index_match_dans_playoffs > nombre_match_milieu_serie_playoffs && nb_match > 1) || nb_match == 1)
                                {
                                    // Après le match du milieu, on programme une vérification de la série
                                    DateTime date_vf = m.DateDuMatch.AddDays(1);

                                    // Unlike the first round, the check also carries the group and
                                    // the final flag.
                                    Evenements_SVC.AjouterEvenement(0, date_vf.Day, date_vf.Month, date_vf.Year,
                                        new VerifierPlayoff(), id_competition, index_match, tour, id_match, id_conf,
                                        Id, id_groupe, 0, nb_finale);
                                }

                                // Same gap rule as the first round.
                                int nb_jour_entre_matchs = 1;
                                if (_listeJoursDeMatch.Count == 0)
                                {
                                    nb_jour_entre_matchs = _ecartMatchs;
                                }

                                prochaine_date_match =
                                    RechercherLaProchaineDate(prochaine_date_match, index_match_dans_playoffs,
                                        annee_debut, tour, nb_jour_entre_matchs);
                            } //fin de boucle par match
                        }
                        // Moves on even when the tie had no valid pair of brackets.
                        index_match++;
                    }
                }

                // Closing event rules are the same as in the first round.
                date_max = date_max.AddDays(1);
                byte tour_suivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour);
                if (tour_suivant == 200 || (TourMax > 0 && tour_suivant > TourMax))
                {
                    // C'est le dernier tour
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year, new FinPhase(),
                        id_competition, Id, 0, 0, 0, 0, 0, 0, nb_finale);
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(0, date_max.Day, date_max.Month, date_max.Year,
                        new FinTourPhase(), id_competition, tour, Id, 0, 0, 0, 0, 0, nb_finale);
                }

                // Records progress at this phase's order once the round is scheduled.
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; legs persisted before the failure remain.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// 150 is the marker that CreerCalendrierTourSuivant reads as the start of the phase.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// Dispatches on the finished round: the 150 marker starts the phase, and any other value
        /// builds the round after it unless none follows.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine,
            int id_conference)
        {
            try
            {
                // The 150 marker means no round has been played yet.
                if (tour_termine == 150)
                {
                    // Ici on démarre la phase, on cherche les équipes participantes
                    CreerPremierTour(competition);
                }
                else
                {
                    // La phase est déjà commencée, on calcule le tour suivant
                    byte tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    // On vérifie qu'il existe un tour suivant
                    if (tour != 200)
                    {
                        // La phase n'est pas complètement terminée, on créé le tour suivant
                        if (TourMax == 0 || tour <= _tourMax)
                        {
                            // The finished round is passed along so dates can be derived from it.
                            CreerTourSuivant(competition, tour, tour_termine);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from either branch are logged here, not rethrown.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        //A partir du classement déjà issu de la dernière phase, on rajoute les équipes restantes suivant leur classement
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                // Item2 decides at the end whether the current connection is reset.
                DatabaseInfos id_connexion = Connexion_Bdd.getCurrentSQLiteConnection();
                int id_competition = _idCompetition;
                short annee_debut = Calculs.GetAnneeDebut();
                // Walks rounds downward from 80. The loop ends when the round drops to 10 or
                // below, or when no earlier round exists.
                byte tour = 80;
                while (tour > 10)
                {
                    // One slot per tie; ties that were never found keep id 0 and are ignored
                    // later.
                    int nb_match = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                    int indexMatch = 0;
                    int[] equipe_gagnante = new int[nb_match];
                    int[] equipe_perdante = new int[nb_match];
                    while (indexMatch < nb_match)
                    {
                        // Returns every played leg of one tie, limited to legs that have a result.
                        using (
                            var commandScore =
                                new SQLiteCommand(
                                    "SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score  FROM " +
                                    "DYN_playoff_correspondance, DYN_resultat, DYN_calendrier WHERE " +
                                    "DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND " +
                                    "DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition" +
                                    " AND DYN_playoff_correspondance.id_phase=@id_phase" +
                                    "  AND DYN_playoff_correspondance.tour=@tour" +
                                    " AND DYN_playoff_correspondance.annee=@annee" +
                                    " AND DYN_playoff_correspondance.index_match=@index_match",
                                    id_connexion.Item1))
                        {
                            commandScore.Parameters.AddWithValue("@id_competition", id_competition);
                            commandScore.Parameters.AddWithValue("@id_phase", Id);
                            commandScore.Parameters.AddWithValue("@tour", tour);
                            commandScore.Parameters.AddWithValue("@annee", annee_debut);
                            commandScore.Parameters.AddWithValue("@index_match", indexMatch);

                            using (SQLiteDataReader r = commandScore.ExecuteReader())
                            {
                                int score_victoire_home = 0;
                                int score_victoire_away = 0;
                                var id_equipes = new[] { 0, 0 };
                                int nb_match_resultat = 0;
                                int nb_point_home = 0;
                                int nb_point_away = 0;

                                while (r.Read())
                                {
                                    // The first leg fixes slot 0 as its home team and slot 1 as
                                    // its away team for the whole tie.
                                    if (nb_match_resultat == 0)
                                    {
                                        id_equipes[0] = Convert.ToInt32(r["equipe_home"]);
                                        id_equipes[1] = Convert.ToInt32(r["equipe_away"]);
                                    }
                                    int nb_point_home_inter = Convert.ToInt32(r["home_score"]);
                                    int nb_point_away_inter = Convert.ToInt32(r["away_score"]);

                                    // Wins and points are counted per slot, not per home side.
                                    // Legs slot 0 home 80-70 then slot 1 home 75-72 give slot 0
                                    // 152 points and slot 1 145, with one win each.
                                    if (nb_point_home_inter > nb_point_away_inter)
                                    {
                                        if (id_equipes[0] == Convert.ToInt32(r["equipe_home"]))
                                        {
                                            score_victoire_home++;
                                            nb_point_home += nb_point_home_inter;
                                            nb_point_away += nb_point_away_inter;
                                        }
                                        else
                                        {
                                            score_victoire_away++;
                                            nb_point_home += nb_point_away_inter;
                                            nb_point_away += nb_point_home_inter;
                                        }
                                    }
                                    else
                                    {
                                        // A drawn leg falls in this branch, so it counts as a win
                                        // for that leg's away team.
                                        if (id_equipes[1] == Convert.ToInt32(r["equipe_away"]))
                                        {
                                            score_victoire_away++;
                                            nb_point_home += nb_point_home_inter;
                                            nb_point_away += nb_point_away_inter;
                                        }
                                        else
                                        {
                                            score_victoire_home++;
                                            nb_point_home += nb_point_away_inter;
                                            nb_point_away += nb_point_home_inter;
                                        }
                                    }
                                    nb_match_resultat++;
                                }
                                r.Close();
                                // A two-leg tie is decided on summed points, as VerifierPlay
                                // settles it; other ties on legs won. Equal points or equal wins
                                // always go to slot 1.
                                if (nb_match_resultat == 2)
                                {
                                    // Nb match pair, on voit par rapport aux scores des 2 mathcs
                                    if (nb_point_home > nb_point_away)
                                    {
                                        equipe_gagnante[indexMatch] = id_equipes[0];
                                        equipe_perdante[indexMatch] = id_equipes[1];
                                    }
                                    else
                                    {
                                        equipe_gagnante[indexMatch] = id_equipes[1];
                                        equipe_perdante[indexMatch] = id_equipes[0];
                                    }
                                }
                                else
                                {
                                    if (score_victoire_home > score_victoire_away)
                                    {
                                        equipe_gagnante[indexMatch] = id_equipes[0];
                                        equipe_perdante[indexMatch] = id_equipes[1];
                                    }
                                    else
                                    {
                                        equipe_gagnante[indexMatch] = id_equipes[1];
                                        equipe_perdante[indexMatch] = id_equipes[0];
                                    }
                                }
                                indexMatch++;
                                // A tie with no played legs ends the scan of this round, and later
                                // tie indexes are not read.
                                if (id_equipes[0] == 0 && id_equipes[1] == 0)
                                {
                                    indexMatch = nb_match;
                                }
                            }
                        }
                    }
                    // Only a round of one tie adds its winner, placed ahead of that round's loser.
                    if (nb_match == 1)
                    {
                        if (equipe_gagnante[0] != 0 && !classement.Contains(equipe_gagnante[0]))
                        {
                            classement.Add(equipe_gagnante[0]);
                        }
                    }
                    // Losers are appended in tie order, skipping 0 and teams already ranked, so
                    // teams reached earlier in the downward walk rank higher.
                    for (int index = 0; index < equipe_perdante.Length; index++)
                    {
                        if ((equipe_perdante[index] > 0 &&
                             (!classement.Contains(equipe_perdante[index]))))
                        {
                            classement.Add(equipe_perdante[index]);
                        }
                    }

                    // An unchanged value means there is no earlier round, and 0 ends the loop.
                    byte tour_precedent = Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);
                    if (tour_precedent != tour)
                    {
                        tour = tour_precedent;
                    }
                    else
                    {
                        tour = 0;
                    }
                }
                // Only a connection flagged by Item2 is reset.
                if (id_connexion.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception e)
            {
                // On error the ranking built so far is still returned; the caller's list is
                // extended in place.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return classement;
        }

        #region accesseurs

        /// <summary>
        /// A forced name, when set, wins over the localized default.
        /// </summary>
        public override string NomPhase
        {
            get
            {
                if (NomPhaseForce.Length > 0)
                {
                    return NomPhaseForce;
                }
                return Localisation.GetStringFromResources("TOUR_ELIMINATOIRE");
            }
        }
        /// <summary>
        /// Describes the leg count of a tie, and adds a line for the final when it differs. With 3
        /// legs and a one-leg final: the FORMAT_X text with 3, then a line break and
        /// FORMAT_1_FINALE.
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                string retour = string.Empty;

                if (_nombreMatchs == 1)
                {
                    retour = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1");
                }
                else if (_nombreMatchs == 2)
                {
                    retour = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2");
                }
                else
                {
                    retour = Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X").Replace("#nb",
                        _nombreMatchs.ToString());
                }

                if(_nombreMatchs != _nombreMatchsFinale)
                {
                    // The final line appears only when the phase has no round limit or its limit
                    // is 80.
                    if (_tourMax == 0 || _tourMax == 80)
                    {
                        retour += "<BR> ";

                        if (_nombreMatchsFinale == 1)
                        {
                            retour += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_1_FINALE");
                        }
                        else if (_nombreMatchsFinale == 2)
                        {
                            retour += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_2_FINALE");
                        }
                        else
                        {
                            retour += Localisation.GetStringFromResources("PHASE_PLAYOFFS_FORMAT_X_FINALE")
                                .Replace("#nb", _nombreMatchsFinale.ToString());
                        }
                    }
                }

                return retour;
            }
        }

        #endregion
    }
}
