/*
 * Builds the playoff calendar of a conference-based championship one round at a time. The first
 * call passes the marker round 150 and creates the opening round in every conference with
 * playoffs; each later call gets a finished round and a conference id and creates that
 * conference's following round, unless Calendrier_CONSTANTES.RechercherTourSuivant answers 200.
 * Seeds come from the previous phase's conference standings, re-sorted by a result ratio. Each
 * game is persisted and linked to its bracket slot, VerifierPlayoff events follow the games that
 * can decide a series, and a FinTourPhase event lands the day after a round's latest game.
 * Exceptions are logged, not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Competitions;
using LibDAO.Calendriers;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Evenements;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Clubs;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibSVC.Joueurs;
using LibTRANSVERSE.Helper;
using static LibCONSTANTES.Calendriers.Calendrier_CONSTANTES;

namespace LibSVC.Competitions.Phases.PhasesEliminations {
    public class PhasePlayoffsNCAA : PhasePlayoffs {
        public PhasePlayoffsNCAA(SQLiteDataReader r) : base(r) { }

        /// <summary>
        /// Starts the phase with the marker 150, which CreerCalendrierTourSuivant reads as "no
        /// round played yet"; the conference id 0 is not used on that path.
        /// </summary>
        public override void CreerCalendrierPhase(Competition competition) {
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference) {
            try {
                // 150 selects the opening round for all conferences at once instead of a next
                // round for one conference.
                if (tour_termine == 150) {
                    CreerLePremierTourDeChaqueConference(competition);
                }
                else {
                    //On récupère le tour suivant
                    byte tour_suivant = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);
                    // 200 means the finished round has no successor, so nothing more is scheduled.
                    if (tour_suivant != 200) {
                        // Only the conference whose round just ended gets its next round; other
                        // conferences are untouched by this call.
                        CreerTourSuivantNCAA(competition, tour_suivant, tour_termine, CompetitionsClubs_SVC.RechercherConferenceParId(id_conference));
                    }
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant")); }

        }

        /// <summary>
        /// Playoff results need no reordering, so the given ranking is returned unchanged.
        /// </summary>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement) {
            return classement;
        }

        /// <summary>
        /// Creates the opening round for each conference with HasPlayoffs set, then records that
        /// the championship has reached this phase and schedules the FinPhase event; the date
        /// returned by CreerPremierTour is not used here.
        /// </summary>
        private void CreerLePremierTourDeChaqueConference(Competition competition) {
            try {
                short annee = Calculs.GetAnneeDebut();
                // Standings are read from the phase ordered immediately before this one.
                PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));


                //On récupère le classement des conférences
                List<ConferenceChampionnat> conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(this._idCompetition);

                for (int i = 0; i < conferences.Count; i++) {
                    if (conferences[i].HasPlayoffs) {
                        CreerPremierTour(competition, conferences[i], phase_precedente, annee);
                    }
                }

                // Progress is recorded only after every conference's opening round has been built.
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, this.Ordre);
                // The FinPhase event goes 30 days after today but never before 10 March of that
                // year: today 20 January gives 19 February, pushed to 10 March; today 1 March
                // gives 31 March, kept.
                DateTime date_evenement = Partie_Memoire.DateActuelle.AddDays(30);
                DateTime date_debut_play_off = new DateTime(date_evenement.Year, 3, 10);
                if (date_evenement < date_debut_play_off) { date_evenement = date_debut_play_off; }
                Evenements_SVC.AjouterEvenement(0, date_evenement.Day, date_evenement.Month, date_evenement.Year, new FinPhase(), this._idCompetition, this.Id);
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerLePremierTourDeChaqueConference")); }

        }

        /// <summary>
        /// Creates every series of one conference's first round and returns the day after its
        /// latest game, the same date as its FinTourPhase event; if an exception is caught,
        /// whatever date was reached so far is returned, the default DateTime if none.
        /// </summary>
        private DateTime CreerPremierTour(Competition competition, ConferenceChampionnat conference, PhaseCompetition phase_precedente, short annee) {
            DateTime date_la_plus_avancee = new DateTime();
            try {
                int id = competition.Id;
                int id_conference = conference.Id;

                // The number of playoff teams tells the bracket service which round this
                // conference starts in.
                int plus_mauvaise_position = conference.NombreEquipesPlayoffs;
                List<Tuple<ClassementConference, double>> _classements = ChercherClassementsDelaConference(conference, phase_precedente, annee);
                int nombre_matchs = this._nombreMatchs;

                DateTime date_debut_tour = RechercherDateDebutPhase(competition);
                // Moves the start forward to the nearest Tuesday, Thursday or Saturday, keeping it
                // if it already is one.
                for (; date_debut_tour.DayOfWeek != DayOfWeek.Saturday && date_debut_tour.DayOfWeek != DayOfWeek.Tuesday && date_debut_tour.DayOfWeek != DayOfWeek.Thursday; date_debut_tour = date_debut_tour.AddDays(1)) { }


                int compteur = 0;
                //On récupère le premier tour... (Pour la NCAA, il ne devrait y en avoir qu'un...
                byte tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(this._listeBrackets, id_conference, plus_mauvaise_position);
                List<CompetitionBracket> brackets = this._listeBrackets.Where(u => u.Tour == tour && u.IdConference == id_conference).ToList();
                // Default brackets are used when the stored list has none for this round and
                // conference.
                if (brackets == null || brackets.Count == 0) {
                    //Ci-dessous, la plupart des paramètres sont faux, mais comme on instancie, on ne les sauvegarde pas.
                    brackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phase_precedente, conference.NombreEquipesPlayoffs, id_conference);
                }

                // Series count is the highest IndexMatch plus one, so indices are expected to
                // start at 0: brackets with indices 0 to 3 give 4 series.
                int nombre_matchs_du_tour = brackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                // The round is re-read from the brackets so matches and events carry the round the
                // brackets actually hold.
                tour = brackets[0].Tour;
                DeterminerDateMatch outil_date = new DeterminerDateMatch(new List<int>(), -3, 7, (_ecartMatchs <= 1));
                while (compteur < nombre_matchs_du_tour) {
                    // A series needs exactly two brackets, ordered by Id so the lower Id gives
                    // team 1; any other count skips the series, but compteur still moves on.
                    List<CompetitionBracket> brackets_du_match = brackets.Where(u => u.IndexMatch == compteur && u.IdConference == id_conference).OrderBy(u => u.Id).ToList();
                    if (brackets_du_match != null && brackets_du_match.Count == 2) {
                        DateTime date_du_match = date_debut_tour;
                        // Each team is resolved from its bracket, either by seed or from the
                        // previous round.
                        int IdEquipe1 = RechercherIdEquipeQualifiee(brackets_du_match[0], phase_precedente, annee, _classements, conference.Id);
                        int IdEquipe2 = RechercherIdEquipeQualifiee(brackets_du_match[1], phase_precedente, annee, _classements, conference.Id);

                        Equipe equipe_1 = Equipes_SVC.RechercherEquipeParId(IdEquipe1);
                        Equipe equipe_2 = Equipes_SVC.RechercherEquipeParId(IdEquipe2);

                        // Qualification emails are sent only when the first round is built, once
                        // for each team of each series.
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, IdEquipe1);
                        Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, IdEquipe2);

                        // Each team's ratio comes from the list built by
                        // ChercherClassementsDelaConference and decides who hosts which game.
                        double ratio_equipe_1 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe1).FirstOrDefault().Item2;
                        double ratio_equipe_2 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe2).FirstOrDefault().Item2;

                        //Ici, vu qu'on fonctionne par ratio, en mettra les deux équipes dans l'ordre du championnat, car il n'y a pas d'autre alternative
                        int IdEquipeA = 0;
                        int IdEquipeB = 0;
                        int IdEquipeC = 0;
                        int IdEquipeD = 0;
                        // Odd games are hosted by the team with the lower ratio and even games by
                        // the higher one; on a tie team 2 hosts odd games. With ratios 0.5 for
                        // team 1 and 2.0 for team 2, games 1 and 3 are at team 1 and game 2 at
                        // team 2.
                        if (ratio_equipe_1 < ratio_equipe_2) {
                            IdEquipeC = IdEquipe1;
                            IdEquipeD = IdEquipe2;
                            IdEquipeA = IdEquipe2;
                            IdEquipeB = IdEquipe1; 
                        }
                        else {
                            IdEquipeC = IdEquipe2;
                            IdEquipeD = IdEquipe1;
                            IdEquipeA = IdEquipe1;
                            IdEquipeB = IdEquipe2;
                        }

                        // The first round always has _nombreMatchs games per series, whatever its
                        // size.
                        for (int numero_du_match = 1; numero_du_match <= nombre_matchs; numero_du_match++) {
                            int _ldom = IdEquipeC;
                            int _ldex = IdEquipeD;
                            if (numero_du_match % 2 == 0) { _ldom = IdEquipeA; _ldex = IdEquipeB; }
                            // The host team supplies the arena; a team that is not an EquipeClub
                            // plays at arena 0.
                            Equipe equipe_receveuse = equipe_2;
                            if (_ldom == equipe_1.IdEquipe) { equipe_receveuse = equipe_1; }

                            // Each game moves to the next Tuesday, Thursday or Saturday, at least
                            // one day after the previous game because of the step at the end of
                            // the loop.
                            for (; date_du_match.DayOfWeek != DayOfWeek.Tuesday && date_du_match.DayOfWeek != DayOfWeek.Thursday && date_du_match.DayOfWeek != DayOfWeek.Saturday; date_du_match = date_du_match.AddDays(1)) { }
                            DateTime dateMatch = date_du_match;
                            CalendrierMatch match = new CalendrierMatch(id, _ldom, _ldex, (equipe_receveuse is EquipeClub) ? ((EquipeClub)equipe_receveuse).IdSalle : 0, dateMatch, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, this._id);

                            // The latest date is taken from match.DateDuMatch after
                            // DeterminerDateDuMatch has run, not from dateMatch.
                            outil_date.DeterminerDateDuMatch(match);
                            if (date_la_plus_avancee.CompareTo(match.DateDuMatch) < 0) { date_la_plus_avancee = match.DateDuMatch; }

                            // The match is persisted before its IdMatch is used to record its
                            // slot: game number, series index compteur, round, conference and
                            // phase.
                            Calendrier_DAO.PersisterUnMatch(match);

                            Calendrier_SVC.AjouterPlayoffsCorrespondance(id, match.IdMatch, (byte)numero_du_match, (byte)compteur, tour, annee, conference.Id, 0, this._id);

                            // A VerifierPlayoff event is queued the day after each game past the
                            // midpoint, the games from which a best-of series can be decided: with
                            // 5 games the midpoint is 2.5 and games 3, 4 and 5 get one; with 7,
                            // games 4 to 7; a single game always gets one.
                            double milieu = this._nombreMatchs / 2.0;
                            if ((numero_du_match > milieu && this._nombreMatchs > 1) || this._nombreMatchs == 1) { Evenements_SVC.AjouterEvenement(0, match.DateDuMatch.AddDays(1).Day, match.DateDuMatch.AddDays(1).Month, match.DateDuMatch.AddDays(1).Year, new Evenements.VerifierPlayoff(), id, compteur, tour, match.IdMatch, conference.Id, this.Id); }

                            date_du_match = date_du_match.AddDays(1);
                        }
                    }
                    // compteur is both the loop index and the series index written into each
                    // correspondence and event.
                    compteur++;
                }

                // FinTourPhase is set for the day after the latest game of the whole round, across
                // all series.
                date_la_plus_avancee = date_la_plus_avancee.AddDays(1);
                Evenements_SVC.AjouterEvenement(0, date_la_plus_avancee.Day, date_la_plus_avancee.Month, date_la_plus_avancee.Year, new FinTourPhase(), id, tour, this.Id, conference.Id);


            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTour")); }

            return date_la_plus_avancee;
        }

        /// <summary>
        /// Builds one conference's next round after ancien_tour has ended, as CreerPremierTour
        /// does, but it starts the day after today, takes the series count from the round
        /// constants, sends no emails and uses the final's series length when only one series
        /// remains.
        /// </summary>
        private void CreerTourSuivantNCAA(Competition competition, byte tour, byte ancien_tour, ConferenceChampionnat conference) {
            try {
                short annee = Calculs.GetAnneeDebut();
                PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));

                DateTime date_la_plus_avancee = new DateTime();
                int id = competition.Id;
                // The number of series comes from the round itself, not from bracket indices as in
                // the first round, and it also drives final detection below.
                int nombre_matchs_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);
                int nombre_matchs_total = this._nombreMatchs;
                int est_finale = 0;

                List<Tuple<ClassementConference, double>> _classements = ChercherClassementsDelaConference(conference, phase_precedente, annee);

                // The next round starts tomorrow, then each game shifts to the next Tuesday,
                // Thursday or Saturday.
                DateTime date_debut_tour = Partie_Memoire.DateActuelle.AddDays(1);

                int compteur = 0;
                // Stored brackets for this round and conference come first; otherwise default ones
                // are generated from the previous round.
                List<CompetitionBracket> brackets = this._listeBrackets.Where(u => u.Tour == tour && u.IdConference == conference.Id).ToList();
                if (brackets == null || brackets.Count == 0) {
                    //Ci-dessous, la plupart des paramètres sont faux, mais comme on instancie, on ne les sauvegarde pas.
                    brackets = CompetitionBrackets_SVC.GenererDesBracketsTourSuivantParDefaut(competition.Id, tour, this, phase_precedente, nombre_matchs_tour, ancien_tour, conference.Id);
                }

                tour = brackets[0].Tour;

                //Si on a 1 seul match, on fait une finale avec PLUSIEURS matchs
                if (nombre_matchs_tour == 1) {
                    // The final uses _nombreMatchsFinale games, and est_finale = 1 is passed into
                    // its VerifierPlayoff and FinTourPhase events.
                    nombre_matchs_total = _nombreMatchsFinale;
                    est_finale = 1;
                }
                DeterminerDateMatch outil_date = new DeterminerDateMatch(new List<int>(), -3, 7, (_ecartMatchs <= 1));
                int modulo = 0;
                while (compteur < nombre_matchs_tour) {
                    List<CompetitionBracket> brackets_du_match = brackets.Where(u => u.IndexMatch == compteur && u.IdConference == conference.Id).OrderBy(u => u.Id).ToList();

                    if (brackets_du_match != null && brackets_du_match.Count == 2) {
                        int IdEquipe1 = RechercherIdEquipeQualifiee(brackets_du_match[0], phase_precedente, annee, _classements, conference.Id);
                        int IdEquipe2 = RechercherIdEquipeQualifiee(brackets_du_match[1], phase_precedente, annee, _classements, conference.Id);

                        DateTime date_du_match = date_debut_tour;

                        double ratio_equipe_1 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe1).FirstOrDefault().Item2;
                        double ratio_equipe_2 = _classements.Where(u => u.Item1.IdEquipe == IdEquipe2).FirstOrDefault().Item2;

                        //Ici, vu qu'on fonctionne par ratio, en mettra les deux équipes dans l'ordre du championnat, car il n'y a pas d'autre alternative
                        int IdEquipeA = 0;
                        int IdEquipeB = 0;
                        int IdEquipeC = 0;
                        int IdEquipeD = 0;
                        // Same rule as the first round with the branches written the other way
                        // round: odd games at the lower-ratio team, even games at the higher, and
                        // team 2 hosts odd games on a tie. Ratios 3.0 for team 1 and 1.5 for team
                        // 2 put games 1 and 3 at team 2 and game 2 at team 1.
                        if (ratio_equipe_1 >= ratio_equipe_2) {
                            IdEquipeC = IdEquipe1;
                            IdEquipeD = IdEquipe2;
                            IdEquipeA = IdEquipe2;
                            IdEquipeB = IdEquipe1;
                        }
                        else {
                            IdEquipeC = IdEquipe2;
                            IdEquipeD = IdEquipe1;
                            IdEquipeA = IdEquipe1;
                            IdEquipeB = IdEquipe2;
                        }

                        for (int numero_du_match = 1; numero_du_match <= nombre_matchs_total; numero_du_match++) {
                            int _ldom = IdEquipeA;
                            int _ldex = IdEquipeB;
                            if (numero_du_match % 2 == 0) { _ldom = IdEquipeC; _ldex = IdEquipeD; }
                            for (; date_du_match.DayOfWeek != DayOfWeek.Tuesday && date_du_match.DayOfWeek != DayOfWeek.Thursday && date_du_match.DayOfWeek != DayOfWeek.Saturday; date_du_match = date_du_match.AddDays(1)) { }

                            DateTime dateMatch = date_du_match;
                            // Here the home team is looked up as a club team to get its arena.
                            EquipeClub equipe = EquipesClubs_SVC.RechercherEquipeParId(_ldom);
                            CalendrierMatch match = new CalendrierMatch(id, _ldom, _ldex, equipe.IdSalle, dateMatch, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, this._id);

                            outil_date.DeterminerDateDuMatch(match);
                            if (date_la_plus_avancee.CompareTo(match.DateDuMatch) < 0) { date_la_plus_avancee = match.DateDuMatch; ; }

                            Calendrier_DAO.PersisterUnMatch(match);

                            Calendrier_SVC.AjouterPlayoffsCorrespondance(id, match.IdMatch, (byte)numero_du_match, (byte)compteur, tour, annee, conference.Id, 0, this._id);

                            // The midpoint uses this round's own series length, so a 7-game final
                            // gets VerifierPlayoff events after games 4 to 7 even when earlier
                            // rounds are shorter.
                            double milieu = nombre_matchs_total / 2.0;
                            if ((numero_du_match > milieu && nombre_matchs_total > 1) || nombre_matchs_total == 1) {
                                DateTime date_prolongation = match.DateDuMatch.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, date_prolongation.Day, date_prolongation.Month, date_prolongation.Year, new Evenements.VerifierPlayoff(), id, compteur, tour, match.IdMatch, conference.Id, this.Id, 0, 0, est_finale);
                            }

                            date_du_match = date_du_match.AddDays(1);
                        }
                    }

                    modulo++;
                    compteur++;
                }

                date_la_plus_avancee = date_la_plus_avancee.AddDays(1);
                // FinTourPhase is queued only when another round follows; after the last round
                // none is added here.
                if (Calendrier_CONSTANTES.RechercherTourSuivant(tour) != 200) {
                    Evenements_SVC.AjouterEvenement(0, date_la_plus_avancee.Day, date_la_plus_avancee.Month, date_la_plus_avancee.Year, new FinTourPhase(), id, tour, this.Id, conference.Id, 0, 0, 0, 0, est_finale);
                }


            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivantNCAA")); }

        }

        /// <summary>
        /// Reads one conference's standings from the previous phase and gives each team its first
        /// conference result count divided by the second. It returns the teams by ratio descending,
        /// then conference position, then team id, cut to the number of playoff places. A
        /// 1st-placed team with counts 8 and 4 (2.0) falls behind a 2nd-placed one with 9 and 3
        /// (3.0), which becomes seed 1.
        /// </summary>
        private List<Tuple<ClassementConference, double>> ChercherClassementsDelaConference(ConferenceChampionnat conference, PhaseCompetition phase_precedente, short annee) {
            List<ClassementConference> _equipesQualifiees = Classements_SVC.RechercherLesClassementsConferencesOrderByPositionConfAsc(conference.IdCompetition, annee, conference.Id, phase_precedente.Id).OrderBy(u => u.PositionConference).ToList();

            List<Tuple<ClassementConference, double>> _classements = new List<Tuple<ClassementConference, double>>();
            for (int i = 0; i < _equipesQualifiees.Count; i++) {
                double ratio = 0;
                int[] resultats_match = Calendrier_SVC.RechercherResultatsMatchsConference(conference.IdCompetition, _equipesQualifiees[i].IdEquipe, phase_precedente.Id, conference.Id);
                // Both counts zero gives ratio 0; a zero second count with a positive first gives
                // positive infinity, which sorts first.
                if ((resultats_match[0] + resultats_match[1]) > 0) { ratio = (double)resultats_match[0] / (double)resultats_match[1]; }
                _classements.Add(new Tuple<ClassementConference, double>(_equipesQualifiees[i], ratio));
            }

            // Ratio ties fall back to conference position and then team id, so the order is fixed;
            // Take drops teams beyond the playoff places.
            return _classements.OrderByDescending(u => u.Item2).ThenBy(u => u.Item1.PositionConference).ThenBy(u => u.Item1.IdEquipe).Take(conference.NombreEquipesPlayoffs).ToList();
        }

        /// <summary>
        /// Turns a bracket slot into a team id. Provenance 0 reads the seed
        /// PositionEquipePhasePrecedente (1-based) from the ratio-sorted list when the previous
        /// phase is a PhaseClassement. Provenance 1 asks Phases_SVC for the team coming from this
        /// conference's previous round. Any other provenance, another kind of previous phase or a
        /// caught exception returns 0.
        /// </summary>
        private int RechercherIdEquipeQualifiee(CompetitionBracket competitionBracket, PhaseCompetition phase_precedente, short annee, List<Tuple<ClassementConference, double>> _classements, int id_conference) {
            int IdEquipe = 0;

            try {
                switch (competitionBracket.TypeProvenanceEquipes) {
                    case 0:
                        if (phase_precedente is PhaseClassement) {
                            // Position 3 reads _classements[2], the third team by ratio, which
                            // need not be third in the conference standings.
                            IdEquipe = _classements[competitionBracket.PositionEquipePhasePrecedente - 1].Item1.IdEquipe;
                        }
                        break;
                    case 1:
                        IdEquipe = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracketDepuisTourPrecedent(this, competitionBracket, annee, id_conference);
                        break;
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherIdEquipeQualifiee")); }

            return IdEquipe;
        }

        /// <summary>
        /// Texts come from localized resources; the format description is left empty.
        /// </summary>
        public override string NomPhase { get => Localisation.GetStringFromResources("PLAYOFFS"); }
        public override string DescriptionPhase { get => Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_DESCRIPTION"); }
        public override string DescriptionQualificationDebut { get => Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_QUALIFICATION_DEBUT"); }
        public override string DescriptionQualificationFin { get => Localisation.GetStringFromResources("PHASE_NCAA_PLAYOFFS_QUALIFICATION_FIN"); }
        public override string DescriptionFormat { get => ""; }
    }
}
