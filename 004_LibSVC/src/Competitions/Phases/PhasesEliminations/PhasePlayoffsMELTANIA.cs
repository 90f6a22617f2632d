using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions.Phases;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibBDD;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Calendriers;
using LibSVC.Calendriers;
using LibMEMOIRE.Partie;
using LibSVC.Competitions.Clubs;
using LibCONSTANTES.Parties;
using LibDAO.Classements;
using LibDAO.Calendriers;
using LibSVC.Equipes;
using LibSVC.Evenements;
using LibLOCA;
using LibMETIER.Calendrier;

namespace LibSVC.Competitions.Phases.PhasesEliminations
{
    /// <summary>
    /// Playoff phase in which each conference plays best-of-seven series. The first round is built
    /// from brackets, and each later round pairs the winners of two adjacent series from the round
    /// before. Events queued on the game calendar move the phase forward.
    /// </summary>
    public class PhasePlayoffsMELTANIA: PhasePlayoffs
    {
        #region Constructeur

        /// <summary>
        /// Constructeur (instancie un phase stockée dans la BDD)
        /// </summary>
        /// <param name="r">SQLiteDataReader</param>
        public PhasePlayoffsMELTANIA(SQLiteDataReader r) : base(r)
        {
        }
       
        #endregion

        #region Méthodes

        /// <summary>
        /// Créer le calendrier du premier tour et le sauvegarder
        /// </summary>
        /// <param name="competition">Competition</param>
        public override void CreerCalendrierPhase(Competition competition)
        {
            // 150 is the value that means "the phase has not started yet", so this call builds the
            // first round.
            CreerCalendrierTourSuivant(competition, 150, 0);
        }

        /// <summary>
        /// Créer le calendrier du premier tour ou du tour suivant et les sauvegarder
        /// </summary>
        /// <param name="competition">Competition</param>
        /// <param name="tour_termine">byte (le premier tour est le tour 150)</param>
        /// <param name="id_conference">int</param>
        public override void CreerCalendrierTourSuivant(Competition competition, byte tour_termine, int id_conference)
        {
            try
            {
                //instanciation des variables
                byte tour;

                //le tour termine est le 150, on crée le premier tour des play-offs
                if (tour_termine == 150)
                {
                    this.CreerPremierTourMELTANIA(competition);
                }

                //sinon
                else
                {
                    //recherche du tour suivant
                    tour = Calendrier_CONSTANTES.RechercherTourSuivant(tour_termine);

                    //on verifie que l'on n'a pas depasse le tour maximal
                    if (tour != 200 && (this._tourMax == 0 || tour <= this._tourMax))
                    {
                        //on crée le tour suivant 
                        this.CreerTourSuivantMELTANIA(competition, tour, tour_termine);
                    }

                }
            }
            catch (Exception ex)
            {

                // Exceptions are logged and swallowed, so a caller cannot tell whether the round
                // was created. Matches saved before the failure stay in the database.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerCalendrierTourSuivant"));
            }
        }

