/*
 * Builds the calendar of a seven-game final between the teams qualified from two brackets, and
 * later turns the played results into a two-team final ranking. Scheduling starts in
 * CreerCalendrierPhase, which passes round code 150 to CreerCalendrierTourSuivant, which calls
 * CreerFinaleMELTANIA. That method persists the matches, their playoff correspondences,
 * series-check events and a phase-end event, then records the competition's progress.
 * RetournerLeClassementFinalDeLaPhase reads the played matches back and counts wins per team. Both
 * database methods take the current SQLite connection, reset it when its second item is true, and
 * catch every exception, passing it to Monitoring.Exception instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;

using LibSVC.Calendriers;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Phases;
using LibCONSTANTES.Competitions;
using LibMETIER.Evenements;

using LibTRANSVERSE.Helper;
using LibBDD;
using LibDAO.Calendriers;
using LibMEMOIRE.Partie;
using LibSVC.Classements;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Calendrier;
using LibCONSTANTES.Calendriers;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    ///<summary>
    ///Phase finale MELTANIA
    ///</summary>
    ///<pdoc>
    ///La phase MELTANIA étant à élimination directe, il est donc normal que la phase se compose qu'elle même
    /// </pdoc>
    public class PhaseFinaleMELTANIA : PhasePlayoffs
    {


        /// <summary>
        /// constructeur métier pour la finale MELTANIA
        /// </summary>
        public PhaseFinaleMELTANIA(SQLiteDataReader r) : base(r) { }

        /// <summary>
        /// Créer la finale MELTANIA
        /// </summary>
        public void CreerFinaleMELTANIA(Competition competition)
        {
            try
            {
                // The season's starting year keys the qualifier lookups, the regular-season
                // rankings and the playoff correspondences below.
                Int16 annee = Calculs.GetAnneeDebut();
                DateTime dateDuDernierMatch = new DateTime();
                // The round number comes from the phase's total team count and is stored on every
                // match, correspondence and series-check event of the final.
                Byte tour = Calendrier_CONSTANTES.RechercherTourEnFonctionDuNombreDEquipe(_nombreEquipesTotal);
                // The phase ordered immediately before this one supplies the bracket qualifiers.
                PhaseCompetition phaseFinaleConference = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 1));
                // The first candidate date is tomorrow, so no game is scheduled on the current
                // day.
                DateTime dateActuelle = Partie_Memoire.DateActuelle.AddDays(1);

                Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);


                //Une série 7 matches maximum
                int nbMatches = 7;

                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                DeterminerDateMatch determinerDateMatch = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                // Only brackets with match index 0 count, in Id order: the first yields equipe1
                // and the second equipe2.
                List<CompetitionBracket> brackets = _listeBrackets.Where(u => u.IndexMatch == 0).OrderBy(u => u.Id).ToList();

                // With any other bracket count no match is created, but the phase-end event and
                // progress update below still run.
                if (brackets != null && brackets.Count == 2)
                {
                    //Récupérer les équipes qualifiées
                    int equipe1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, brackets[0], phaseFinaleConference, annee, new List<int>());
                    int equipe2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, brackets[1], phaseFinaleConference, annee, new List<int>());
                    EquipeClub clubHome = EquipesClubs_SVC.RechercherEquipeParId(equipe1);
                    EquipeClub clubAway = EquipesClubs_SVC.RechercherEquipeParId(equipe2);
                    Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe1);
                    Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, equipe2);

                    //Déterminer la date des futurs matches
                    DateTime datour = dateActuelle;
                    // The places are those of the regular season, the phase before the conference playoffs.
                    PhaseCompetition saisonReguliere = competition.Regles.RechercherPhaseDepuisIndex((byte)(_ordre - 2));
                    // A lower number means a better place. The better-placed team hosts games 1,
                    // 2, 5 and 7, and on equal places equipe2 is treated as the better-placed
                    // team.
                    Int16 classementEquipe1 = Classements_SVC.RechercherClassementEquipe(saisonReguliere, equipe1, annee);
                    Int32 classementEquipe2 = Classements_SVC.RechercherClassementEquipe(saisonReguliere, equipe2, annee);
                    int idEquipeClassement1 = 0;
                    int idEquipeClassement2 = 0;
                    int equipeHome = 0;
                    int equipeAway = 0;
                    // Example: equipe1 placed 2nd and equipe2 5th puts equipe1 at home in games 1,
                    // 2, 5 and 7. idEquipeClassement1/2 hold the reversed pairing used for the
                    // other games.
                    if (classementEquipe1 < classementEquipe2)
                    {
                        equipeHome = equipe1;
                        equipeAway = equipe2;
                        
                        idEquipeClassement1 = equipe2;
                        idEquipeClassement2 = equipe1;
                    }
                    else
                    {
                        equipeHome = equipe2;
                        equipeAway = equipe1;

                        idEquipeClassement1 = equipe1;
                        idEquipeClassement2 = equipe2;
                    }

                    ////Remise à jour de la date de ce premier matches
                    for (int j = 1; j <= nbMatches; j++)
                    {
                        //Gestion des terrains neutres
                        int _equipeHome = equipeHome;
                        int _equipeAway = equipeAway;

                        //Terrain neutre
                        if (j == 3 || j == 4 || j == 6)
                        {
                            // Games 3, 4 and 6 swap the pairing, so the team that hosts the other
                            // four games plays away.
                            _equipeHome = idEquipeClassement1;
                            _equipeAway = idEquipeClassement2;
                        }

                        // Moves forward to the next Tuesday, Thursday or Saturday, staying put if
                        // datour already is one. Example: starting on a Wednesday puts game 1 on
                        // Thursday, game 2 on Saturday and game 3 on the following Tuesday, before
                        // any change by DeterminerDateDuMatch.
                        while (datour.DayOfWeek != DayOfWeek.Tuesday && datour.DayOfWeek != DayOfWeek.Thursday && datour.DayOfWeek != DayOfWeek.Saturday)
                        {
                            datour = datour.AddDays(1);
                        }
                        
                        DateTime date2 = datour;
                        // The venue is the hosting club's IdSalle, chosen by comparing the home id
                        // with equipe1. Both clubs were loaded once, before the loop.
                        CalendrierMatch m = new CalendrierMatch(_idCompetition, _equipeHome, _equipeAway, (_equipeHome == equipe1 ? clubHome : clubAway).IdSalle, date2, competition.ChampionnatPays, 0, 0, competition.TypeCompetition, (int)tour, 0, _id, (byte)0);
                        // This call may change m.DateDuMatch, so the tracking and events below
                        // read the date back from m rather than using date2.
                        determinerDateMatch.DeterminerDateDuMatch(m);


                        // Keeps the latest scheduled date. It starts at DateTime's default value,
                        // so the first match always replaces it.
                        if (dateDuDernierMatch.CompareTo(m.DateDuMatch) < 0)
                        {
                            dateDuDernierMatch = m.DateDuMatch;

                        }


                        Calendrier_DAO.PersisterUnMatch(m);

                        // IdMatch is read after persisting because the correspondence and the
                        // series-check event are keyed on it.
                        int idMatch = m.IdMatch;

                        // Links the match to this competition, phase and round, passing its game
                        // number j.
                        Calendrier_SVC.AjouterPlayoffsCorrespondance(_idCompetition, idMatch, (byte)j, (byte)0, tour, annee, 0, 0, _id);

                        double milieuSerie = ((double)nbMatches / 2);


                        // milieuSerie is 3.5, so games 4 to 7 each get a VerifierPlayoff event on
                        // the day after they are played. A seven-game series can only be decided
                        // once a team reaches four wins.
                        if (j > milieuSerie && nbMatches > 1)
                        {
                            DateTime date3 = m.DateDuMatch.AddDays(1);
                            Evenements_SVC.AjouterEvenement(0, date3.Day, date3.Month, date3.Year, new VerifierPlayoff(), _idCompetition, 0, tour, idMatch, 0, Id, 0, 0, 1, "");

                        }
                        // The next search starts from the day after datour, not from any date
                        // DeterminerDateDuMatch chose.
                        datour = datour.AddDays(1);
                    }
                }

                // The phase ends two days after the last game. If no match was created, the date
                // is still DateTime's default, so the event falls on 3 January of year 1.
                dateDuDernierMatch = dateDuDernierMatch.AddDays(2);
                Evenements_SVC.AjouterEvenement(0, dateDuDernierMatch.Day, dateDuDernierMatch.Month, dateDuDernierMatch.Year, new FinPhase(), competition.Id, Id, 0, 0, 0, 0, 0, 0, 0, ""); //phase idex

                // Records that the competition has reached this phase's order.
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, Ordre);

                // The connection is reset only when the second item returned by
                // getCurrentSQLiteConnection is true.
                if (dbi.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ee)
            {
                // The exception is logged with the type and method name and then swallowed, so
                // matches already persisted stay in place.
                Monitoring.Exception(ee, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Créer le calendrier de la phase en cours
        /// </summary>
        /// <param name="competition"></param>
        public override void CreerCalendrierPhase(Competition competition)
        {
            // 150 is the only round code CreerCalendrierTourSuivant reacts to, and it triggers
            // creation of the whole final.
            CreerCalendrierTourSuivant(competition, 150, 0);

        }

        /// <summary>
        /// Créer le calendrier pour le prochain tout
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="tour_termine"></param>
        /// <param name="id_conference"></param>
        public override void CreerCalendrierTourSuivant(Competition competition, Byte tour_termine, int id_conference)
        {
            try
            {
                //Tour de FINALE MELTANIA
                if (tour_termine == 150)
                {
                    // Any other finished round, and id_conference, are ignored.
                    CreerFinaleMELTANIA(competition);
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Retourner le classement final de la phase
        /// </summary>
        public override List<Int32> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                //Initialisation des variables
                int tourFinalePlayoffs = 80;
                Int16 annee = Calculs.GetAnneeDebut();
                int _idChampionnat = _idCompetition;
                int indexMatch = 0;
                int vit1 = 0;
                int vit2 = 0;

                // Selects the teams and scores of this phase's matches that already have a result,
                // for round 80, the current season and match index 0.
                using (SQLiteCommand c = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score  FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                    "WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@idCompetition" +
                    " AND DYN_playoff_correspondance.id_phase = @idPhase" +
                    " AND DYN_playoff_correspondance.tour=@tour" +
                    " AND DYN_playoff_correspondance.annee=@annee" +
                    " AND DYN_playoff_correspondance.index_match=@indexMatch", dbi.Item1))
                {
                    c.Parameters.AddWithValue("@idCompetition", _idChampionnat);
                    c.Parameters.AddWithValue("@idPhase", Id);
                    c.Parameters.AddWithValue("@tour", tourFinalePlayoffs);
                    c.Parameters.AddWithValue("@annee", annee);
                    c.Parameters.AddWithValue("@indexMatch", indexMatch);

                    using (SQLiteDataReader r = c.ExecuteReader())
                    {
                        int comptevit1 = 0;
                        int vit2compte = 0;
                        int[] equipes = new int[2];
                        int i = 0;
                        while (r.Read())
                        {
                            if (i == 0)
                            {
                                // The first row fixes the team order: equipes[0] is its home team
                                // and equipes[1] its away team. With no rows both stay 0.
                                equipes[0] = Convert.ToInt32(r["equipe_home"]);
                                equipes[1] = Convert.ToInt32(r["equipe_away"]);
                            }
                            int vit1vit2 = Convert.ToInt32(r["home_score"]);
                            int vit1vit1 = Convert.ToInt32(r["away_score"]);

                            // A home win credits whichever team was at home. Otherwise, including
                            // a draw, the away team is credited. Example: A at home beats B 3–1,
                            // so comptevit1 becomes 1. Later, B at home loses 2–4 to A; the away
                            // team A is not equipes[1], so comptevit1 becomes 2.
                            if (vit1vit2 > vit1vit1)
                            {
                                if (equipes[0] == Convert.ToInt32(r["equipe_home"]))
                                {
                                    comptevit1++;
                                }
                                else
                                {
                                    vit2compte++;
                                }
                            }
                            else
                            {
                                if (equipes[1] == Convert.ToInt32(r["equipe_away"]))
                                {
                                    vit2compte++;
                                }
                                else
                                {
                                    comptevit1++;
                                }
                            }

                            i++;
                        }

                        r.Close();

                        // Equal win counts, including the no-row case, rank equipes[1] first.
                        if (comptevit1 > vit2compte)
                        {
                            vit1 = equipes[0];
                            vit2 = equipes[1];
                        }
                        else
                        {
                            vit1 = equipes[1];
                            vit2 = equipes[0];
                        }

                        // Winner then loser are appended to the caller's list, which is also the
                        // return value. With no rows, two zeros are appended.
                        classement.Add(vit1);
                        classement.Add(vit2);
                    }
                }

                if (dbi.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ee)
            {
                Monitoring.Exception(ee, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            // After an exception the list is returned as it stood, possibly without the two ids.
            return classement;
        }



        #region Getters/Setters

        ///<summary>Nom de la phase</summary>
        public override string NomPhase
        {
            get
            {
                // The phase name uses the generic playoff-final key, while the format and
                // description texts below use MELTANIA-specific keys.
                return LibLOCA.Localisation.GetStringFromResources("PLAYOFF_FINALE");
            }
        }


        ///<summary>Format de la phase</summary> 
        public override string DescriptionFormat
        {
            get
            {
                return LibLOCA.Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_FORMAT");
            }
        }

        ///<summary>Description de la phase</summary> 
        public override string DescriptionPhase
        {
            get
            {
                return LibLOCA.Localisation.GetStringFromResources("PHASE_MELTANIA_FINALE_DESCRIPTION");
            }
        }

        ///<summary>Description du mode de qualification</summary>
        public override string DescriptionQualificationDebut
        {
            get
            {
                return LibLOCA.Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_FINALE_DEBUT");
            }
        }

        ///<summary>Description du mode de qualification</summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                return LibLOCA.Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_FINALE_FIN");
            }
        }
        #endregion
    }
}
