/*
 * Knockout-phase logic covering five jobs: estimating when this phase and the rest of its
 * competition end, choosing the phase start date, ranking a conference and group from stored tie
 * results, telling where a team stands, and building descriptive texts. The date estimates walk
 * round by round from an initial round through RechercherTourSuivant. Each leg is placed with
 * RechercherLeJourAuquelSeDisputeLeMatch and RechercherLaProchaineDate. Standing checks read the
 * phase's playoff matches for the season from Calendrier_SVC and compare a team's deepest round
 * with the deepest round played. The ranking queries SQLite directly. The description members hand
 * off to Phases_SVC, and the property forms strip links from the text.
 */
using LibBDD;
using LibCONSTANTES.Calendriers;
using LibCONSTANTES.Competitions;
using LibCONSTANTES.Evenements;
using LibCONSTANTES.Joueurs;
using LibDAO.Classements;
using LibDAO.Competitions;
using LibDAO.Competitions.Regles;
using LibDAO.Equipes;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibMETIER.Classements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Competitions.Regles;
using LibMETIER.Dates;
using LibMETIER.Equipes;
using LibMETIER.IHM;
using LibMETIER.Joueurs;
using LibSVC.Calendriers;
using LibSVC.Classements;
using LibSVC.Competitions.Phases.PhasesEliminations;
using LibSVC.Equipes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using UnityEngine;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Knockout phase built on PhaseElimination; its members work on the base fields (_ordre,
    /// _listeBrackets, _nombreMatchs, _tourMax and others) together with the current game date from
    /// Partie_Memoire and the season year from Calculs.GetAnneeDebut.
    /// </summary>
    public class PhaseEliminationServices : PhaseElimination
    {
        /// <summary>
        /// Builds the phase from a data-reader row; reading the columns is left to the base
        /// constructor.
        /// </summary>
        public PhaseEliminationServices(SQLiteDataReader r)
            : base(r)
        {
        }

        /// <summary>
        /// Builds the phase from explicit values, all passed unchanged to the base constructor.
        /// </summary>
        public PhaseEliminationServices(int id, int id_competition, byte ordre, byte provenance_equipes, byte ecart_matchs, int date_debut, byte type_date_debut, byte type_repartition, byte type, byte nombre_matchs, byte nombre_equipe_total, byte type_classement, byte nombre_equipes_qualifiees, byte nombre_matchs_finale, byte tour_max)
            : base(id, id_competition, ordre, provenance_equipes, ecart_matchs, date_debut, type_date_debut, type_repartition, type, nombre_matchs, nombre_equipe_total, type_classement, nombre_equipes_qualifiees, nombre_matchs_finale, tour_max)
        {
        }

        /// <summary>
        /// Gives each team an objective for this phase. In club competitions it also schedules each
        /// team's return from holidays one month before the phase starts. The budget offset is
        /// looked up for the following phase order (Ordre + 1). The objective list and the team
        /// list are fetched once, then shared by every per-team call in the loop.
        /// </summary>
        protected void InsererLesObjectifsDesEquipes(Competition competition, List<int> equipes, DateTime date_debut_phase)
        {
            int decalage_budget = Phases_SVC.RechercherDecalageBudget(competition, (byte)(Ordre + 1));

            var objectifs = LibSVC.Objectifs.Objectifs_SVC.RechercherTousLesObjectifsSTADUneCompetition(competition, _ordre);
            // Every id is resolved to its team up front, and the whole list goes to each
            // AjouterObjectifAUneEquipe call below.
            var teamsList = equipes.Select(u => LibSVC.Equipes.Equipes_SVC.RechercherEquipeParId(u)).ToList();
            for (int i = 0; i < equipes.Count; i++)
            {
                LibSVC.Objectifs.Objectifs_SVC.AjouterObjectifAUneEquipe(competition, equipes[i], this, objectifs, teamsList, decalage_budget);

                if (competition is CompetitionClub)
                {
                    // The event falls one month before date_debut_phase: a phase starting on the
                    // 15th gives the 15th of the month before, and AddMonths clamps a start on the
                    // 31st to the last day of a shorter month.
                    EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes[i], date_debut_phase.AddMonths(-1));
                }
            }
        }

        /// <summary>
        /// Only schedules the return-from-holidays event, one month before dateDebut, for each
        /// qualified team; outside club competitions it does nothing.
        /// </summary>
        protected void FaireRevenirLesEquipesClubsDeVacances(Competition competition, List<int> equipes_qualifiees, DateTime dateDebut)
        {
            if (competition is CompetitionClub)
            {
                for (int i = 0; i < equipes_qualifiees.Count; i++)
                {
                    EquipesClubs_SVC.AjouterLEvenementRetourDeVacances(equipes_qualifiees[i], dateDebut.AddMonths(-1));
                }
            }
        }

        /// <summary>
        /// Estimates the phase end by walking rounds from tour_initial. Each round after the first
        /// starts from the Monday after the previous round, shifted by RechercherLaProchaineDate,
        /// and each leg is pushed forward to its weekday. The returned date is the day after the
        /// last leg. If an exception is thrown, it is logged and the date reached so far is
        /// returned.
        /// </summary>
        public DateTime RechercherDateDeFinDePhaseEstimee(Competition competition, DateTime date_debut_phase, byte tour_initial, short annee)
        {
            // Rebuilding from year, month and day drops any time of day, so every later AddDays
            // step moves whole days from midnight.
            var date_fin = new DateTime(date_debut_phase.Year, date_debut_phase.Month, date_debut_phase.Day);

            try
            {
                // Legs per tie. This switches to _nombreMatchsFinale once a one-match round is
                // reached and is not reset for any round after it.
                int max_matches_caculation = _nombreMatchs;

                // An unknown initial round is worked out from the brackets and the phase's total
                // team count.
                if (tour_initial == (byte)Calendrier_CONSTANTES.Tours.TOUR_INCONNU)
                {
                    tour_initial = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, this._nombreEquipesTotal);
                }

                byte tour_tmp = tour_initial;
                // Holds the round just finished, passed to RechercherLaProchaineDate when the next
                // round starts; the first round skips that call, so the unknown value is never
                // passed.
                byte tour_precedent = (byte)Calendrier_CONSTANTES.Tours.TOUR_INCONNU;

                // Stops after the round whose successor is TOURS_TERMINEE, or once the round value
                // exceeds _tourMax; a _tourMax of 0 sets no cap.
                while (tour_tmp != (byte)Calendrier_CONSTANTES.Tours.TOURS_TERMINEE && (_tourMax == 0 || tour_tmp <= _tourMax))
                {
                    // A round with a single match uses the final's leg count.
                    if (Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour_tmp) == 1)
                    {
                        max_matches_caculation = _nombreMatchsFinale;
                    }

                    // Together with the day added after the previous round, this leaves at least
                    // one free day. A last leg on Sunday gives Monday, then Tuesday here, and the
                    // loop runs to the following Monday. A last leg on Friday gives Saturday, then
                    // Sunday, then Monday.
                    if (tour_tmp != tour_initial)
                    {
                        date_fin = date_fin.AddDays(1);

                        while (date_fin.DayOfWeek != DayOfWeek.Monday)
                        {
                            date_fin = date_fin.AddDays(1);
                        }

                        // The new round's start is then shifted by RechercherLaProchaineDate with
                        // leg index 0, a gap of 0 and the previous round.
                        date_fin = RechercherLaProchaineDate(date_fin, 0, annee, tour_precedent, 0);
                    }

                    // Legs are numbered from 1. Each leg moves date_fin forward, never backward,
                    // to the weekday RechercherLeJourAuquelSeDisputeLeMatch gives for it.
                    for (int i = 1; i <= max_matches_caculation; i++)
                    {
                        var day_of_match = RechercherLeJourAuquelSeDisputeLeMatch(i, 0, 0, tour_tmp, date_fin.DayOfWeek);

                        while (date_fin.DayOfWeek != day_of_match)
                        {
                            date_fin = date_fin.AddDays(1);
                        }

                        // The gap is 1 when match days are configured in _listeJoursDeMatch, and
                        // _ecartMatchs otherwise.
                        int ecart_match = 1;
                        if (this._listeJoursDeMatch.Count == 0)
                        {
                            ecart_match = _ecartMatchs;
                        }

                        // No move after the last leg, so date_fin stays on that leg's day until
                        // the single day added after the round.
                        if (i < max_matches_caculation)
                        {
                            date_fin = RechercherLaProchaineDate(date_fin, (byte)i, annee, tour_tmp, ecart_match);
                        }
                    }

                    date_fin = date_fin.AddDays(1);
                    tour_precedent = tour_tmp;
                    tour_tmp = Calendrier_CONSTANTES.RechercherTourSuivant(tour_tmp);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDeFinDePhaseEstimee"));
            }

            return date_fin;
        }

        /// <summary>
        /// Estimates when the whole competition ends. It takes this phase's end, then each later
        /// knockout phase in order, each starting from the previous estimate and working out its
        /// own initial round. Later phases that are not PhaseEliminationServices leave the date
        /// unchanged. On an exception, the estimate reached so far is returned.
        /// </summary>
        public DateTime RechercherDateDeFinDeLaCompetitionEstimee(Competition competition, DateTime date_debut_phase, byte tour_initial, short annee)
        {
            var date_fin = new DateTime(date_debut_phase.Year, date_debut_phase.Month, date_debut_phase.Day);

            try
            {
                date_fin = RechercherDateDeFinDePhaseEstimee(competition, date_debut_phase, tour_initial, annee);

                // Phase indexes follow _ordre, so the later phases run from _ordre + 1 to the last
                // index in ListePhases.
                for (int i = _ordre + 1; i < competition.Regles.ListePhases.Count; i++)
                {
                    var phase_competition = competition.Regles.RechercherPhaseDepuisIndex((byte)i);
                    if (phase_competition is PhaseEliminationServices)
                    {
                        date_fin = (phase_competition as PhaseEliminationServices).RechercherDateDeFinDePhaseEstimee(competition, date_fin, (byte)Calendrier_CONSTANTES.Tours.TOUR_INCONNU, annee);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherDateDeFinDeLaCompetitionEstimee"));
            }

            return date_fin;
        }

        /// <summary>
        /// Chooses the phase start from TypeDateDebut, then makes sure it is no earlier than one
        /// day after the current game date. For example, JOUR_DE_COMMENCEMENT with a DateDebut of 0
        /// would give today, and the final check turns that into tomorrow. A type not listed keeps
        /// today, so it also becomes tomorrow.
        /// </summary>
        protected override DateTime RechercherDateDebutPhase(Competition competition)
        {
            var date_debut = Partie_Memoire.DateActuelle;

            switch (TypeDateDebut)
            {
                // DateDebut holds seconds here. The stored day and month are placed in the current
                // season: January to July in the year after GetAnneeDebut, August to December in
                // that year. The date then moves forward, up to six days, onto the stored date's
                // weekday.
                case (byte)Phase_CONSTANTES.DateDebut.DATE_JOUR :
                    var date_champ_phase = DateMetier.RechercherDateDepuisSecondes(DateDebut);
                    if (date_champ_phase.Month <= 7)
                    {
                        date_debut = new DateTime(Calculs.GetAnneeDebut() + 1, date_champ_phase.Month, date_champ_phase.Day);
                    }
                    else
                    {
                        date_debut = new DateTime(Calculs.GetAnneeDebut(), date_champ_phase.Month, date_champ_phase.Day);
                    }

                    while(date_debut.DayOfWeek != date_champ_phase.DayOfWeek)
                    {
                        date_debut = date_debut.AddDays(1);
                    }
                    break;
                case (byte)Phase_CONSTANTES.DateDebut.JOUR_DE_COMMENCEMENT :
                    // DateDebut is a day count here, added to the current game date.
                    date_debut = Partie_Memoire.DateActuelle.AddDays(DateDebut);
                    break;
                case (byte)Phase_CONSTANTES.DateDebut.JOUR_DE_FIN_DE_PHASE_PRECEDENTE :
                    // The first phase starts on the championship's start day and month, using the
                    // same season-year rule. Later phases start three days after the current game
                    // date.
                    if (_ordre == 0)
                    {
                        if(competition.Regles.DateDebutChampionnat.Month <= 7)
                        {
                            date_debut = new DateTime(Calculs.GetAnneeDebut() + 1, competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
                        }
                        else
                        { 
                            date_debut = new DateTime(Calculs.GetAnneeDebut(), competition.Regles.DateDebutChampionnat.Month, competition.Regles.DateDebutChampionnat.Day);
                        }
                    }
                    else
                    {
                        date_debut = Partie_Memoire.DateActuelle.AddDays(3);
                    }
                    break;
            }

            // A start earlier than DateActuelle plus one day, including any start in the past, is
            // replaced by that day.
            if (date_debut < Partie_Memoire.DateActuelle.AddDays(1))
            {
                date_debut = Partie_Memoire.DateActuelle.AddDays(1);
            }

            return date_debut;
        }

        /// <summary>
        /// Builds the text for a team's standing in this phase. If the team has matches here, its
        /// deepest round is compared with the deepest round in its conference and group. A lower
        /// round means it was eliminated there; otherwise the text names that round, wrapped in the
        /// eliminated label only when equipe_eliminee is set. With no match here and an earlier
        /// phase, the previous phase answers; otherwise the text stays empty.
        /// </summary>
        public override TupleSituationTeamInCompetition RetournerLaSituationDeLEquipe(Equipe equipe, short annee, bool equipe_eliminee = false, bool afficher_nom_phase = true)
        {
            var competition = Competitions_SVC.RechercherCompetitionParId(_idCompetition);
            var situation = string.Empty;

            try
            {
                // With a single phase, the phase name is left out of the text.
                if (competition.Regles.ListePhases.Count == 1)
                {
                    afficher_nom_phase = false;
                }

                bool en_playoff = false;

                var liste_playoffs = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(_idCompetition, _id, annee);

                CalendrierMatch cm = null;

                // cm is reassigned for each playoff row, and a row counts when its match exists
                // and the team plays home or away. Ordering by round descending puts the deepest
                // round the team reached first.
                var _listeEquipe = liste_playoffs.Where(u => (cm = Calendrier_SVC.RechercherMatchParId(u.IdMatch)) != null && (cm.EquipeHome == equipe.IdEquipe || cm.EquipeAway == equipe.IdEquipe)).OrderByDescending(u => u.Tour).ToList();
                if (_listeEquipe.Count > 0)
                {
                    en_playoff = true;

                    var playoff_name = Competitions_SVC.RechercherPhaseFromChampionnat(_idCompetition, _id, 0);
                    var tour = _listeEquipe[0].Tour;
                    // The deepest round played in the same conference and group as the team's
                    // deepest match. For example, a last match in TOUR_8 while TOUR_4 rows exist
                    // gives the eliminated label naming the TOUR_8 round.
                    var tour_premier_equipe_qualifiee = liste_playoffs.Where(u => u.Conference == _listeEquipe[0].Conference && u.Groupe == _listeEquipe[0].Groupe).OrderByDescending(u => u.Tour).Select(e => e.Tour).FirstOrDefault();

                    if (tour < tour_premier_equipe_qualifiee)
                    {
                        situation = situation + Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" + (afficher_nom_phase ? playoff_name + ", " : "") + this.RechercherNomDuTourDePlayoff(tour) + ")";
                    }
                    else
                    {
                        // The team is in the furthest round of its group, so only the caller's
                        // equipe_eliminee flag can mark it as out.
                        situation += equipe_eliminee ? Localisation.GetStringFromResources("COMPETITION_ELIMINEE") + " (" : "";
                        situation += (afficher_nom_phase ? playoff_name + ", " : "") + this.RechercherNomDuTourDePlayoff(tour);
                        situation += equipe_eliminee ? ")" : "";
                    }
                }

                // With no match in this phase, the answer comes from the previous phase, which is
                // told the team is eliminated when no bracket of this phase resolves to it.
                if (en_playoff == false && _ordre > 0)
                {
                    var phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));
                    if (phase != null)
                    {
                        return phase.RetournerLaSituationDeLEquipe(equipe, annee, !this.EstCeQueLEquipeEstEnLicePourCettePhase(equipe, competition), afficher_nom_phase);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLaSituationDeLEquipe"));
            }

            // Also returned after an exception, holding whatever text was built by then.
            return new TupleSituationTeamInCompetition(competition, situation);
        }

        /// <summary>
        /// Prefers the round name configured for this phase, localized. When none is configured or
        /// its localized text is empty, it falls back to built-in keys for each round constant.
        /// Round values not in the switch give an empty string.
        /// </summary>
        public override string RechercherNomDuTourDePlayoff(byte tour)
        {
            string nom_tour = string.Empty;

            var nomTourFromDB = this.RechercherNomDuTour(tour);
            // The assignment inside the condition keeps the localized configured name when it is
            // not empty, so the switch only runs on the fallback path.
            if (nomTourFromDB == null || (nom_tour = Localisation.GetStringFromResources(nomTourFromDB.CleLocalisation)).Length == 0)
            {
                switch (tour)
                {
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_128: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_128");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_64: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_64");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_32: nom_tour = Localisation.GetStringFromResources("TOUR_COUPE_32");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_16: nom_tour = Localisation.GetStringFromResources("PLAYOFF_HUITIEME");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_8: nom_tour = Localisation.GetStringFromResources("PLAYOFF_QUART");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_4: nom_tour = Localisation.GetStringFromResources("PLAYOFF_DEMI");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_PETITE_FINALE: nom_tour = Localisation.GetStringFromResources("PETITE_FINALE");
                        break;
                    case (byte)Calendrier_CONSTANTES.Tours.TOUR_FINAL: nom_tour = Localisation.GetStringFromResources("PLAYOFF_FINALE");
                        break;
                }
            }

            return nom_tour;
        }

        /// <summary>
        /// Picks where the phase's entering teams come from, using _provenanceEquipes. For the
        /// previous-competition-or-national-cup source, Phases_SVC gets the first already-qualified
        /// id (0 if the list is empty) along with the whole list. The national-cup source always
        /// passes 0 in that place. Other sources give an empty list; after an exception the initial
        /// empty list is returned.
        /// </summary>
        public override List<int> RechercherLesEquipesQualifieesAuDebut(Competition competition, List<int> _listeEquipesDejaQualifiees, short annee)
        {
            var ListEquipeQualifiees = new List<int>();

            try
            {
                switch (this._provenanceEquipes)
                {
                    case (byte)Phase_CONSTANTES.ProvenanceEquipes.PROVENANCE_CHAMPIONNAT:
                        ListEquipeQualifiees = Phases_SVC.RechercherLesEquipesQualifieesDebutDepuisLeChampionnat(this, competition);
                        break;
                    case (byte)Phase_CONSTANTES.ProvenanceEquipes.PROVENANCE_COMPETITION_PRECEDENTE_OU_COUPE_NATIONALE:
                        ListEquipeQualifiees = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, _listeEquipesDejaQualifiees.Count > 0 ? _listeEquipesDejaQualifiees[0] : 0, _listeEquipesDejaQualifiees, annee, ListeEquipesQualifiees);
                        break;
                    case (byte)Phase_CONSTANTES.ProvenanceEquipes.PROVENANCE_COUPE_NATIONALE:
                        ListEquipeQualifiees = Phases_SVC.RechercherLesEquipesQualifieesDepuisUneAutreCompetition(competition, this, 0, _listeEquipesDejaQualifiees, annee, ListeEquipesQualifiees);
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLesEquipesQualifieesAuDebut"));
            }

            return ListEquipeQualifiees;
        }

        /// <summary>
        /// Ranks one conference and group from stored results for the current season, walking from
        /// the final back through earlier rounds. The final's winner comes first, then each round's
        /// losers in tie-index order. For example, if the round before the final is the four-team
        /// round: champion 1, finalist 2, the four-team round's losers 3 and 4. On an exception,
        /// the ranking built so far is returned.
        /// </summary>
        public override List<Classement> RechercherLeClassementDeLaPhase(int id_conference, int groupe)
        {
            var classementfinale = new List<Classement>();

            try
            {
                // Item1 is the connection the commands run on; Item2 says whether it must be reset
                // after the walk.
                DatabaseInfos d = Connexion_Bdd.getCurrentSQLiteConnection();

                int id_comp = this._idCompetition;
                short annee = Calculs.GetAnneeDebut();
                byte this_tour_internal = (byte)Calendrier_CONSTANTES.Tours.TOUR_FINAL;

                while (this_tour_internal > (byte)Calendrier_CONSTANTES.Tours.TOUR_128)
                {
                    // Number of ties in the round, which sizes the winner and loser arrays; slots
                    // left at 0 are skipped when ranking.
                    int match_nbr = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(this_tour_internal);

                    int m = 0;
                    int[] equipe_perdu = new int[match_nbr];
                    int[] equipe_gagne = new int[match_nbr];
                    while (m < match_nbr)
                    {
                        var tab_score_match = new int[2];
                        // Returns one row per played leg of the tie at index m; legs without a row
                        // in DYN_resultat are left out by the join.
                        using (SQLiteCommand sqlcom_classement_playoff = new SQLiteCommand(
                                  "SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,"
                                  + "DYN_resultat.home_score, DYN_resultat.away_score "
                                  + " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier "
                                  + "WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match "
                                  + "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) "
                                  + "AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match "
                                  + "AND DYN_playoff_correspondance.id_competition=@id_competition "
                                  + "AND DYN_playoff_correspondance.id_phase=@id_phase  "
                                  + "AND DYN_playoff_correspondance.tour=@tour "
                                  + "AND DYN_playoff_correspondance.annee=@annee "
                                  + "AND DYN_playoff_correspondance.conference=@conference "
                                  + "AND DYN_playoff_correspondance.groupe=@groupe "
                                  + "AND DYN_playoff_correspondance.index_match=@index_match", d.Item1))
                        {
                            sqlcom_classement_playoff.Parameters.AddWithValue("@id_competition", id_comp);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@id_phase", this.Id);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@tour", this_tour_internal);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@annee", annee);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@conference", id_conference);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@groupe", groupe);
                            sqlcom_classement_playoff.Parameters.AddWithValue("@index_match", m);

                            using (SQLiteDataReader dr = sqlcom_classement_playoff.ExecuteReader())
                            {
                                var nombreMatchPerdus = 0;
                                var nombreMatchGagnes = 0;

                                var equipe = new int[2];
                                int col = 0;

                                var score_team_1 = 0;
                                var score_team_2 = 0;

                                while (dr.Read())
                                {
                                    // The first row fixes team 1 as its home side and team 2 as
                                    // its away side; later rows may have the sides swapped.
                                    if (col == 0)
                                    {
                                        equipe[0] = Convert.ToInt32(dr["equipe_home"]);
                                        equipe[1] = Convert.ToInt32(dr["equipe_away"]);
                                    }

                                    var score_home = Convert.ToInt32(dr["home_score"]);
                                    var score_away = Convert.ToInt32(dr["away_score"]);

                                    // Each leg is counted for team 1 or team 2 whichever side they
                                    // played, and each team's goals go to its own total. A level
                                    // leg falls to the else branch and counts for that row's away
                                    // team. Example: 2-1 with team 1 at home, then 1-1 with sides
                                    // swapped: team 1 wins both legs and leads 3-2 on goals.
                                    if (score_home > score_away)
                                    {
                                        if (equipe[0] == Convert.ToInt32(dr["equipe_home"]))
                                        {
                                            nombreMatchGagnes++;
                                            score_team_1 += score_home;
                                            score_team_2 += score_away;
                                        }
                                        else
                                        {
                                            nombreMatchPerdus++;
                                            score_team_1 += score_away;
                                            score_team_2 += score_home;
                                        }
                                    }
                                    else
                                    {
                                        if (equipe[1] == Convert.ToInt32(dr["equipe_away"]))
                                        {
                                            nombreMatchPerdus++;
                                            score_team_1 += score_home;
                                            score_team_2 += score_away;
                                        }
                                        else
                                        {
                                            nombreMatchGagnes++;
                                            score_team_1 += score_away;
                                            score_team_2 += score_home;
                                        }
                                    }

                                    col++;
                                }
                                dr.Close();

                                // A two-leg tie picks the winner on aggregate score, as
                                // VerifierPlay settles it; other ties pick it on legs won. A tie on
                                // either measure goes to the first-row away team.
                                if (col == 2)
                                {
                                    if (score_team_1 > score_team_2)
                                    {
                                        equipe_gagne[m] = equipe[0];
                                        equipe_perdu[m] = equipe[1];
                                    }
                                    else
                                    {
                                        equipe_gagne[m] = equipe[1];
                                        equipe_perdu[m] = equipe[0];
                                    }
                                }
                                else
                                {
                                    if (nombreMatchGagnes > nombreMatchPerdus)
                                    {
                                        equipe_gagne[m] = equipe[0];
                                        equipe_perdu[m] = equipe[1];
                                    }
                                    else
                                    {
                                        equipe_gagne[m] = equipe[1];
                                        equipe_perdu[m] = equipe[0];
                                    }
                                }
                                m++;

                                // When no row came back, both ids stay 0, the remaining ties of
                                // this round are not queried, and the zero slots add nothing to
                                // the ranking.
                                if(equipe[0] == 0 && equipe[1] == 0)
                                {
                                    m = match_nbr;
                                }
                            }
                        }
                    }

                    // Winners are ranked only in a one-match round or in the round equal to
                    // _tourMax; in every other round only losers are added. When later rounds have
                    // no rows, the winners of the _tourMax round therefore head the ranking.
                    if (match_nbr == 1 || this_tour_internal == this._tourMax)
                    {
                        for (int i = 0; i < equipe_gagne.Length; i++)
                        {
                            if (equipe_gagne[i] != 0)
                            {
                                // Positions follow insertion order, since Count + 1 is read before
                                // the add.
                                classementfinale.Add(new Classement(equipe_gagne[i], (short)(classementfinale.Count + 1)));
                            }
                        }
                    }
                    for (int j = 0; j < equipe_perdu.Length; j++)
                    {
                        if (equipe_perdu[j] > 0)
                        {
                            classementfinale.Add(new Classement(equipe_perdu[j], (short)(classementfinale.Count + 1)));
                        }
                    }

                    // Moves to the previous round; when RechercherTourPrecedent returns the same
                    // round, setting 0 ends the loop.
                    var tour_new = LibCONSTANTES.Calendriers.Calendrier_CONSTANTES.RechercherTourPrecedent(this_tour_internal, true);
                    if (tour_new != this_tour_internal)
                    {
                        this_tour_internal = tour_new;
                    }
                    else
                    {
                        this_tour_internal = 0;
                    }
                }
               
                // The connection is reset only when Item2 asks for it, after all rounds are read.
                if (d.Item2) { Connexion_Bdd.resetCurrentSQLiteConnection(); }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RechercherLeClassementDeLaPhase"));
            }

            return classementfinale;
        }

        /// <summary>
        /// Tells whether some first-round bracket of this phase resolves to the team. The brackets
        /// come from _listeBrackets, or default first-round brackets when none are set. Each
        /// bracket is resolved against the start-of-phase qualified teams and the previous phase,
        /// and the scan stops at the first match. An exception gives false.
        /// </summary>
        public override bool EstCeQueLEquipeEstEnLicePourCettePhase(Equipe equipe, Competition competition)
        {
            var result = false;

            try
            {
                var annee = Calculs.GetAnneeDebut();
                // An empty already-qualified list makes the previous-competition source use 0 as
                // its first id.
                var listeEquipeQualifiees = this.RechercherLesEquipesQualifieesAuDebut(competition, new List<int>(), annee);
                PhaseCompetition prev_phase = null;
                if (this._ordre > 0)
                {
                    prev_phase = competition.Regles.RechercherPhaseDepuisIndex((byte)(this._ordre - 1));
                }

                var tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(_listeBrackets, 0, this._nombreEquipesTotal);
                var listeBracketsCompetition = _listeBrackets;

                if (listeBracketsCompetition == null || listeBracketsCompetition.Count == 0)
                {
                    listeBracketsCompetition = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, 0, this, prev_phase, this.NombreEquipesTotal, 0, 0);
                }

                for (int i = 0; i < listeBracketsCompetition.Count && !result; i++)
                {
                    var id_team = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, listeBracketsCompetition[i], prev_phase, annee, listeEquipeQualifiees);

                    if (id_team == equipe.IdEquipe)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstEnLicePourCettePhase"));
            }

            return result;
        }

        /// <summary>
        /// True only when the team has a match in this phase and its deepest round is below the
        /// deepest round of any match in the phase. This covers all conferences and groups, unlike
        /// the per-group comparison in RetournerLaSituationDeLEquipe. A team with no match here
        /// gives false, and so does an exception.
        /// </summary>
        public override bool EstCeQueLEquipeEstElimineeDeLaPhase(Equipe equipe, Competition competition)
        {
            var eliminee = false;

            try
            {
                short annee = Calculs.GetAnneeDebut();

                var liste_playoffs = Calendrier_SVC.RechercherMatchsPlayoffsTriesParTour(_idCompetition, _id, annee);

                CalendrierMatch cm = null;

                var _listeEquipe = liste_playoffs.Where(u => (cm = Calendrier_SVC.RechercherMatchParId(u.IdMatch)) != null && (cm.EquipeHome == equipe.IdEquipe || cm.EquipeAway == equipe.IdEquipe)).OrderByDescending(u => u.Tour).ToList();
                if (_listeEquipe.Count > 0)
                {
                    var playoff_name = Competitions_SVC.RechercherPhaseFromChampionnat(_idCompetition, _id, 0);
                    var tour = _listeEquipe[0].Tour;
                    var tour_premier_equipe_qualifiee = liste_playoffs.OrderByDescending(u => u.Tour).Select(e => e.Tour).FirstOrDefault();

                    if (tour < tour_premier_equipe_qualifiee)
                    {
                        eliminee = true;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueLEquipeEstElimineeDeLaPhase"));
            }

            return eliminee;
        }

        /// <summary>
        /// The detailed forms pass liens by reference to Phases_SVC, so whatever links that call
        /// adds stay with the caller; the matching properties below strip them instead.
        /// </summary>
        public override string DescriptionQualificationDebutDetaillee(ref List<LinkSentence> liens)
        {
            var description = string.Empty + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens);

            return description;
        }

        public override string DescriptionRelegationsPromotionsDetaillee(ref List<LinkSentence> liens)
        {
            var description = string.Empty + Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens);

            return description;
        }

        public override string DescriptionQualificationFinDetaillee(ref List<LinkSentence> liens)
        {
            var description = string.Empty + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens);

            return description;
        }

        /// <summary>
        /// The organizers' text comes only from Phases_SVC for the given season.
        /// </summary>
        public override string DescriptionOrganisateurs(Competition competition, short annee)
        {
            var description = string.Empty;
           
            description = Phases_SVC.DescriptionDesOrganisateurs(competition, annee);

            return description;
        }

        /// <summary>
        /// Localizes the phase-name key; an empty key gives an empty name without a lookup.
        /// </summary>
        protected string NomPhaseForce
        {
            get
            {
                if (nom_phase.Length > 0) { return Localisation.GetStringFromResources(nom_phase); }
                return "";
            }
        }

        /// <summary>
        /// Same rule as the name: an empty description key gives an empty text.
        /// </summary>
        protected string DescriptionPhaseForce
        {
            get
            {
                if (description_phase.Length > 0) { return Localisation.GetStringFromResources(description_phase); }
                return "";
            }
        }

        public override string NomPhase { get { return NomPhaseForce; } }

        public override string DescriptionPhase { get { return DescriptionPhaseForce; } }

        /// <summary>
        /// Same text as DescriptionRelegationsPromotionsDetaillee, but the links gathered in a
        /// local list are removed with EnleverLesLiens before the text is returned.
        /// </summary>
        public override string DescriptionRelegationsPromotions
        {
            get
            {
                var description = string.Empty;
                var liens = new List<LinkSentence>();
                description = Phases_SVC.EnleverLesLiens(description + Phases_SVC.DescriptionGroupeeSansLienDesRelegationsPromotions(this, ref liens), liens);

                return description;
            }
        }

        /// <summary>
        /// Link-free form of DescriptionQualificationFinDetaillee, built on a throwaway link list.
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                var description = string.Empty;
                var liens = new List<LinkSentence>();
                description = Phases_SVC.EnleverLesLiens(description + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesFinDansUneAutreCompetition(this, ref liens), liens);

                return description;
            }
        }

        /// <summary>
        /// Link-free form of DescriptionQualificationDebutDetaillee, built on a throwaway link
        /// list.
        /// </summary>
        public override string DescriptionQualificationDebut
        {
            get
            {
                var description = string.Empty;
                var liens = new List<LinkSentence>();
                description = Phases_SVC.EnleverLesLiens(description + Phases_SVC.DescriptionGroupeeSansLienDesEquipesQualifieesDebut(this, ref liens), liens);

                return description;
            }
        }
    }
}