        /// <summary>
        /// Méthode permettant de retourner le classement final d'une phase des play-offs
        /// </summary>
        /// <param name="classement">List</param>
        /// <returns>List</returns>
        public override List<int> RetournerLeClassementFinalDeLaPhase(List<int> classement)
        {
            try
            {
                //instanciation des variables
                DatabaseInfos dbi;
                // The walk starts at 80, the round that closes the phase (see the FinPhase branch
                // when round 80 is created).
                byte tour = 80;
                short saison = Calculs.GetAnneeDebut();
                int id_competition = this._idCompetition;
                List<ConferenceChampionnat> l_conferences;
                byte tour_precedent;

                //requete SQL
                dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                //on recherche les conferences de la competition
                l_conferences = CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(this._idCompetition);

                //on commence a la fin de la phase
                while (tour >= 50)
                {
                    //on recherche le nombre de matchs du tour
                    int nombre_matchs_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour);

                    //on instancie un tableau qui contient les rankings de la conference courante
                    int[] Gagnant = new int[nombre_matchs_tour * 2];
                    // Each array holds one slot per series for two conferences. Example: 4 series
                    // per conference gives 8 slots, with indexes 0-3 for the first conference and
                    // 4-7 for the second.
                    int[] Perdants = new int[nombre_matchs_tour * 2];

                    //on parcourt les conferences de la competition
                    for (int j = 0; j < l_conferences.Count; j++)
                    {
                        int index_match = 0;
                        int id_conference = l_conferences[j].Id;

                        //on calcule la position de toutes ses equipes  
                        //on parcourt les matchs d'un meme tour
                        while (index_match < nombre_matchs_tour)
                        {
                            using (SQLiteCommand cmd = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score "
                            + " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                                " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.conference=@conference  "
                            +   "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                                " AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition   "
                            +   "AND DYN_playoff_correspondance.id_phase = @id_phase "
                            + " AND DYN_playoff_correspondance.tour=@tour "
                            + " AND DYN_playoff_correspondance.annee=@annee  AND DYN_playoff_correspondance.index_match=@index_match", dbi.Item1))
                            {
                                cmd.Parameters.AddWithValue("@conference", id_conference);
                                cmd.Parameters.AddWithValue("@id_competition", id_competition);
                                cmd.Parameters.AddWithValue("@id_phase", this._id);
                                cmd.Parameters.AddWithValue("@tour", tour);
                                cmd.Parameters.AddWithValue("@annee", saison);
                                cmd.Parameters.AddWithValue("@index_match", index_match);

                                using (SQLiteDataReader r = cmd.ExecuteReader())
                                {
                                    //instanciation des variables
                                    int victoire_equipe_home = 0;
                                    int victoire_equipe_away = 0;
                                    int[] equipes = new int[2];
                                    int id_match = 0;
                                    int position;

                                    //on parcourt le livre des scores
                                    while (r.Read())
                                    {
                                        //on recupere les 2 équipes
                                        if (id_match == 0)
                                        {
                                            equipes[0] = Convert.ToInt32(r["equipe_home"]);
                                            equipes[1] = Convert.ToInt32(r["equipe_away"]);
                                        }

                                        //on recupere le score de chaque équipe
                                        int? score_equipe_home = Convert.ToInt32(r["home_score"]);

                                        //on recupere le score de chaque équipe
                                        int? score_equipe_away = Convert.ToInt32(r["away_score"]);

                                        //on calcule le nombre de victoires de chaque equipe
                                        if (score_equipe_home > score_equipe_away)
                                        {
                                            // The home side won this game. It is credited to
                                            // equipes[0] only if equipes[0] is this game's home
                                            // team, otherwise to the other team.
                                            if (equipes[0] == Convert.ToInt32(r["equipe_home"]))
                                            {
                                                victoire_equipe_home++;
                                            }
                                            else
                                            {
                                                victoire_equipe_away++;
                                            }
                                        }
                                        else
                                        {
                                            // A draw, or an away win, lands in this branch. The
                                            // win goes to equipes[1] if it was this game's away
                                            // team, otherwise to equipes[0].
                                            if (equipes[1] == Convert.ToInt32(r["equipe_away"]))
                                            {
                                                victoire_equipe_away++;
                                            }
                                            else
                                            {
                                                victoire_equipe_home++;
                                            }
                                        }
                                        id_match++;
                                    }
                                    r.Close();

                                    //on calcule la position
                                    position = index_match;
                                    if (j == 1)
                                    {
                                        // The second conference writes into the upper half of the
                                        // arrays. Example: 8 slots, conference index 1, series 2
                                        // gives position 6. A third conference would reuse the
                                        // second conference's slots.
                                        position = position + (Gagnant.Length / 2);
                                    }

                                    //on stocke les gagnants/perdants des matchs
                                    if (victoire_equipe_home > victoire_equipe_away)
                                    {
                                        //la premiere équipe est gagnante
                                        Gagnant[position] = equipes[0];

                                        //la seconde équipe est perdante
                                        Perdants[position] = equipes[1];
                                    }
                                    else
                                    {
                                        //la premiere équipe est gagnante
                                        Gagnant[position] = equipes[1];

                                        //la seconde équipe est perdante
                                        Perdants[position] = equipes[0];
                                    }
                                    index_match++;
                                }
                            }
                        }
                    }

                    //si c'est le dernier match, ie le vainqueur
                    if (nombre_matchs_tour == 1)
                    {
                        int i = 0;
                        //on ajoute les gagnants
                        while (i < Gagnant.Length)
                        {
                            // Empty slots (0) are skipped. A team already in the ranking is not
                            // added twice.
                            if (Gagnant[i] != 0 && classement.Where(u => u == Gagnant[i]).Count() == 0)
                            {
                                classement.Add(Gagnant[i]);
                            }
                            i++;
                        }
                    }

                    //on ajoute les perdants
                    for (int i = 0; i < Perdants.Length; i++)
                    {
                        // Only positive ids are appended, so slots from conferences with fewer
                        // series are ignored.
                        if (Perdants[i] > 0)
                        {
                            classement.Add(Perdants[i]);
                        }
                    }

                    //on recherche le tour precedent
                    tour_precedent = Calendrier_CONSTANTES.RechercherTourPrecedent(tour, true);

                    //on met a jour le compteur
                    if (tour_precedent != tour)
                    {
                        // When the lookup returns the same round, the first round has been
                        // reached. Setting the round to 0 ends the loop, because 0 < 50.
                        tour = tour_precedent;
                    }
                    else
                    {
                        tour = 0;
                    }
                }

                // The connection is reset only when Item2 is set. The method reuses a current
                // connection opened elsewhere without closing it.
                if (dbi.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RetournerLeClassementFinalDeLaPhase"));
            }

