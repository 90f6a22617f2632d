/*
 * Builds the schedule and the final ranking of an elimination phase that starts with a First Four
 * round and continues with a bracket tournament. CreerCalendrierPhase passes the value 150, which
 * sends the first call to CreerFirstFour. Each later call gets a finished round and asks
 * Calendrier_CONSTANTES for the next one: 20 builds the first tournament round, 200 builds
 * nothing, and any other value builds a later round. Every round builder follows the same steps.
 * It reads the brackets, resolves the two teams of each pairing, creates the games with
 * alternating order, and persists them with their playoff correspondence rows. It then queues
 * VerifierPlayoff events and one closing round or phase event. The field comes from conference
 * standings ranked by RPI: the conference winners plus the best other teams, up to 68.
 * RetournerLeClassementFinalDeLaPhase walks the rounds backwards from 80 and rebuilds the ranking
 * from the stored results.
 */
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Competitions;
using LibDAO.Calendriers;
using LibLOCA;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibMEMOIRE.Partie;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Evenements;
using LibSVC.Equipes;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Relies on inherited state (_id, _ordre, _idCompetition, _listeBrackets, _nombreMatchs,
    /// _nombreMatchsFinale, _nombreEquipesTotal) and on base helpers such as
    /// RechercherDateDebutPhase. The previous phase (Ordre - 1) is read as the conference playoffs,
    /// and the one before it (Ordre - 2) as the regular season.
    /// </summary>
    public class PhaseFinaleNCAA : PhasePlayoffs
    {

        /// <summary>
        /// All reading of the data row is left to PhasePlayoffs; nothing specific to this phase is
        /// loaded here.
        /// </summary>
        public PhaseFinaleNCAA(SQLiteDataReader r) : base(r)
        {

        }

        /// <summary>
        /// 150 is the value CreerCalendrierTourSuivant treats as "no round played yet", so the
        /// first scheduling call always creates the First Four. The conference argument is not used
        /// by this phase.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition)
        {
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// Each exception is logged and swallowed, so the caller always sees a normal return, even
        /// if some games were already persisted before the failure. id_conference is ignored.
        /// </summary>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                if (tour_termine == 150)
                {
                    CreerFirstFour(competition);
                }
                else
                {
                    // The next round comes from the constants table rather than from the brackets.
                    // 20 is the first round of the main tournament, and 200 means nothing follows.
                    // In that case no games are created, because the final round has already
                    // queued the FinPhase event.
                    byte tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);
                    if (tour == 20)
                    {
                        CreerPremierTourTournoiFinal(competition);
                    }
                    else
                    {
                        if (tour != 200)
                        {
                            CreerTourSuivantTournoiFinal(competition, tour, tour_termine);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Rebuilds the phase ranking from stored results and appends it to the list it is given.
        /// It starts at round 80 and keeps going while EstCeQueLeTourEstPosterieur(tour, 10, true)
        /// holds. For each round it reads every match index in turn and counts series wins per
        /// side, then adds the champion (only for a one-match round) and each loser. It then steps
        /// back to the previous round. As a result the champion comes first, then the runner-up,
        /// then the losers of each earlier round in index order.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                LibBDD.DatabaseInfos connexion = LibBDD.Connexion_Bdd.getCurrentSQLiteConnection();
                int id_competition = _idCompetition;
                short annee = Calculs.GetAnneeDebut();

                // 80 is the round whose single match is checked first. Because of that, the
                // nombre_matchs == 1 branch below fires on the first pass.
                byte tour = 80;

                while (Calendrier_CONSTANTES.EstCeQueLeTourEstPosterieur(tour, 10, true))
                {
                    int nombre_matchs = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                    int index_match = 0;

                    // Both arrays are sized from the constants table. A slot stays 0 if its index
                    // is never read, and zeros are skipped when the ranking is filled.
                    int[] equipes_gagnantes = new int[nombre_matchs];
                    int[] equipes_perdantes = new int[nombre_matchs];

                    while (index_match < nombre_matchs)
                    {
                        // Fetches every game of one series (same competition, round, season, phase
                        // and index_match) that already has a row in DYN_resultat. The rows come
                        // with the two teams of each game and its score.
                        string requete = "SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away," +
                        "DYN_playoff_correspondance.id_match," +
                        "DYN_resultat.home_score, DYN_resultat.away_score " +

                        " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier" +
                        " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match" +
                        " AND DYN_playoff_correspondance.id_match" +
                        " IN (SELECT id_match FROM DYN_resultat)" +

                        " AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match" +

                        " AND DYN_playoff_correspondance.id_competition=@id_competition" +
                        " AND DYN_playoff_correspondance.tour=@tour" +
                        " AND DYN_playoff_correspondance.annee=@annee" +
                        " AND DYN_playoff_correspondance.id_phase=@id_phase" +
                        " AND DYN_playoff_correspondance.index_match=@index_match";

                        using (SQLiteCommand cmd = new SQLiteCommand(requete, connexion.Item1))
                        {
                            cmd.Parameters.AddWithValue("@id_competition", id_competition);
                            cmd.Parameters.AddWithValue("@tour", (int)tour);
                            cmd.Parameters.AddWithValue("@annee", (int)annee);
                            cmd.Parameters.AddWithValue("@id_phase", _id);
                            cmd.Parameters.AddWithValue("@index_match", index_match);

                            using (SQLiteDataReader r = cmd.ExecuteReader())
                            {
                                int home_score_saison = 0;

                                int away_score_saison = 0;

                                int[] equipes_match = new int[2];

                                int i = 0;
                                while (r.Read())
                                {
                                    // The first row fixes the team pair: slot 0 is that game's
                                    // home team and slot 1 its away team. Later rows may list the
                                    // teams the other way round, and the checks below map each win
                                    // back onto this fixed pair.
                                    if (i == 0)
                                    {
                                        equipes_match[0] = System.Convert.ToInt32(r["equipe_home"]);
                                        equipes_match[1] = System.Convert.ToInt32(r["equipe_away"]);
                                    }
                                    int home_score = System.Convert.ToInt32(r["home_score"]);
                                    int away_score = System.Convert.ToInt32(r["away_score"]);

                                    // A home win goes to slot 0 if that slot's team is at home in
                                    // this row, and to slot 1 otherwise. Any other score,
                                    // including a tie, is counted as an away win and mapped the
                                    // same way. For example, with A at home in game 1 and B at
                                    // home in game 2: A wins game 1 1–0, B wins game 2, and A wins
                                    // game 3 away. That gives A 2 and B 1.
                                    if (home_score > away_score)
                                    {
                                        if (equipes_match[0] == System.Convert.ToInt32(r["equipe_home"]))
                                        {
                                            home_score_saison++;
                                        }
                                        else
                                        {
                                            away_score_saison++;
                                        }
                                    }
                                    else
                                    {
                                        if (equipes_match[1] == System.Convert.ToInt32(r["equipe_away"]))
                                        {
                                            away_score_saison++;
                                        }
                                        else
                                        {
                                            home_score_saison++;
                                        }
                                    }
                                    i++;
                                }
                                r.Close();

                                // An equal count, including 0–0 when no rows came back, makes slot
                                // 1 the winner. With no rows both slots are 0, so zeros are stored
                                // and then skipped.
                                if (home_score_saison > away_score_saison)
                                {
                                    equipes_gagnantes[index_match] = equipes_match[0];
                                    equipes_perdantes[index_match] = equipes_match[1];
                                }
                                else
                                {
                                    equipes_gagnantes[index_match] = equipes_match[1];
                                    equipes_perdantes[index_match] = equipes_match[0];
                                }

                                index_match++;
                                // A series with no team at all means no later index of this round
                                // has been played either. Jumping index_match to the end stops
                                // reading this round.
                                if (equipes_match[0] == 0 && equipes_match[1] == 0)
                                {
                                    index_match = nombre_matchs;
                                }
                            }
                        }
                    }
                    // Only a one-match round adds its winner. Without this the champion, who never
                    // loses, would be missing from the ranking.
                    if (nombre_matchs == 1)
                    {
                        if (equipes_gagnantes[0] != 0)
                        {
                            classement.Add(equipes_gagnantes[0]);
                        }
                    }

                    for (int j = 0; j < equipes_perdantes.Length; j++)
                    {
                        if (equipes_perdantes[j] > 0)
                        {
                            classement.Add(equipes_perdantes[j]);
                        }
                    }

                    // If RechercherTourPrecedent returns the same round, tour becomes 0 and the
                    // while condition is tested on 0. Otherwise the walk moves to the earlier
                    // round.
                    byte tour_ = Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);
                    if (tour_ != tour)
                    {
                        tour = tour_;
                    }
                    else
                    {
                        tour = 0;
                    }
                }
                // Item2 of the connection info decides whether the shared SQLite connection is
                // reset after the walk. This step is skipped when an exception jumps to the catch
                // block.
                if (connexion.Item2)
                {
                    LibBDD.Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // The list passed in is extended in place and returned. After an error it holds
            // whatever was appended before the failure.
            return classement;
        }

        /// <summary>
        /// Permet de créer le premier tour du tournoi final
        /// </summary>
        /// <param name="competition"></param>
        public void CreerPremierTourTournoiFinal(Competition competition)
        {
            // Creates the games of tour 20, the first round after the First Four. These pairings
            // mix directly seeded teams with First Four winners.
            try
            {
                DateTime maximum_date_match = new DateTime();
                int id_competition = competition.Id;
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                int nombre_equipes = _nombreEquipesTotal;
                int nombre_matchs = _nombreMatchs;

                // The phase start date is moved forward to the next Tuesday, Thursday or Saturday,
                // the only days used for games here. A Wednesday start becomes Thursday.
                DateTime date_en_cours = RechercherDateDebutPhase(competition);
                while (date_en_cours.DayOfWeek != DayOfWeek.Saturday
                        && date_en_cours.DayOfWeek != DayOfWeek.Tuesday
                        && date_en_cours.DayOfWeek != DayOfWeek.Thursday)
                {
                    date_en_cours = date_en_cours.AddDays(1);
                }
                int index_match = 0;
                byte tour = 20;

                // Brackets stored for tour 20 take priority. Default ones are generated only when
                // none exist for that round.
                List<CompetitionBracket> _brackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if (_brackets == null || _brackets.Count == 0)
                {
                    _brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phasePrecedente, NombreEquipesTotal);
                }

                // The number of pairings is the highest IndexMatch plus one, so indexes are
                // expected to run from 0 upward. If the bracket list is empty, FirstOrDefault
                // returns null and the exception lands in the catch.
                int nombre_matchs_total = _brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                // From here on, tour is taken from the brackets themselves. That is the value
                // stored on the games and events.
                tour = _brackets[0].Tour;
                // Only list [2] is passed on below: the qualified teams that are not in the First
                // Four, by descending RPI. Type 0 brackets index it by position, and type 1
                // brackets take a First Four winner instead.
                List<ClassementConferenceNCAA>[] _equipes = RechercherLesEquipesQualifieesPourleTournoiFinal(competition);

                // A single date helper is shared by every game of the round. It runs on each match
                // after the nominal date is set and may move DateDuMatch.
                DeterminerDateMatch determinateurDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                while (index_match < nombre_matchs_total)
                {
                    List<CompetitionBracket> bracketsMatch = _brackets.Where(u => u.IndexMatch == index_match).OrderBy(u => u.Id).ToList();
                    // A pairing is built only when exactly two brackets share the index. Any other
                    // count skips that index without error.
                    if (bracketsMatch != null && bracketsMatch.Count == 2)
                    {
                        DateTime date_courante = date_en_cours;
                        int id_equipe_1 = RechercherIdEquipeQualifieeTournoiFinal(bracketsMatch[0], phasePrecedente, annee, _equipes[2]);
                        int id_equipe_2 = RechercherIdEquipeQualifieeTournoiFinal(bracketsMatch[1], phasePrecedente, annee, _equipes[2]);

                        Equipe equipe1 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe_1);
                        Equipe equipe2 = LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(id_equipe_2);

                        // A qualification email goes out for both teams of each pairing.
                        // CreerTourSuivantTournoiFinal and CreerFirstFour send no such emails.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, id_equipe_1);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, id_equipe_2);

                        short index_playoffsurvivant_1 = bracketsMatch[0].PositionEquipePhasePrecedente;
                        int index_playoffsurvivant_2 = bracketsMatch[1].PositionEquipePhasePrecedente;

                        int index_equipe_perdante_impair = 0;
                        int index_equipe_gagnante_impair = 0;

                        int index_equipe_perdante_pair = 0;
                        int index_equipe_gagnante_pair = 0;

                        // equipe 1 => le gagnant au premier tour du tournoi final
                        // equipe 2 => le perdant au premier tour du tournoi final
                        // le playoffs survivant 1 à toujours moins de chance que le playoffs survivant 2 de se qualifier
                        if (index_playoffsurvivant_1 < index_playoffsurvivant_2)
                        {
                            index_equipe_gagnante_impair = id_equipe_1;
                            index_equipe_perdante_impair = id_equipe_2;

                            // matchs alterné au tour final
                            index_equipe_gagnante_pair = id_equipe_2;
                            index_equipe_perdante_pair = id_equipe_1;
                        }
                        else
                        {
                            index_equipe_gagnante_impair = id_equipe_2;
                            index_equipe_perdante_impair = id_equipe_1;

                            // matchs alterné au tour final
                            index_equipe_gagnante_pair = id_equipe_1;
                            index_equipe_perdante_pair = id_equipe_2;
                        }


                        // Builds nombre_matchs games for this pairing. Game i is the game number
                        // stored in the playoff correspondence row.
                        for (int i = 1; i <= nombre_matchs; i++)
                        {
                            int id_equipeA_ = index_equipe_gagnante_impair;
                            int id_equipeB_ = index_equipe_perdante_impair;

                            if (i % 2 == 0) // pair
                            {
                                id_equipeA_ = index_equipe_gagnante_pair;
                                id_equipeB_ = index_equipe_perdante_pair;
                            }

                            // The venue comes from whichever of the two loaded teams matches
                            // id_equipeA_. If that team is not an EquipeClub, the venue is 0.
                            Equipe equipeB = equipe2;
                            if (id_equipeA_ == equipe1.IdEquipe)
                            {
                                equipeB = equipe1;
                            }

                            // Date du match
                            while (date_courante.DayOfWeek != DayOfWeek.Tuesday
                                && date_courante.DayOfWeek != DayOfWeek.Thursday
                                && date_courante.DayOfWeek != DayOfWeek.Saturday)
                            {
                                date_courante = date_courante.AddDays(1);
                            }

                            DateTime date_du_match = date_courante;

                            // Création du match niveau MÉTIER
                            CalendrierMatch match = new CalendrierMatch(
                                    id_competition,
                                    id_equipeA_,
                                    id_equipeB_,
                                    equipeB is EquipeClub ? ((EquipeClub)equipeB).IdSalle : 0,
                                    date_du_match,
                                    competition.ChampionnatPays,
                                    0,
                                    0,
                                    competition.TypeCompetition,
                                    tour,
                                    0,
                                    _id,
                                    0);

                            // Choix de la date du match niveau MÉTIER
                            determinateurDateMatch.DeterminerDateDuMatch(match);

                            // Tracks the latest date actually chosen by the helper. The
                            // end-of-round event is placed one day after it.
                            if (maximum_date_match.CompareTo(match.DateDuMatch) < 0)
                            {
                                maximum_date_match = match.DateDuMatch;
                            }

                            // Création du match niveau BASE DE DONNEES
                            Calendrier_DAO.PersisterUnMatch(match);
                            // IdMatch is read after PersisterUnMatch. The correspondence row and
                            // events below use it to link back to the stored game.
                            int id_match = match.IdMatch;

                            LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(
                            id_competition, id_match, (byte)i, (byte)index_match, tour, annee, 0, 0, _id);

                            // Evenement de qualification au tour suivant
                            double test3 = nombre_matchs / 2;
                            if (i > test3 && nombre_matchs > 1 || nombre_matchs == 1)
                            {
                                // The series check is dated the day after the game's final date,
                                // so it runs once that game can have a result.
                                DateTime date_prochain_tour = match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(
                                            0, date_prochain_tour.Day, date_prochain_tour.Month, date_prochain_tour.Year,
                                            new VerifierPlayoff(),
                                            id_competition, index_match, tour,
                                            id_match, 0,
                                            _id,
                                            0, 0, 0,
                                            "");
                            }

                            date_courante = date_courante.AddDays(1);
                        }
                    }

                    index_match++;
                }

                // Mise à j du calendrier de la compétition pour les YA
                maximum_date_match = maximum_date_match.AddDays(1);

                // FinTourPhase is queued the day after the last game of the round. It carries the
                // round and the phase id, which are what lead to the next
                // CreerCalendrierTourSuivant call.
                Evenements_SVC.AjouterEvenement(
                0, maximum_date_match.Day, maximum_date_match.Month, maximum_date_match.Year,
                new FinTourPhase(),
                id_competition, tour,
                Id, 0,
                0, 0,
                0, 0, 0,
                "");

                // The competition's progress is set to this phase's Ordre once the round is
                // scheduled.
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Permet de créer un tour suivant
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="tour"></param>
        /// <param name="ancien_tour"></param>
        public void CreerTourSuivantTournoiFinal(Competition competition, byte tour, byte ancien_tour)
        {
            // Creates a later round from the winners of the previous one. It runs the same steps
            // as the first round, with three differences: it starts from the current game date,
            // the game order comes from standings, and the final has its own series length.
            try
            {
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                DateTime maximum_date_match = new DateTime();
                int id_competition = competition.Id;
                // For this round, the number of pairings comes from the constants table, not from
                // the brackets.
                int nombre_matchs_total_du_tour = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nombre_matchs_par_confrontation = _nombreMatchs;
                int flag_4th_place_game = 0;


                // Scheduling starts from the current in-game date instead of the phase start,
                // because the previous round has just finished.
                DateTime date_en_cours = Partie_Memoire.DateActuelle;
                while (date_en_cours.DayOfWeek != DayOfWeek.Saturday
                        && date_en_cours.DayOfWeek != DayOfWeek.Tuesday
                        && date_en_cours.DayOfWeek != DayOfWeek.Thursday)
                {
                    date_en_cours = date_en_cours.AddDays(1);
                }
                int index_match = 0;

                List<CompetitionBracket> _brackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                // Default brackets for a later round are built from the finished round
                // (ancien_tour) and the expected number of pairings.
                if (_brackets == null || _brackets.Count == 0)
                {
                    _brackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phasePrecedente, nombre_matchs_total_du_tour, ancien_tour);
                }

                // Cas spécial de la finale
                if (nombre_matchs_total_du_tour == 1)
                {
                    nombre_matchs_par_confrontation = _nombreMatchsFinale;
                    flag_4th_place_game = 1;
                }

                tour = _brackets[0].Tour;
                // The last argument is false here, unlike in the First Four and first-round
                // builders, which pass true.
                DeterminerDateMatch determinateurDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, false);

                while (index_match < nombre_matchs_total_du_tour)
                {
                    List<CompetitionBracket> bracketsMatch = _brackets.Where(u => u.IndexMatch == index_match).OrderBy(u => u.Id).ToList();
                    if (bracketsMatch != null && bracketsMatch.Count == 2)
                    {
                        // The standings list is null, so only type 1 brackets (previous-round
                        // winners) yield a team. A type 0 bracket throws inside the helper and
                        // returns 0.
                        int id_equipe_1 = RechercherIdEquipeQualifieeTournoiFinal(bracketsMatch[0], phasePrecedente, annee, null);
                        int id_equipe_2 = RechercherIdEquipeQualifieeTournoiFinal(bracketsMatch[1], phasePrecedente, annee, null);

                        DateTime date_courante = date_en_cours;
                        // Game order depends on the teams' standings in the previous phase. The
                        // team with the smaller ranking number is listed first in odd games. On
                        // equal rankings, team 2 is listed first.
                        short classement_equipe_1 = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phasePrecedente, id_equipe_1, annee);

                        int classement_equipe_2 = LibSVC.Classements.Classements_SVC.RechercherClassementEquipe(phasePrecedente, id_equipe_2, annee);

                        int index_equipe_perdante_impair = 0;
                        int index_equipe_gagnante_impair = 0;

                        int index_equipe_perdante_pair = 0;
                        int index_equipe_gagnante_pair = 0;

                        if (classement_equipe_1 < classement_equipe_2)
                        {
                            index_equipe_gagnante_impair = id_equipe_1;
                            index_equipe_perdante_impair = id_equipe_2;

                            // matchs alterné au tour suivant
                            index_equipe_gagnante_pair = id_equipe_2;
                            index_equipe_perdante_pair = id_equipe_1;
                        }
                        else
                        {
                            index_equipe_gagnante_impair = id_equipe_2;
                            index_equipe_perdante_impair = id_equipe_1;

                            // matchs alterné au tour suivant
                            index_equipe_gagnante_pair = id_equipe_1;
                            index_equipe_perdante_pair = id_equipe_2;
                        }

                        for (int i = 1; i <= nombre_matchs_par_confrontation; i++)
                        {
                            int id_equipeA_ = index_equipe_gagnante_impair;
                            int id_equipeB_ = index_equipe_perdante_impair;
                            if (i % 2 == 0) // pair
                            {
                                id_equipeA_ = index_equipe_gagnante_pair;
                                id_equipeB_ = index_equipe_perdante_pair;
                            }

                            // Date du match
                            while (date_courante.DayOfWeek != DayOfWeek.Tuesday
                                && date_courante.DayOfWeek != DayOfWeek.Thursday
                                && date_courante.DayOfWeek != DayOfWeek.Saturday)
                            {
                                date_courante = date_courante.AddDays(1);
                            }

                            DateTime date_du_match = date_courante;

                            // The venue is the hall of the team listed first in each game, loaded
                            // as an EquipeClub.
                            EquipeClub equipeA = EquipesClubs_SVC.RechercherEquipeParId(id_equipeA_);

                            // Création du match niveau MÉTIER
                            CalendrierMatch match = new CalendrierMatch(
                                    id_competition,
                                    id_equipeA_,
                                    id_equipeB_,
                                    equipeA.IdSalle,
                                    date_du_match,
                                    competition.ChampionnatPays,
                                    0,
                                    0,
                                    competition.TypeCompetition,
                                    tour,
                                    0,
                                    _id,
                                    0);

                            // Choix de la date du match niveau MÉTIER
                            determinateurDateMatch.DeterminerDateDuMatch(match);

                            if (maximum_date_match.CompareTo(match.DateDuMatch) < 0)
                            {
                                maximum_date_match = match.DateDuMatch;
                            }

                            // Création du match niveau BASE DE DONNEES
                            Calendrier_DAO.PersisterUnMatch(match);
                            int id_match = match.IdMatch;

                            Calendrier_SVC.AjouterPlayoffsCorrespondance(
                            id_competition, id_match, (byte)i, (byte)index_match, tour, annee, 0, 0, _id);

                            // Evenement de qualification au tour suivant
                            double test3 = nombre_matchs_par_confrontation / 2;
                            if (i > test3 && nombre_matchs_par_confrontation > 1 || nombre_matchs_par_confrontation == 1)
                            {
                                DateTime date_prochain_tour = match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(
                                            0, date_prochain_tour.Day, date_prochain_tour.Month, date_prochain_tour.Year,
                                            new VerifierPlayoff(),
                                            id_competition, index_match, tour,
                                            id_match, 0,
                                            _id,
                                            0, 0, flag_4th_place_game,
                                            "");
                            }
                            date_courante = date_courante.AddDays(1);
                        }
                    }

                    index_match++;
                }

                // Mise à j du calendrier de la compétition pour les YA
                maximum_date_match = maximum_date_match.AddDays(1);

                // When the round after this one is 200, the phase ends and FinPhase is queued.
                // Otherwise FinTourPhase with the round number triggers the next round.
                if (Calendrier_CONSTANTES.RechercherTourSuivant(tour) == 200)
                {
                    Evenements_SVC.AjouterEvenement(
                    0, maximum_date_match.Day, maximum_date_match.Month, maximum_date_match.Year,
                    new FinPhase(),
                    id_competition, Id,
                    0, 0,
                    0, 0,
                    0, 0, flag_4th_place_game,
                    "");
                }
                else
                {
                    Evenements_SVC.AjouterEvenement(
                    0, maximum_date_match.Day, maximum_date_match.Month, maximum_date_match.Year,
                    new FinTourPhase(),
                    id_competition, tour,
                    Id, 0,
                    0, 0,
                    0, 0, flag_4th_place_game,
                    "");
                }
                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Returns three lists. [0] holds the four auto-bid teams with the lowest RPI, [1] the four
        /// at-large teams with the lowest RPI, and [2] every other qualified team by descending
        /// RPI. After an error it returns whatever was built, which may be three empty lists.
        /// </summary>
        private List<ClassementConferenceNCAA>[] RechercherLesEquipesQualifieesPourleTournoiFinal(Competition competition)
        {
            List<ClassementConferenceNCAA>[] _equipes = new List<ClassementConferenceNCAA>[] { new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>() };
            try
            {
                short annee = Calculs.GetAnneeDebut();

                // The regular season is two phases back; one phase back is passed below as the
                // conference playoffs.
                PhaseCompetition phaseReguliere = competition.Regles.RechercherPhaseDepuisIndex((byte)(Ordre - 2));
                // CalculerLesRPI adds RPI values to the regular-season conference standings of
                // every conference (-1). The result is sorted best RPI first.
                List<ClassementConferenceNCAA> classements = LibSVC.Competitions.Clubs.Ncaa_SVC.CalculerLesRPI(LibSVC.Classements.Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(competition.Id, annee, -1, phaseReguliere.Id)).OrderByDescending(u => u.Rpi).ToList();

                // Auto bids are the conference winners, one lookup per conference; duplicates are
                // not removed.
                List<int> _equipesAutoBids = RechercherLesAutosBidsPourLeTournoiFinal(competition.Id, competition.Regles.RechercherPhaseDepuisIndex((byte)(Ordre - 1)), phaseReguliere, annee);

                _equipes[0] = classements.Where(u => _equipesAutoBids.Contains(u.IdEquipe)).OrderByDescending(u => u.Rpi).ToList();

                // At-large spots fill the field up to 68 teams. With 32 auto bids, 36 at-large
                // teams are taken. If auto bids reach 68 or more, no at-large team is added.
                int nombre_equipes_restantes = 68 - _equipes[0].Count;

                // classements is already sorted by descending RPI, so this takes the best
                // non-winners until the quota is met or the list runs out.
                for (int i = 0; i < classements.Count && _equipes[1].Count < nombre_equipes_restantes; i++)
                {
                    if (!_equipesAutoBids.Contains(classements[i].IdEquipe))
                    {
                        _equipes[1].Add(classements[i]);
                    }
                }

                // List [2] is the whole field, auto bids first and then at-large teams. The First
                // Four step uses it to find the teams left over.
                for (int i = 0; i < _equipes[0].Count; i++)
                {
                    _equipes[2].Add(_equipes[0][i]);
                }
                for (int i = 0; i < _equipes[1].Count; i++)
                {
                    _equipes[2].Add(_equipes[1][i]);
                }

                _equipes = RechercherlesEquipesQualifieesPourLeFirstFour(competition, _equipes);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _equipes;
        }

        /// <summary>
        /// Sorting ascending and taking 4 keeps the four lowest RPIs of each group. They are then
        /// re-sorted in descending order, so position 1 is the best of those four.
        /// </summary>
        private List<ClassementConferenceNCAA>[] RechercherlesEquipesQualifieesPourLeFirstFour(Competition competition, List<ClassementConferenceNCAA>[] _equipes)
        {
            List<ClassementConferenceNCAA>[] retour = new List<ClassementConferenceNCAA>[] { new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>(), new List<ClassementConferenceNCAA>() };
            try
            {
                // -> 8 équipes à sélectionner
                retour[0] = _equipes[0].OrderBy(u => u.Rpi).Take(4).OrderByDescending(u => u.Rpi).ToList();
                retour[1] = _equipes[1].OrderBy(u => u.Rpi).Take(4).OrderByDescending(u => u.Rpi).ToList();
                // Les équipes restantes serviront juste pour les autres tours
                // -> on récupère les équipes restantes
                retour[2] = _equipes[2].Where(u => !retour[0].Contains(u) && !retour[1].Contains(u)).OrderByDescending(u => u.Rpi).ToList();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Collects one winner per conference of the competition. A conference whose lookup returns
        /// 0 contributes nothing.
        /// </summary>
        private List<int> RechercherLesAutosBidsPourLeTournoiFinal(int id_competition, PhaseCompetition phasePlayoffs, PhaseCompetition phaseReguliere, short annee)
        {
            List<int> _equipesAutoBids = new List<int>();
            try
            {
                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(id_competition);
                for (int i = 0; i < conferences.Count; i++)
                {
                    int equipe_vainqueur = RechercherVainqueurConferenceNCAA(id_competition, conferences[i], phaseReguliere, phasePlayoffs);
                    if (equipe_vainqueur > 0)
                    {
                        _equipesAutoBids.Add(equipe_vainqueur);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return _equipesAutoBids;
        }

        /// <summary>
        /// Type 0 reads the 1-based bracket position from the given standings (position 3 → index
        /// 2). Type 1 asks Phases_SVC for the team that came through from the previous round. Any
        /// other type, or any error, gives 0.
        /// </summary>
        private int RechercherIdEquipeQualifieeTournoiFinal(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<ClassementConferenceNCAA> classements)
        {
            int id_equipe_qualifiee = 0;
            try
            {
                switch (competitionBracket.TypeProvenanceEquipes)
                {
                    case 0:
                        {
                            id_equipe_qualifiee = classements[competitionBracket.PositionEquipePhasePrecedente - 1].IdEquipe;
                            break;
                        }
                    case 1:
                        {
                            id_equipe_qualifiee = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(this, competitionBracket, annee);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return id_equipe_qualifiee;
        }

        /// <summary>
        /// Creates the opening round from the two low-RPI groups chosen for the First Four. Each
        /// bracket names a group and a position within it.
        /// </summary>
        private void CreerFirstFour(Competition competition)
        {
            DateTime maximum_date_match = new DateTime();
            try
            {
                int id_competition = competition.Id;
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phasePrecedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                int nombre_equipes = _nombreEquipesTotal;
                int nombre_matchs = _nombreMatchs;

                DateTime date_en_cours = RechercherDateDebutPhase(competition);
                while (date_en_cours.DayOfWeek != DayOfWeek.Saturday
                        && date_en_cours.DayOfWeek != DayOfWeek.Tuesday
                        && date_en_cours.DayOfWeek != DayOfWeek.Thursday)
                {
                    date_en_cours = date_en_cours.AddDays(1);
                }
                int index_match = 0;
                // The opening round number is looked up from the stored brackets and the team
                // count, not fixed like the 20 used for the next round.
                byte tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, nombre_equipes);

                List<CompetitionBracket> _brackets = _listeBrackets.Where(u => u.Tour == tour).ToList();
                if (_brackets == null || _brackets.Count == 0)
                {
                    _brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phasePrecedente, NombreEquipesTotal);
                }

                int nombre_matchs_total = _brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                tour = _brackets[0].Tour;
                List<ClassementConferenceNCAA>[] _equipes = RechercherLesEquipesQualifieesPourleTournoiFinal(competition);

                DeterminerDateMatch determinateurDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                while (index_match < nombre_matchs_total)
                {
                    List<CompetitionBracket> bracketsMatch = _brackets.Where(u => u.IndexMatch == index_match).OrderBy(u => u.Id).ToList();
                    if (bracketsMatch != null && bracketsMatch.Count == 2)
                    {
                        DateTime date_courante = date_en_cours;
                        // Teams are resolved straight from the three qualification lists by group
                        // and position. No email is sent at this stage.
                        int id_equipe_1 = RechercherIdEquipeQualifieeFirstFour(bracketsMatch[0], phasePrecedente, annee, _equipes);
                        int id_equipe_2 = RechercherIdEquipeQualifieeFirstFour(bracketsMatch[1], phasePrecedente, annee, _equipes);

                        short index_playoffsurvivant_1 = bracketsMatch[0].PositionEquipePhasePrecedente;
                        int index_playoffsurvivant_2 = bracketsMatch[1].PositionEquipePhasePrecedente;

                        int index_equipe_perdante_impair = 0;
                        int index_equipe_gagnante_impair = 0;

                        int index_equipe_perdante_pair = 0;
                        int index_equipe_gagnante_pair = 0;

                        // equipe 1 => le gagnant au premier tour du tournoi final
                        // equipe 2 => le perdant au premier tour du tournoi final
                        // le playoffs survivant 1 à toujours moins de chance que le playoffs survivant 2 de se qualifier
                        if (index_playoffsurvivant_1 < index_playoffsurvivant_2)
                        {
                            index_equipe_gagnante_impair = id_equipe_1;
                            index_equipe_perdante_impair = id_equipe_2;

                            // matchs alterné au tour final
                            index_equipe_gagnante_pair = id_equipe_2;
                            index_equipe_perdante_pair = id_equipe_1;
                        }
                        else
                        {
                            index_equipe_gagnante_impair = id_equipe_2;
                            index_equipe_perdante_impair = id_equipe_1;

                            // matchs alterné au tour final
                            index_equipe_gagnante_pair = id_equipe_1;
                            index_equipe_perdante_pair = id_equipe_2;
                        }

                        for (int i = 1; i <= nombre_matchs; i++)
                        {
                            int id_equipeA_ = index_equipe_gagnante_impair;
                            int id_equipeB_ = index_equipe_perdante_impair;
                            if (i % 2 == 0) // pair
                            {
                                id_equipeA_ = index_equipe_gagnante_pair;
                                id_equipeB_ = index_equipe_perdante_pair;
                            }

                            // Date du match
                            while (date_courante.DayOfWeek != DayOfWeek.Tuesday
                                && date_courante.DayOfWeek != DayOfWeek.Thursday
                                && date_courante.DayOfWeek != DayOfWeek.Saturday)
                            {
                                date_courante = date_courante.AddDays(1);
                            }

                            DateTime date_du_match = date_courante;

                            // The venue comes from the team listed first, loaded as an EquipeClub.
                            EquipeClub equipeA = EquipesClubs_SVC.RechercherEquipeParId(id_equipeA_);

                            // Création du match niveau MÉTIER
                            CalendrierMatch match = new CalendrierMatch(
                                    id_competition,
                                    id_equipeA_,
                                    id_equipeB_,
                                    equipeA.IdSalle,
                                    date_du_match,
                                    competition.ChampionnatPays,
                                    0,
                                    0,
                                    competition.TypeCompetition,
                                    tour,
                                    0,
                                    _id,
                                    0);

                            // Choix de la date du match niveau MÉTIER
                            determinateurDateMatch.DeterminerDateDuMatch(match);

                            if (maximum_date_match.CompareTo(match.DateDuMatch) < 0)
                            {
                                maximum_date_match = match.DateDuMatch;
                            }

                            // Création du match niveau BASE DE DONNEES
                            Calendrier_DAO.PersisterUnMatch(match);
                            int id_match = match.IdMatch;

                            LibSVC.Calendriers.Calendrier_SVC.AjouterPlayoffsCorrespondance(
                            id_competition, id_match, (byte)i, (byte)index_match, tour, annee, 0, 0, _id);

                            // Evenement de qualification au tour suivant
                            double test3 = nombre_matchs / 2;
                            if (i > test3 && nombre_matchs > 1 || nombre_matchs == 1)
                            {
                                DateTime date_prochain_tour = match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(
                                            0, date_prochain_tour.Day, date_prochain_tour.Month, date_prochain_tour.Year,
                                            new VerifierPlayoff(),
                                            id_competition, index_match, tour,
                                            id_match, 0,
                                            _id,
                                            0, 0, 0,
                                            "");
                            }

                            date_courante = date_courante.AddDays(1);
                        }
                    }

                    index_match++;
                }

                // Mise à j du calendrier de la compétition pour les YA
                maximum_date_match = maximum_date_match.AddDays(1);

                // Queues FinTourPhase for the First Four round. When handled, it leads to the call
                // that creates tour 20.
                Evenements_SVC.AjouterEvenement(
                0, maximum_date_match.Day, maximum_date_match.Month, maximum_date_match.Year,
                new FinTourPhase(),
                id_competition, tour,
                Id, 0,
                0, 0,
                0, 0, 0,
                "");

                Competitions_SVC.UpdateAvancementChampionnat(id_competition, Ordre);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Both numbers are 1-based. Group 2, position 3 reads _equipes[1][2], the third of the
        /// four lowest-RPI at-large teams. An index out of range is logged and returns 0.
        /// </summary>
        private int RechercherIdEquipeQualifieeFirstFour(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<ClassementConferenceNCAA>[] _equipes)
        {
            int id_equipe_qualifiee = 0;
            try
            {
                id_equipe_qualifiee = _equipes[competitionBracket.GroupeEquipePhasePrecedente - 1][competitionBracket.PositionEquipePhasePrecedente - 1].IdEquipe;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return id_equipe_qualifiee;
        }

        /// <summary>
        /// A conference with its own playoffs is won by the winner of the first round-80 playoff
        /// match found for it in the playoffs phase. A conference without playoffs is won by its
        /// first-placed team in the regular season. The result is 0 if nothing is found or an error
        /// occurs.
        /// </summary>
        public int RechercherVainqueurConferenceNCAA(int id_competition, ConferenceChampionnat conference, PhaseCompetition phaseReguliere, PhaseCompetition phasePlayoffs)
        {
            int vainqueur = 0;
            try
            {
                if (conference.HasPlayoffs)
                {
                    PlayoffsCorrespondance match_playoffs = LibSVC.Calendriers.Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTour(id_competition, 80, Calculs.GetAnneeDebut(), phasePlayoffs.Id, conference.Id).FirstOrDefault();
                    if (match_playoffs != null)
                    {
                        vainqueur = LibDAO.Calendriers.Calendrier_DAO.RechercherVainqueurMatchFromId(match_playoffs.IdMatch);
                    }
                }
                else
                {
                    vainqueur = LibSVC.Classements.Classements_SVC.RechercherEquipeAPartirDeLaPositionConference(id_competition, 1, Calculs.GetAnneeDebut(), phaseReguliere.Id, conference.Id);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return vainqueur;
        }

        /// <summary>
        /// The phase name, description and format texts come from localized resources. The
        /// end-of-qualification text is always empty.
        /// </summary>
        public override string NomPhase { get { return Localisation.GetStringFromResources("PHASE_NCAA_FINAL_NOM"); } }

        public override string DescriptionPhase { get {
                return Localisation.GetStringFromResources("PHASE_NCAA_FINAL_DESCRIPTION");
            } }

        public override string DescriptionQualificationDebut { get { return Localisation.GetStringFromResources("PHASE_NCAA_FINAL_QUALIFICATION_DEBUT"); } }

        public override string DescriptionQualificationFin { get { return ""; } }

        public override string DescriptionFormat { get { return Localisation.GetStringFromResources("PHASE_NCAA_FINAL_FORMAT"); } }
    }
}