            return classement;
        }

        /// <summary>
        /// Méthode qui permet de créer le premier tour 
        /// </summary>
        /// <param name="competition">competition</param>
        private void CreerPremierTourMELTANIA(Competition competition)
        {
            try
            {
                //instanciation des variables
                short annee = Calculs.GetAnneeDebut();
                byte tour;
                DateTime derniere_date_du_match;
                // The previous phase is the one whose Ordre is one lower. Qualified teams are read
                // from its standings.
                PhaseCompetition phase_precedente = competition.Regles.RechercherPhaseDepuisIndex((byte)(this.Ordre - 1));
                derniere_date_du_match = new DateTime();
                // Games are scheduled from tomorrow. Each game of a series then adds two days, so
                // with no adjustment game 1 falls three days from today and game 7 fifteen days
                // from today.
                DateTime date_match = Partie_Memoire.DateActuelle.AddDays(1);
                Competitions_SVC.RechercherAvancementDeLaCompetition(competition.Id);

                //on instancie les valeurs du calendrier
                int jours_entre_1er_match_tour = 8;
                int nombre_matchs_jouees = 7;
                int ecart_entre_2_matchs_meme_serie = 2;
                // The real first round comes from the brackets and can differ from the 150
                // sentinel.
                tour = CompetitionBrackets_SVC.RechercherTourInitialDeLaPhase(this._listeBrackets,0, jours_entre_1er_match_tour); //On se base sur le 1er tour des brackets pour determiner le "vrai" premier tour

                //on recherche une date de fin du championnat estimé
                //Cette date servira de base pour savoir si on genere un calendrier de Play off en mode normale ou en mode all in
                DateTime date_fin_championnat_estime = RechercherDateDeFinDeLaCompetitionEstimee(competition, date_match, tour, annee);

                //on recherche la date du debut des play off, c'est a dire la date de fin de la saison reguliere
                DateTime date_debut = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);

                //le calendrier du 1er tour des play-offs est calculé 4 jours avant la fin de la saison
                //c'est a dire 3 jours après que tous les matchs de la phase régulière ont été joués

                //Si la date de fin de championnat tombe dans moins d'une semaine on demarre les play off en mode allin
                if (date_fin_championnat_estime >= date_debut && date_match - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                {
                    // The start is shifted so it falls three days after today. Example: a five-day
                    // gap gives a shift of 2. The estimated end date moves by the same amount so
                    // later checks compare like with like.
                    int nb_jours_decalage_match_debut_all_ins = Convert.ToInt32(Math.Round((date_match - Partie_Memoire.DateActuelle).TotalDays)) - 3;

                    //on decale le debut du matchs vers le début de l'all in, i.e 3 jours après la clé calendaire des play off
                    date_match = date_match.AddDays(-nb_jours_decalage_match_debut_all_ins);
                    //on decale la date du match d'autant de jours
                    date_fin_championnat_estime = date_fin_championnat_estime.AddDays(-nb_jours_decalage_match_debut_all_ins);
                }

                //On reduit l'ecart entre matchs si la saison va trop etre longue
                if (this._ecartMatchs >= 2 && date_fin_championnat_estime >= date_debut)
                {
                    // The gap between games shrinks more the further the estimated end overruns
                    // the playoff start date. Example: gap 5 with a 12-day overrun gives 3. Gap 3
                    // with a 6-day overrun gives 2. Gap 2 always gives 1.
                    if (date_fin_championnat_estime - date_debut > TimeSpan.FromDays(10) && this._ecartMatchs > 2)
                        this._ecartMatchs = this._ecartMatchs - 2;
                    else if (date_fin_championnat_estime - date_debut > TimeSpan.FromDays(4) && this._ecartMatchs > 3)
                        this._ecartMatchs = this._ecartMatchs - 2;
                    else
                        this._ecartMatchs = this._ecartMatchs - 1;

                }


                //on instancie un objet date de match
                DeterminerDateMatch dete_match = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                //on parcourt les conferences du championnat courant.
                foreach (ConferenceChampionnat conferenceChampionnat in CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition))
                {
                    int id_conference = conferenceChampionnat.Id;

                    //on instancie notre index match
                    int index_match = 0;
                    List<CompetitionBracket> tmpBrackets = _listeBrackets.Where(u => u.Tour == tour && u.IdConference == id_conference).ToList();
                    // When no brackets are stored for this round and conference, default brackets
                    // are generated from the conference's playoff team count.
                    if (tmpBrackets == null || tmpBrackets.Count == 0)
                        tmpBrackets = CompetitionBrackets_SVC.GenererDesBracketsPremierTourParDefaut(competition.Id, tour, this, phase_precedente, conferenceChampionnat.NombreEquipesPlayoffs, id_conference);
                    // The series count is the highest IndexMatch plus one. An empty bracket list
                    // makes FirstOrDefault return null and throws, and the catch below only logs
                    // it.
                    int nombre_match = tmpBrackets.OrderByDescending(u => u.IndexMatch).FirstOrDefault().IndexMatch + 1;
                    // The round is taken from the brackets actually used, so every match and event
                    // below uses the same round number.
                    tour = tmpBrackets[0].Tour;

                    //Tant qu'il reste des matchs du premier tour a creer
                    while (index_match < nombre_match)
                    {
                        List<CompetitionBracket> bracketsMatch = tmpBrackets.Where(u => u.IndexMatch == index_match && u.IdConference == id_conference).OrderBy(u => u.Id).ToList();
                        // A series is created only when exactly two brackets share this index.
                        // They are ordered by Id, so the first bracket gives team 1.
                        if (bracketsMatch != null && bracketsMatch.Count == 2)
                        {
                            //Determine les cercles impairs / pairs
                            DateTime date_exacte_match = date_match;
                            int position_equipe_1 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, bracketsMatch[0], phase_precedente, annee, new List<int>());
                            int position_equipe_2 = Phases_SVC.RechercherIdEquipeQualifieeDepuisBracket(this, bracketsMatch[1], phase_precedente, annee, new List<int>());
                            Equipe equipe_1 = Equipes_SVC.RechercherEquipeParId(position_equipe_1);
                            Equipe equipe_2 = Equipes_SVC.RechercherEquipeParId(position_equipe_2);

                            //on determine les qualifiés
                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, position_equipe_1);
                            Phases_SVC.EnvoyerUnEmailPourLaQualificationLEquipe(competition, this, position_equipe_2);

                            //on recherche les equipes qualifiés
                            //par defaut, team_home est la premiere equipe
                            short position_precedente_equipe_1 = bracketsMatch[0].PositionEquipePhasePrecedente;
                            int position_precedente_equipe_2 = bracketsMatch[1].PositionEquipePhasePrecedente;
                            int equipe1_matchsimpairs = 0;
                            int equipes1_matchspairs = 0;
                            int equipes2_matchsimpairs = 0;
                            int equipes2_matchspairs = 0;

                            //si le rank de l'equipe 1 est inferieur a celui de l'equipe 2, les equipes 1 jouent a domicile nos matchs impaires
                            if (position_precedente_equipe_1 < position_precedente_equipe_2)
                            {
                                equipes1_matchspairs = position_equipe_1;
                                equipes2_matchspairs = position_equipe_2;
                                equipe1_matchsimpairs = position_equipe_2;
                                equipes2_matchsimpairs = position_equipe_1;

                            }

                            //si le rank de l'equipe 1 est superieur a celui de l'equipe 2, les equipes 2 jouent a domicile nos matchs impaires
                            else
                            {
                                equipes1_matchspairs = position_equipe_2;
                                equipes2_matchspairs = position_equipe_1;
                                equipe1_matchsimpairs = position_equipe_1;
                                equipes2_matchsimpairs = position_equipe_2;
                            }

                            //nombre de circles du branchement
                            for (int i = 1; i <= nombre_matchs_jouees; i++)
                            {
                                //on determine les equipes jouant a domicile
                                int home_team_id = equipes1_matchspairs;
                                int away_team_id = equipes2_matchspairs;
                                // Games 3, 4 and 6 switch to the reversed pairing, giving the
                                // lower seed home court.
                                if (i == 3 || i == 4 || i == 6)
                                {
                                    home_team_id = equipe1_matchsimpairs;
                                    away_team_id = equipes2_matchsimpairs;
                                }

                                //on determine la date du match
                                if (i == 3 || i == 5 || i == 7)
                                    ecart_entre_2_matchs_meme_serie = 2;
                                else
                                    ecart_entre_2_matchs_meme_serie = 2;
                                // Both branches give two days, so every game of the series is two
                                // days after the previous one.
                                date_exacte_match = date_exacte_match.AddDays(ecart_entre_2_matchs_meme_serie);
                                DateTime date_match_avec_heure = date_exacte_match;

                                //on determine l'id de la salle
                                int id_salle = 0;
                                Equipe equipe_candidate = equipe_2;
                                // The hall belongs to the home team. It stays 0 when that team is
                                // not an EquipeClub.
                                if (home_team_id == equipe_1.IdEquipe)
                                    equipe_candidate = equipe_1;
                                if (equipe_candidate is EquipeClub)
                                    id_salle = ((EquipeClub)equipe_candidate).IdSalle;

                                //on declare le match
                                CalendrierMatch match = new CalendrierMatch(competition.Id, home_team_id, away_team_id, id_salle, date_match_avec_heure,
                                    competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, this._id);

                                //on determine la date du match
                                dete_match.DeterminerDateDuMatch(match);

                                //on recherche la derniere date de match
                                if (derniere_date_du_match.CompareTo(match.DateDuMatch) < 0)
                                {
                                    derniere_date_du_match = match.DateDuMatch;
                                }

                                //sauvegarde dans la base de données
                                Calendrier_DAO.PersisterUnMatch(match);

                                //on ajoute le match a la table DYN_playoff_correspondance
                                int id_match = match.IdMatch;

                                // The game number i (1 to 7) and the series index are stored so
                                // the results can later be grouped by series.
                                Calendrier_SVC.AjouterPlayoffsCorrespondance(competition.Id, id_match, (byte)i, (byte)index_match, tour, annee, id_conference, 0, this._id);

                                //si le match est impaire, on ajoute un evenement de type VerifierPlayOff pour mise a jour brackets
                                float nombre = (float)nombre_matchs_jouees / 2;
                                // With 7 games, nombre is 3.5, so checks are queued after games 4
                                // to 7, the only games that can end a series. A one-game series
                                // gets a check after its single game.
                                if (i > nombre || nombre_matchs_jouees == 1)
                                {
                                    //on ajoute un événement pour la détermination du vainqueur
                                    //à la date du prochain match -1 à minuit.
                                    DateTime date_evenement = date_exacte_match.AddDays(1);
                                    Evenements_SVC.AjouterEvenement(0,
                                    date_evenement.Day, date_evenement.Month, date_evenement.Year,
                                    new VerifierPlayoff(), competition.Id, index_match, tour, id_match,
                                    id_conference, this._id);
                                }
                            }
                        }

                        // on incremente le match
                        index_match++;
                    }
                }
                //on rajoute 2 jours (au cas ou la derniere date match est dans un delais de moins de 2 jours) 
                derniere_date_du_match = derniere_date_du_match.AddDays(2);
                //on ajoute un evenement pour créer le tour suivant
                Evenements_SVC.AjouterEvenement(0, derniere_date_du_match.Day, derniere_date_du_match.Month, derniere_date_du_match.Year,
                new FinTourPhase(), competition.Id, tour, this._id);

                //on met a jour l'avancement du championnat
                Competitions_SVC.UpdateAvancementChampionnat(competition.Id, this.Ordre);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. Series already saved stay in the database with
                // no end-of-round event.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerPremierTourMELTANIA"));
            }

        }


        /// <summary>
        /// Méthode qui permet de créer le tour suivant
        /// </summary>
        /// <param name="competition">competition</param>
        /// <param name="tour">byte</param>
        /// <param name="ancien_tour">byte</param>
        private void CreerTourSuivantMELTANIA(Competition competition, byte tour, byte ancien_tour)
        {
            try
            {

                //instanciation des variables
                short annee = Calculs.GetAnneeDebut();
                DateTime derniere_date_du_match;
                derniere_date_du_match = new DateTime();
                DateTime date_match = Partie_Memoire.DateActuelle.AddDays(1);
                int nombre_matchs_jouees = 7;
                int ecart_entre_2_matchs_meme_serie = 2;

                //on recherche le nombre de matchs du tour
                int nombre_matchs_tour = Calendrier_CONSTANTES.RechercherNombreDeMatchsDepuisLeTour(tour); 

                // This connection is shared by both series-result queries below and is released at
                // the end only if Item2 is set.
                DatabaseInfos dbi = Connexion_Bdd.getCurrentSQLiteConnection();

                //on recherche une date de fin du championnat estimé
                //Cette date servira de base pour savoir si on genere un calendrier de Play off en mode normale ou en mode all in
                DateTime date_fin_championnat_estime = RechercherDateDeFinDeLaCompetitionEstimee(competition, date_match, tour, annee);

                //on recherche la date du debut des play off, c'est a dire la date de fin de la saison reguliere
                DateTime date_debut = new DateTime(annee + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day).AddDays(-4);

                //le calendrier du 1er tour des play-offs est calculé 4 jours avant la fin de la saison
                //c'est a dire 3 jours après que tous les matchs de la phase régulière ont été joués

                //Si la date de fin de championnat tombe dans moins d'une semaine on demarre les play off en mode allin
                if (date_fin_championnat_estime >= date_debut && date_match - Partie_Memoire.DateActuelle > TimeSpan.FromDays(3))
                {
                    int nb_jours_decalage_match_debut_all_ins = Convert.ToInt32(Math.Round((date_match - Partie_Memoire.DateActuelle).TotalDays)) - 3;

                    //on decale le debut du matchs vers le début de l'all in, i.e 3 jours après la clé calendaire des play off
                    date_match = date_match.AddDays(-nb_jours_decalage_match_debut_all_ins);
                    //on decale la date du match d'autant de jours
                    date_fin_championnat_estime = date_fin_championnat_estime.AddDays(-nb_jours_decalage_match_debut_all_ins);
                }

                //On reduit l'ecart entre matchs si la saison va trop etre longue
                if (this._ecartMatchs >= 2 && date_fin_championnat_estime >= date_debut)
                {
                    if (date_fin_championnat_estime - date_debut > TimeSpan.FromDays(10) && this._ecartMatchs > 2)
                        this._ecartMatchs = this._ecartMatchs - 2;
                    else if (date_fin_championnat_estime - date_debut > TimeSpan.FromDays(4) && this._ecartMatchs > 3)
                        this._ecartMatchs = this._ecartMatchs - 2;
                    else
                        this._ecartMatchs = this._ecartMatchs - 1;
                }

                //instanciation des variables
                DeterminerDateMatch dete_match = new DeterminerDateMatch(new List<int>(), -3, 7, true);

                //on parcourt les conferences du championnat courant.
                foreach (ConferenceChampionnat conferenceChampionnat in CompetitionsClubs_SVC.RechercherLesConferencesDuChampionnat(_idCompetition))
                {
                    int id_conference = conferenceChampionnat.Id;

                    //on parcourt les matchs du tour
                    for (int indexMatch = 0; indexMatch < nombre_matchs_tour; indexMatch++)
                    {
                        DateTime date_exacte_match = date_match;
                        // Example: new series 1 is fed by previous series 2 (team 1) and 3 (team
                        // 2).
                        int pair = indexMatch * 2;
                        int impair = indexMatch * 2 + 1;
                        int nombre_d_equipes_ont_gagne;
                        int nombre_d_equipes_ont_perdu;
                        int id_match;
                        int[] team_id;

                        //team home
                        //on calcule les scores
                        nombre_d_equipes_ont_gagne = 0;
                        nombre_d_equipes_ont_perdu = 0;
                        team_id = new int[2];
                        id_match = 0;
                        int position_equipe_1;
                        using (SQLiteCommand mysql = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score "
                            + " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                                " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.conference=@conference  "
                            + "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                                " AND DYN_resultat.id_match  = DYN_playoff_correspondance.id_match  AND DYN_playoff_correspondance.id_competition=@id_competition  "
                            + "AND DYN_playoff_correspondance.id_phase=@id_phase  "
                            + "AND DYN_playoff_correspondance.tour=@tour "
                            + " AND DYN_playoff_correspondance.annee=@annee "
                            + "AND DYN_playoff_correspondance.index_match=@index_match", dbi.Item1))
                        {
                            mysql.Parameters.AddWithValue("@conference", id_conference);
                            mysql.Parameters.AddWithValue("@id_competition", competition.Id);
                            mysql.Parameters.AddWithValue("@id_phase", this.Id);
                            mysql.Parameters.AddWithValue("@tour", ancien_tour);
                            mysql.Parameters.AddWithValue("@annee", annee);
                            mysql.Parameters.AddWithValue("@index_match", pair);

                            using (SQLiteDataReader r = mysql.ExecuteReader())
                            {
                                //on parcourt le livre des scores
                                while (r.Read())
                                {
                                    //on recupere les 2 équipes
                                    if (id_match == 0)
                                    {
                                        team_id[0] = Convert.ToInt32(r["equipe_home"]);
                                        team_id[1] = Convert.ToInt32(r["equipe_away"]);
                                    }

                                    //on recupere le score de chaque équipe
                                    int? score_equipe_home = Convert.ToInt32(r["home_score"]);

                                    //on recupere le score de chaque équipe
                                    int? score_equipe_away = Convert.ToInt32(r["away_score"]);

                                    //on calcule le nombre de victoires de chaque equipe
                                    if (score_equipe_home > score_equipe_away)
                                    {
                                        if (team_id[0] == Convert.ToInt32(r["equipe_home"]))
                                        {
                                            nombre_d_equipes_ont_gagne++;
                                        }
                                        else
                                        {
                                            nombre_d_equipes_ont_perdu++;
                                        }
                                    }
                                    else
                                    {
                                        if (team_id[1] == Convert.ToInt32(r["equipe_away"]))
                                        {
                                            nombre_d_equipes_ont_perdu++;
                                        }
                                        else
                                        {
                                            nombre_d_equipes_ont_gagne++;
                                        }
                                    }
                                    id_match++;
                                }
                                r.Close();

                                //on recherche l'equipe gagnante et son rank
                                if (nombre_d_equipes_ont_gagne > nombre_d_equipes_ont_perdu)
                                {
                                    position_equipe_1 = team_id[0];
                                }
                                else
                                {
                                    position_equipe_1 = team_id[1];
                                }
                            }
                        }

                        //team away
                        //on calcule les scores
                        nombre_d_equipes_ont_gagne = 0;
                        nombre_d_equipes_ont_perdu = 0;
                        team_id = new int[2];
                        id_match = 0;
                        int position_equipe_2;
                        // Unlike the team-1 query, this query does not filter on id_phase.
                        using (SQLiteCommand mysql = new SQLiteCommand("SELECT DYN_calendrier.equipe_home, DYN_calendrier.equipe_away,DYN_playoff_correspondance.id_match,DYN_resultat.home_score, DYN_resultat.away_score "
                                + " FROM DYN_playoff_correspondance, DYN_resultat, DYN_calendrier " +
                                    " WHERE DYN_calendrier.match_id=DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.conference=@conference  " +
                                    "AND DYN_playoff_correspondance.id_match IN (SELECT id_match FROM DYN_resultat) " +
                                    " AND DYN_resultat.id_match = DYN_playoff_correspondance.id_match AND DYN_playoff_correspondance.id_competition=@id_competition  " +
                                    "AND DYN_playoff_correspondance.tour=@tour "
                                + " AND DYN_playoff_correspondance.annee=@annee "
                                + " AND DYN_playoff_correspondance.index_match=@index_match", dbi.Item1))
                        {
                            mysql.Parameters.AddWithValue("@conference", id_conference);
                            mysql.Parameters.AddWithValue("@id_competition", competition.Id);
                            mysql.Parameters.AddWithValue("@tour", ancien_tour);
                            mysql.Parameters.AddWithValue("@annee", annee);
                            mysql.Parameters.AddWithValue("@index_match", impair);

                            using (SQLiteDataReader r = mysql.ExecuteReader())
                            {
                                //on parcourt le livre des scores
                                while (r.Read())
                                {
                                    //on recupere les 2 équipes
                                    if (id_match == 0)
                                    {
                                        team_id[0] = Convert.ToInt32(r["equipe_home"]);
                                        team_id[1] = Convert.ToInt32(r["equipe_away"]);
                                    }

                                    //on recupere le score de chaque équipe
                                    int? score_equipe_home = Convert.ToInt32(r["home_score"]);

                                    //on recupere le score de chaque équipe
                                    int? score_equipe_away = Convert.ToInt32(r["away_score"]);

                                    //on calcule le nombre de victoires de chaque equipe
                                    if (score_equipe_home > score_equipe_away)
                                    {
                                        if (team_id[0] == Convert.ToInt32(r["equipe_home"]))
                                        {
                                            nombre_d_equipes_ont_gagne++;
                                        }
                                        else
                                        {
                                            nombre_d_equipes_ont_perdu++;
                                        }
                                    }
                                    else
                                    {
                                        if (team_id[1] == Convert.ToInt32(r["equipe_away"]))
                                        {
                                            nombre_d_equipes_ont_perdu++;
                                        }
                                        else
                                        {
                                            nombre_d_equipes_ont_gagne++;
                                        }
                                    }
                                    id_match++;
                                }
                                r.Close();

                                //on recherche l'equipe gagnante et son rank
                                if (nombre_d_equipes_ont_gagne > nombre_d_equipes_ont_perdu)
                                {
                                    position_equipe_2 = team_id[0];
                                }
                                else
                                {
                                    position_equipe_2 = team_id[1];
                                }
                            }
                        }


                        //on recherche les rankings de chaque équipe, ceux de la saison régulière (la phase précédente)
                        int id_saison_reguliere = competition.Regles.RechercherPhaseDepuisIndex((byte)(this.Ordre - 1)).Id;
                        short ranking_1 = Classements_DAO.RechercherPositionConference(position_equipe_1, competition.Id, annee, id_saison_reguliere);
                        int ranking_2 = Classements_DAO.RechercherPositionConference(position_equipe_2, competition.Id, annee, id_saison_reguliere);

                        //on recherche les equipes qualifiés
                        //par defaut, team_home est la premiere equipe
                        int equipe1_matchsimpairs = 0;
                        int equipes1_matchspairs = 0;
                        int equipes2_matchsimpairs = 0;
                        int equipes2_matchspairs = 0;

                        //si le rank de l'equipe 1 est inferieur a celui de l'equipe 2, les equipes 1 jouent a domicile nos matchs impaires
                        if (ranking_1 < ranking_2)
                        {
                            equipes1_matchspairs = position_equipe_1;
                            equipes2_matchspairs = position_equipe_2;
                            equipe1_matchsimpairs = position_equipe_2;
                            equipes2_matchsimpairs = position_equipe_1;
                        }

                        //si le rank de l'equipe 1 est superieur a celui de l'equipe 2, les equipes 2 jouent a domicile nos matchs impaires
                        else
                        {
                            equipes1_matchspairs = position_equipe_2;
                            equipes2_matchspairs = position_equipe_1;
                            equipe1_matchsimpairs = position_equipe_1;
                            equipes2_matchsimpairs = position_equipe_2;
                        }

                        //nombre de circles du branchement
                        for (int i = 1; i <= nombre_matchs_jouees; i++)
                        {
                            int home_team_id = equipes1_matchspairs;
                            int away_team_id = equipes2_matchspairs;
                            // Games 3, 4 and 6 use the reversed pairing, so the lower seed hosts
                            // them.
                            if (i == 3 || i == 4 || i == 6)
                            {
                                home_team_id = equipe1_matchsimpairs;
                                away_team_id = equipes2_matchsimpairs;
                            }

                            //on determine la date du match
                            if (i == 3 || i == 5 || i == 7)
                                ecart_entre_2_matchs_meme_serie = 2;
                            else
                                ecart_entre_2_matchs_meme_serie = 2;
                            date_exacte_match = date_exacte_match.AddDays(ecart_entre_2_matchs_meme_serie);
                            DateTime date_match_avec_heure = date_exacte_match;

                            //on ajoute le match a la table des matchs
                            //recherche de l'equipe qui joue au domicile
                            Equipe equipe_home_candidate = EquipesClubs_SVC.RechercherEquipeParId(home_team_id);

                            //ajout du match à la table DYN_calendrier
                            CalendrierMatch match = new CalendrierMatch(competition.Id, home_team_id, away_team_id, ((EquipeClub)equipe_home_candidate).IdSalle, date_match_avec_heure,
                                competition.ChampionnatPays, 0, 0, competition.TypeCompetition, tour, 0, _id);

                            //on determine la date du match
                            dete_match.DeterminerDateDuMatch(match);

                            //on recherche la derniere date de match
                            if (derniere_date_du_match.CompareTo(match.DateDuMatch) < 0)
                            {
                                derniere_date_du_match = match.DateDuMatch;
                            }
                            //sauvegarde dans la base de données
                            Calendrier_DAO.PersisterUnMatch(match);

                            //on ajoute le match a la table DYN_playoff_correspondance
                            int id_match_cree = match.IdMatch;
                            Calendrier_SVC.AjouterPlayoffsCorrespondance(competition.Id, id_match_cree, (byte)i, (byte)indexMatch, tour, annee, id_conference, 0, _id);

                            //si le match est impaire, on ajoute un evenement de type VerifierPlayOff pour mise a jour brackets
                            float nombre = (float)nombre_matchs_jouees / 2;
                            // Winner checks follow games 4 to 7 only (7 / 2 = 3.5), since no
                            // series can be decided earlier.
                            if (i > nombre || nombre_matchs_jouees == 1)
                            {
                                //on ajoute un événement pour la détermination du vainqueur
                                //à la date du prochain match -1 à minuit.
                                DateTime date_evenement = date_exacte_match.AddDays(1);
                                Evenements_SVC.AjouterEvenement(0, date_evenement.Day, date_evenement.Month, date_evenement.Year,
                                new VerifierPlayoff(), competition.Id, indexMatch, tour, id_match_cree, id_conference, _id);
                            }
                        }
                    }
                }

                //on lance la recherche d'un evenement apres le tour précédent
                derniere_date_du_match = derniere_date_du_match.AddDays(1);

                //on ajoute un evenement pour créer le tour suivant
                if (tour != 80)
                {
                    Evenements_SVC.AjouterEvenement(0, derniere_date_du_match.Day, derniere_date_du_match.Month, derniere_date_du_match.Year,
                   new FinTourPhase(), competition.Id, tour, this.Id);
                } else //On lance la creation de la phase suivante si le tour entre demi-finale et finale a ete joué
                {
                    Evenements_SVC.AjouterEvenement(0, derniere_date_du_match.Day, derniere_date_du_match.Month, derniere_date_du_match.Year,
                   new FinPhase(), this._idCompetition, this.Id);
                }
                if (dbi.Item2)
                {
                    Connexion_Bdd.resetCurrentSQLiteConnection();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("CreerTourSuivantMELTANIA"));
            }
        }
   
        #endregion
        #region Accesseurs
        /// <summary>
        /// Propriété abstraite permettant de rendre le nom de la phase
        /// </summary>
        public override string NomPhase
        {
            // The phase name comes from the localisation resources.
            get
            {

                //on retourne le nom de la phase
                return Localisation.GetStringFromResources("PLAYOFFS");
            }
        }

        /// <summary>
        /// Propriété abstraite permettant de rendre le format de la phase d'élimination
        /// </summary>
        public override string DescriptionFormat
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_FORMAT");

            }
        }

        /// <summary>
        /// Propriété abstraite permettant de rendre la description de la phase d'élimination
        /// </summary>
        public override string DescriptionPhase
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_DESCRIPTION");

            }
        }

        /// <summary>
        /// Propriété abstraite permettant de rendre la description sur les qualification
        /// </summary>
        public override string DescriptionQualificationDebut
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_QUALIFICATION_DEBUT");

            }
        }

        /// <summary>
        /// Propriété abstraite permettant de rendre la description sur les qualification
        /// </summary>
        public override string DescriptionQualificationFin
        {
            get
            {
                return Localisation.GetStringFromResources("PHASE_MELTANIA_PLAYOFFS_QUALIFICATION_FIN");
            }
        }

        #endregion
    }
}
