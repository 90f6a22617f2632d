/*
 * Turns a prepared match into a stored result. CreateMatchSimule fills a MatchSimule with the
 * competition, the hosting index and both line-ups. MAJResultat then either awards a 30-0 forfeit
 * or runs the engine, picks the player of the match and hands off to InsertionStats.
 * InsertionStats and InsererStats record attendance, per-player statistics, satisfaction, fatigue
 * and injuries drawn through TypeBlessure, after which InsererResultat stores the score and
 * Competitions_SVC.FinMatchs closes the match. VerifierMatchsAR gives the engine the gap left by
 * the earlier leg of a two-leg knockout tie. Index 0 of ms.Equipes is always the scheduled home
 * team and index 1 the away team, and most methods catch and log their own exceptions, so a
 * failure usually skips later steps instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Matchs;
using LibMEMOIRE.Partie;
using LibMETIER.Calendrier;
using LibLOCA;
using LibMETIER.Competitions.Phases;
using LibDAO.Matchs;
using LibTRANSVERSE.Helper;
using LibMEMOIRE.Joueurs;
using LibMETIER.Matchs.Simule;
using LibMEMOIRE;
using LibSVC.Matchs;
using LibDAO.Joueurs;
using LibDAO.Entrainements;
using LibSVC.Entrainements;
using LibMETIER.Joueurs.Blessures;
using LibSVC.Joueurs;
using LibSVC.Contrats;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Equipes.Nationales;
using LibSVC.Equipes.Clubs;
using LibSVC.Statistiques;
using LibSVC.Equipes;
using LibSVC.Simulations;
using LibSVC.Competitions;
using LibSVC.Calendriers;
using LibSVC.Comparaisons;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Competitions;
using LibSVC.Messageries;
using LibSVC.Competitions.Clubs;
using LibMETIER.Simulations;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {

        /// <summary>
        /// Returns, for a match in a two-leg elimination phase, the opponent's score minus the
        /// score of this match's home team in the series match that already has a result. It
        /// returns 0 in every other case: no phase, no competition, another phase type, another
        /// number of legs, or a caught exception. Example: the first leg ended 80-72 for A at home.
        /// For the return leg at B's, score_equipe1 takes B's 72 and score_equipe2 takes A's 80,
        /// giving 8, the points B trails by.
        /// </summary>
        public static int VerifierMatchsAR(CalendrierMatch objetMatch, LibMETIER.Competitions.Competition competitionDuMatch)
        {
            int resultat = 0;
            try
            {
                // An IdPhase of 0 or less leaves no phase rules to look up, so the result stays 0.
                if (objetMatch.IdPhase > 0 && competitionDuMatch != null)
                {
                    LibMETIER.Competitions.Phases.PhaseCompetition pc = competitionDuMatch.Regles.RechercherPhaseDepuisId(objetMatch.IdPhase, true);

                    if (pc != null)
                    {
                        if (pc is PhaseElimination)
                        {
                            if (pc.NombreMatchs == 2)
                            {
                                // The round used to find the series is Journee cast to a byte, so
                                // a value above 255 wraps around.
                                byte tour = (byte)objetMatch.Journee;

                                // If no correspondence comes back, reading IndexMatch throws and
                                // the catch leaves the result at 0.
                                LibMETIER.Calendrier.PlayoffsCorrespondance pcorrespondance = Calendrier_SVC.RechercherPlayoffsCorrespondance(objetMatch.IdMatch);
                                int index_match = pcorrespondance.IndexMatch;

                                // Lists the legs sharing round, series index, competition, year,
                                // conference and phase; a listed match without a stored result is
                                // skipped below.
                                List<LibMETIER.Calendrier.PlayoffsCorrespondance> liste_match = Calendrier_SVC.RechercherMatchsPlayoffsEnFonctionDuTourEtDeLaSerie(tour, (byte)index_match, objetMatch.IdCompetition, pcorrespondance.Annee, pcorrespondance.Conference, objetMatch.IdPhase);
                                int nb_victoire_equipe1 = 0;
                                int nb_victoire_equipe2 = 0;
                                int score_equipe1 = 0;
                                int score_equipe2 = 0;

                                for (int i = 0; i < liste_match.Count; i++)
                                {
                                    LibMETIER.Matchs.ResultatMatch resultat_deuxieme_match = Calendrier_SVC.RechercherResultatCompletMatch(liste_match[i].IdMatch);

                                    if (resultat_deuxieme_match != null)
                                    {
                                        // Scores are always read from the side of the team hosting
                                        // the match being checked, whichever venue the listed leg
                                        // was played at.
                                        if (Calendrier_SVC.RechercherMatchParId(liste_match[i].IdMatch).EquipeHome == objetMatch.EquipeHome)
                                        {
                                            if (resultat_deuxieme_match.ScoreHome > resultat_deuxieme_match.ScoreAway)
                                            {
                                                nb_victoire_equipe1++;
                                            }
                                            else
                                            {
                                                nb_victoire_equipe2++;
                                            }
                                            // These are overwritten for every leg that has a
                                            // result, so with several played legs only the last
                                            // one in list order counts.
                                            score_equipe1 = resultat_deuxieme_match.ScoreHome;
                                            score_equipe2 = resultat_deuxieme_match.ScoreAway;
                                        }
                                        else
                                        {
                                            if (resultat_deuxieme_match.ScoreAway > resultat_deuxieme_match.ScoreHome)
                                            {
                                                nb_victoire_equipe1++;
                                            }
                                            else
                                            {
                                                nb_victoire_equipe2++;
                                            }

                                            score_equipe1 = resultat_deuxieme_match.ScoreAway;
                                            score_equipe2 = resultat_deuxieme_match.ScoreHome;
                                        }
                                    }
                                }

                                // Positive when the host of this match trails on aggregate from
                                // the earlier leg, negative when it leads.
                                resultat = score_equipe2 - score_equipe1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // resultat is assigned only after the loop, so any exception logged here returns
                // 0.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            return resultat;
        }

        /// <summary>
        /// Prépare un match à simuler : sa compétition, l'équipe qui reçoit, s'il est de playoffs, et les deux équipes
        /// avec leur coach et les joueurs de leur composition (hors tribune), dans l'ordre des postes
        /// </summary>
        public static void CreateMatchSimule(MatchSimule ms)
        {
            try
            {
                CalendrierMatch cm = ms.ObjetMatch;
                // Index 0 is the scheduled home team and index 1 the away team; DefaiteForfait and
                // InsertionStats rely on this by pairing Equipes[0] with ScoreHome.
                LibMETIER.Equipes.Equipe[] equipes = new LibMETIER.Equipes.Equipe[] { Equipes_SVC.RechercherEquipeParId(cm.EquipeHome), Equipes_SVC.RechercherEquipeParId(cm.EquipeAway) };

                // The competition is resolved from the match's id, type and country plus the home
                // team's Sexe.
                ms.CompetitionDuMatch = Competitions_SVC.RechercherCompetitionDepuisLesParametres(cm.IdCompetition, cm.Type_competition, cm.Pays_id, equipes[0].Sexe);
                int idEquipeDomicile = Calendrier_SVC.RechercherLEquipeQuiJoueADomicile(cm, ms.CompetitionDuMatch);
                // Stores the index of the team that actually hosts, which can differ from the
                // scheduled home team; an id matching neither team gives -1, and InsertionStats
                // then skips attendance.
                ms.EquipeQuiJoueADomicile = idEquipeDomicile == equipes[0].IdEquipe ? 0 : (idEquipeDomicile == equipes[1].IdEquipe ? 1 : -1);
                // This flag is later passed unchanged to Competitions_SVC.FinMatchs.
                ms.Playoff = Calendrier_SVC.RechercherMatchIsPlayoff(cm.IdMatch);

                ms.Equipes = new EquipeMatchSimule[2];
                for (int rang = 0; rang <= 1; rang++)
                {
                    EquipeMatchSimule equipeMatch = new EquipeMatchSimule(equipes[rang], LibSVC.Coachs.Coachs_SVC.RechercherCoachParEquipe(equipes[rang].IdEquipe), cm);
                    // Une équipe que l'utilisateur ne dirige pas se compose pour chaque match ; la sienne garde sa composition, faite s'il n'en a pas
                    List<LibMETIER.Equipes.CompositionEquipe> composition = LibSVC.Tactiques.Tactiques_SVC.RechercherLesCompositionsDeLEquipe(equipes[rang].IdEquipe);
                    if (composition.Count == 0 || !Equipes_SVC.EstCeQueJeControleCetteEquipe(equipes[rang].IdEquipe))
                        composition = LibSVC.Tactiques.Tactiques_SVC.CreerComposition(equipes[rang].IdEquipe, cm, true);
                    composition = composition.Where(u => u.Poste != 7).OrderBy(u => u.Poste).ToList();
                    foreach (LibMETIER.Equipes.CompositionEquipe place in composition)
                    {
                        LibMETIER.Joueurs.Joueur joueur = Joueurs_SVC.RechercherJoueurParId(place.IdJoueur);
                        // A composition entry whose player is not found is skipped, so a team can
                        // end with fewer than five players and MAJResultat then forfeits it.
                        if (joueur != null)
                        {
                            // The starter flag is 1 for postes below 6 and 0 otherwise, e.g. poste
                            // 3 gives 1 and poste 6 gives 0. Sorting by Poste above puts the
                            // starters first.
                            place.JoueurObjetMatch = new JoueurMatch(joueur, equipes[rang].IdEquipe, cm.IdCompetition, cm.IdPhase, (byte)(place.Poste < 6 ? 1 : 0), place);
                            equipeMatch.AjouterJoueur(place, cm);
                        }
                    }
                    // Set only after every player is added, because NbJoueur bounds the forfeit
                    // check in MAJResultat and the player loop in InsererStats.
                    equipeMatch.NbJoueur = equipeMatch.Joueurs.Count;
                    // The averages are computed once the roster is complete, so they cover every
                    // player added above.
                    equipeMatch.CalculerMoyenne();
                    ms.Equipes[rang] = equipeMatch;
                }
            }
            catch (Exception ex)
            {
                // If an exception is caught midway, ms.Equipes can keep a null slot; MAJResultat
                // then throws on it and logs the failure itself.
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Joue un match simulé préparé par CreateMatchSimule : une équipe à moins de cinq joueurs perd par forfait ;
        /// sinon le moteur fait le score (sans l'écart qui égaliserait un match aller-retour), les statistiques de
        /// chaque joueur et l'homme du match, puis le résultat et les statistiques sont enregistrés
        /// </summary>
        public static void MAJResultat(MatchSimule ms)
        {
            try
            {
                // Five is the minimum number of players for either side. DefaiteForfait decides
                // which side loses, checking index 0 first.
                if (ms.Equipes[0].NbJoueur < 5 || ms.Equipes[1].NbJoueur < 5)
                {
                    DefaiteForfait(ms);
                    return;
                }
                // The leg gap is computed here from results already stored, before the engine
                // runs.
                ms.SimulerMatch(VerifierMatchsAR(ms.ObjetMatch, ms.CompetitionDuMatch));
                // The order matters. The score comes first, then preliminary and individual
                // statistics, which the player-of-the-match sort reads. InsertionStats needs both
                // HommeDuMatch and the final score.
                ms.TrouverStatPrelim();
                ms.StatIndiv();
                FaireHommeDuMatchSimule(ms, ms._random);
                InsertionStats(ms);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Awards a 30-0 forfeit on ms. The home side loses when its team id is 0 or it has fewer
        /// than five players, so when both sides are short the home side is the loser; otherwise
        /// the away side loses. The stored score is recomputed from the schedule by
        /// DefaiteParForfait.
        /// </summary>
        public static void DefaiteForfait(MatchSimule ms)
        {

            try
            {

                int IdEquipeGagnante = 0;
                int IdEquipePerdante = 0;

                if (((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe == 0 || ((EquipeMatch)ms.Equipes[0]).NbJoueur < 5)
                {
                    ms.ScoreHome = 0;
                    ms.ScoreAway = 30;
                    IdEquipeGagnante = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                    IdEquipePerdante = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                }
                else
                {
                    ms.ScoreHome = 30;
                    ms.ScoreAway = 0;
                    IdEquipeGagnante = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                    IdEquipePerdante = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                }
                DefaiteParForfait(IdEquipePerdante, IdEquipeGagnante, ms.ObjetMatch, ms.Playoff);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Stores a 30-0 forfeit, sends a message when the user's team is involved, and closes the
        /// match. The stored score follows the schedule: 30-0 by default, flipped when the loser is
        /// cm.EquipeHome. For example, home team 12 losing to team 40 gives 0-30.
        /// </summary>
        public static void DefaiteParForfait(int equipe_qui_perd, int equipe_qui_gagne, CalendrierMatch cm, Boolean Playoff)
        {
            try
            {
                int scorehome = 30;
                int scoreaway = 0;
                if (cm.EquipeHome == equipe_qui_perd)
                {
                    scoreaway = 30;
                    scorehome = 0;
                }

                // No player of the match, no maximum leads and no quarter scores are stored.
                // Because one score is 0, InsererResultat adds no simulation information for a
                // forfeit.
                InsererResultat(cm, Convert.ToInt16(scorehome), Convert.ToInt16(scoreaway), 0, 0, 0, null);

                int IdEquipeUtilisateur = 0;

                // The user's team id is read under the same lock MatchSimule uses.
                lock (MatchSimule._lock)
                {
                    IdEquipeUtilisateur = Partie_Memoire.Equipe_id;
                }

                // The user receives message kind 16 when losing and 15 when winning, each carrying
                // the opponent's id. No message is sent when the user's team is not involved.
                if (equipe_qui_perd == IdEquipeUtilisateur)
                {
                    String TitreEmail = "";
                    String ContenuEmail = "";
                    TitreEmail = Localisation.GetStringFromResources("TITRE_LIGUE");
                    ContenuEmail = Localisation.GetStringFromResources("MESSAGE_FORFAIT_1");

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, TitreEmail, ContenuEmail, 16, equipe_qui_gagne, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                else if (equipe_qui_gagne == IdEquipeUtilisateur)
                {
                    String TitreEmail = "";
                    String ContenuEmail = "";
                    TitreEmail = Localisation.GetStringFromResources("TITRE_LIGUE");
                    ContenuEmail = Localisation.GetStringFromResources("MESSAGE_FORFAIT_0");

                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, TitreEmail, ContenuEmail, 15, equipe_qui_perd, 0, 0, 0, 0, 0, 0, 0, 0);
                }
                // FinMatchs runs only after the result row is stored, and it gets the same
                // schedule-oriented scores.
                Competitions_SVC.FinMatchs(cm, equipe_qui_gagne, equipe_qui_perd, scorehome, scoreaway, Playoff, false);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Handles what follows a simulated match in a fixed order: attendance and player
        /// statistics, then the result row, then winner and loser for FinMatchs. Each guarded block
        /// catches its own exceptions, so a failure in attendance or statistics still lets the
        /// result be stored. InsererResultat sits outside both blocks, so if it throws the
        /// exception reaches MAJResultat and FinMatchs does not run.
        /// </summary>
        public static void InsertionStats(MatchSimule ms)
        {
            try
            {
                // Attendance is simulated only for club matches with a known host index whose hall
                // exists and belongs to the hosting club. GetEquipeAutre gives the other index for
                // the visitor.
                if (((EquipeMatch)ms.Equipes[0]).ObjetEquipe is EquipeClub && ms.EquipeQuiJoueADomicile > -1 &&
                    ((EquipeClub)((EquipeMatch)ms.Equipes[ms.EquipeQuiJoueADomicile]).ObjetEquipe).Salle != null &&
                    ((EquipeClub)((EquipeMatch)ms.Equipes[ms.EquipeQuiJoueADomicile]).ObjetEquipe).Salle.IdEquipe == ((EquipeMatch)ms.Equipes[ms.EquipeQuiJoueADomicile]).ObjetEquipe.IdEquipe)
                {
                    Salle_SVC.simuAffluence(ms.ObjetMatch.IdSalle,
                                ((EquipeMatch)ms.Equipes[ms.EquipeQuiJoueADomicile]).ObjetEquipe.IdEquipe,
                                ((EquipeMatch)ms.Equipes[Match.GetEquipeAutre((byte)(ms.EquipeQuiJoueADomicile))]).ObjetEquipe.IdEquipe,
                                ms.ObjetMatch.Type_competition,
                                ms.ObjetMatch.IdCompetition,
                                ms.ObjetMatch.IdMatch,
                                ms.ObjetMatch.DateDuMatch,
                                ms.ObjetMatch);
                }

                // If attendance throws, this call is skipped, but the result below is still
                // stored.
                InsererStats(ms);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            InsererResultat(ms.ObjetMatch, Convert.ToInt16(ms.ScoreHome), Convert.ToInt16(ms.ScoreAway), ms.HommeDuMatch, 0, 0, ms.ScoresParQT);

            try
            {
                int equipe_qui_gagne = 0;
                int equipe_qui_perd = 0;

                // A tie goes to index 0, the side whose score is ScoreHome.
                if (ms.ScoreAway > ms.ScoreHome)
                {
                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                }
                else
                {
                    equipe_qui_gagne = ((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe;
                    equipe_qui_perd = ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe;
                }

                // When the user's national team plays, ratings are released for its players and
                // for its youth squad.
                if (((EquipeMatch)ms.Equipes[0]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId ||
                    ((EquipeMatch)ms.Equipes[1]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                {
                    AfficherNotes_SVC.LibererLesNotesDesJoueurs(Equipes_SVC.RechercherTousLesJoueursDeLEquipeEtDeLEquipeEspoir(Partie_Memoire.EquipeNationaleId));
                }

                Competitions_SVC.FinMatchs(ms.ObjetMatch, equipe_qui_gagne, equipe_qui_perd, ms.ScoreHome, ms.ScoreAway, ms.Playoff, false);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Saves each player's statistics, then, for teams judged playable, applies satisfaction,
        /// an injury roll and form and fatigue changes. It also applies training gains, turns
        /// flagged injuries into records and messages, and finally handles players left off the
        /// sheet. A failure in one player's injury handling is logged and the loop goes on; any
        /// other failure stops the remaining players and teams.
        /// </summary>
        public static void InsererStats(MatchSimule ms)
        {
            try
            {
                // The average level exists only for club competitions and is null otherwise; it
                // feeds the training gains below.
                CompetitionNiveauMoyen cnm = ms.CompetitionDuMatch is CompetitionClub ? CompetitionNiveauMoyen_SVC.RechercherCompetitionNiveauMoyen(ms.CompetitionDuMatch) : null;

                // The records of my teams are looked up before either side's statistics of this match
                // are saved, so that the home side's never count as records my players beat
                for (int numEquipe = 0; numEquipe <= 1; numEquipe++)
                {
                    if (Equipes_SVC.EstCeQueJeControleCetteEquipe(((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe))
                    {
                        List<JoueurMatch> liste_joueurs_adverses = ms.Equipes[numEquipe == 0 ? 1 : 0].Joueurs.Select(u => u.JoueurObjetMatch).ToList();
                        EnvoyerLesMessagesPourLesRecordsDeMonEquipe(ms.ObjetMatch, ms.CompetitionDuMatch,
                            ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe, ms.Equipes[numEquipe].Joueurs.Select(u => u.JoueurObjetMatch).ToList(), liste_joueurs_adverses);
                    }
                }

                for (int numEquipe = 0; numEquipe <= 1; numEquipe++)
                {
                    // Tracks the highest Moyenne among the players on the sheet; it is compared
                    // against those left off it after the loop.
                    double niveau_plus_eleve_FF_double = 0;

                    bool EstUneEquipeJouable = Equipes_SVC.EstCeQuUneEquipeEstJouable(((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe);

                    int numJoueur = 0;

                    int id_competition = 0;

                    // A zero or negative competition id is stored as 0, which also turns off the
                    // league injury news below.
                    if (ms.ObjetMatch.IdCompetition > 0)
                    {
                        id_competition = ms.ObjetMatch.IdCompetition;
                    }
                    else
                    {
                        id_competition = 0;
                    }

                    List<JoueurMatch> liste_joueurs = ms.Equipes[numEquipe].Joueurs.Select(u => u.JoueurObjetMatch).ToList();

                    // Both flags stay false for a tie, or when the team id matches neither the
                    // scheduled home nor away team.
                    bool EstGagnant = false;

                    bool EstPerdant = false;

                    if (ms.ObjetMatch.EquipeHome == ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe && ms.ScoreHome > ms.ScoreAway)
                    {
                        EstGagnant = true;
                        EstPerdant = false;
                    }
                    else if (ms.ObjetMatch.EquipeAway == ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe && ms.ScoreAway > ms.ScoreHome)
                    {
                        EstGagnant = true;
                        EstPerdant = false;
                    }


                    if (ms.ObjetMatch.EquipeHome == ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe && ms.ScoreHome < ms.ScoreAway)
                    {
                        EstPerdant = true;
                        EstGagnant = false;
                    }
                    else if (ms.ObjetMatch.EquipeAway == ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe && ms.ScoreAway < ms.ScoreHome)
                    {
                        EstPerdant = true;
                        EstGagnant = false;
                    }

                    // Bounded by NbJoueur, which CreateMatchSimule sets to the number of players
                    // added.
                    while (numJoueur < ((EquipeMatch)ms.Equipes[numEquipe]).NbJoueur)
                    {
                        JoueurMatch jm = ms.Equipes[numEquipe].GetJoueur(numJoueur);

                        if (niveau_plus_eleve_FF_double < jm.ObjetJoueur.EtatCivil.Moyenne)
                        {
                            niveau_plus_eleve_FF_double = jm.ObjetJoueur.EtatCivil.Moyenne;
                        }


                        // *********************************************
                        // Insertion bonnes stats => statMatchPleyer
                        Statistiques_SVC.AjouterStatistiqueJoueur(jm.Stats, ms.ObjetMatch.IdMatch,
                            jm.ObjetJoueur.EtatCivil.IdJoueur,
                                    ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe, id_competition,
                                    ms.ObjetMatch.Type_competition, ms.ObjetMatch.Pays_id, jm.CinqDepart, ms.ObjetMatch.IdPhase, false);

                        // Statistics are saved for every player of both teams; only playable teams
                        // get satisfaction, the injury roll and the fatigue update.
                        if (EstUneEquipeJouable)
                        {
                            GererLaSatisfactionDeFinDeMatch(ms.CompetitionDuMatch, jm.ObjetJoueur, jm.Stats, ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe, ms.Equipes[numEquipe].Coach.CoachObjet, liste_joueurs, ms.Regles, EstGagnant, EstPerdant);


                            // Worked example: fatigue 50 gives 1.3023 and FrequenceBlessureMatch
                            // 10 gives 0.4307 * e^0.946 ≈ 1.1092, so the total is 3 * 1 * 1.3023 *
                            // 1.1092 ≈ 4.33. For a player already injured it is about 8.67.
                            double base_blessure = 3;
                            // Fatigue is read as 0..100; the factor rises from 1.7073 - 0.81 =
                            // 0.8973 at fatigue 0 to 1.7073 at fatigue 100, so a tired player weighs
                            // more in this term.
                            double probabilite_fatigue = -0.0081 * (100f - jm.ObjetJoueur.EtatDuJoueur.Fatigue) + 1.7073;

                            double probabilite_frequence_de_blessure = 0.4307 * Math.Exp(0.0946 * jm.ObjetJoueur.Attributs.FrequenceBlessureMatch);
                            double coefficient_de_blessure = 1;

                            if (jm.ObjetJoueur.Blesse != 0)
                            {
                                coefficient_de_blessure = 2;
                            }
                            double probabilite_complete = base_blessure * coefficient_de_blessure * probabilite_fatigue * probabilite_frequence_de_blessure;


                            // Next(0, 101) yields 0 to 100, so a probability of 4.33 passes on 0
                            // to 4, which is 5 chances in 101. At 8.67, the chance is 9 in 101.
                            if (Partie_Memoire.random.Next(0, 101) <= probabilite_complete)
                            {
                                // One injury in four is the severe kind (2), which TypeBlessure
                                // maps to its second table.
                                if (Partie_Memoire.random.Next(0, 4) == 3)
                                {
                                    jm.Blesse = 2;
                                }
                                else
                                {
                                    jm.Blesse = 1;
                                }
                            }

                            // Called once per player, with that player's statistics.
                            EtatJoueurs_SVC.ModifierFormeEtFatigueJoueurApresMatch(((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe, jm.Stats);
                        }

                        // Training gains apply to every player of both teams, playable or not.
                        Entrainement_SVC.AugmenterStatistiquesJoueurApresMatch(jm.Stats, cnm);

                        try
                        {
                            // TypeBlessure returns {0, 0} when the player is not flagged 1 or 2,
                            // so only flagged players with a positive duration go on.
                            int[] blesse = TypeBlessure(jm);

                            if (blesse[1] > 0 && blesse[0] > 0)
                            {
                                Blessures_SVC.AjouterFacteurMoralRepetitionBlessure(jm.ObjetJoueur);

                                BlessureHistorique blessure_detail = Blessures_SVC.AjouterBlessureHistorique(jm.ObjetJoueur, ms.ObjetMatch.DateDuMatch,
                                    blesse[1], Blessures_SVC.RechercherBlessureParId(blesse[0]));

                                // The player's injury state is updated after the history entry is
                                // created.
                                Blessures_SVC.UpdateBlessureJoueur(jm.ObjetJoueur, 2);
                                // For the user's club or national team, the preparer sends message
                                // 5002 with injury id and duration, and a priority-10 information
                                // item is added.
                                if (((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe == Partie_Memoire.Equipe_id || ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                                {
                                    String TitreEmail = "";
                                    String ContenuEmail = "";
                                    TitreEmail = Localisation.GetStringFromResources("EMAIL_PREPARATEUR");
                                    ContenuEmail = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", jm.ObjetJoueur.EtatCivil.Joueur_nom);

                                    Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, TitreEmail, ContenuEmail, 5002, jm.ObjetJoueur.EtatCivil.IdJoueur, blesse[0], blesse[1], ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe, 0, 0, 0, 0, 0);

                                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(jm.ObjetJoueur, blessure_detail, (byte)10));
                                }
                                else
                                {
                                    // For other teams, an injury longer than 45 days to a player
                                    // still on this team with a current contract starts a search
                                    // for a medical replacement; otherwise, news depends on the
                                    // duration.
                                    if (blessure_detail.DureeBlessure > 45 && jm.ObjetJoueur.EtatCivil.IdEquipe == ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe && Contrats_SVC.RechercherContratJoueurEnCours(jm.ObjetJoueur.EtatCivil.IdJoueur) != null)
                                    {
                                        BesoinJoueurEquipe_SVC.RechercherUnPigisteMedical(jm.ObjetJoueur, blessure_detail.DureeBlessure);
                                    }
                                    else if (((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe is EquipeClub && ((EquipeClub)((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe).ChampionnatId > 0)
                                    {
                                        int id_championnat = ((EquipeClub)((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe).ChampionnatId;

                                        // In the user's league, more than 14 days gives item 9. In
                                        // another playable championship, more than 30 days gives
                                        // 4, or 6 above 42; e.g. 35 days gives 4 and 43 gives 6.
                                        if ((id_championnat == Partie_Memoire.LigueJoueur) && blessure_detail.DureeBlessure > 14)
                                        {
                                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(jm.ObjetJoueur, blessure_detail, (byte)9));
                                        }
                                        else if (Competitions_SVC.EstCeQueLeChampionnatEstJouable(id_championnat) &&  blessure_detail.DureeBlessure > 30)
                                        {
                                            SimulationInformations_SVC.AjouterInformation(new SimulationInformation(jm.ObjetJoueur, blessure_detail, (byte)(4 + (blessure_detail.DureeBlessure > 42 ? 2 : 0))));
                                        }
                                    }
                                    else if (((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe is EquipeNationale && blessure_detail.DureeBlessure >= 14)
                                    {
                                        // A national team injury of at least 14 days gives item 6,
                                        // or 8 above 42 days.
                                        SimulationInformations_SVC.AjouterInformation(new SimulationInformation(jm.ObjetJoueur, blessure_detail, (byte)(6 + (blessure_detail.DureeBlessure > 42 ? 2 : 0))));
                                    }
                                }

                                // Every national team other than the user's calls up a replacement
                                // for the injured player.
                                if (((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe is EquipeNationale && ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe.IdEquipe != Partie_Memoire.EquipeNationaleId)
                                {
                                    EquipesNationales_SVC.RemplacerUnJoueurSuiteAUneBlessure(jm.ObjetJoueur, ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe);
                                }

                                // League injury news is sent to the competition id for any team,
                                // whenever that id is positive.
                                if (id_competition > 0)
                                {
                                    int id_championnat = id_competition;
                                    String TitreEmail = Localisation.GetStringFromResources("SUJET_BLESSURE").Replace("#j1", jm.ObjetJoueur.EtatCivil.NomCourt);
                                    InformationsChampionnat_SVC.envoyerInformationLigue(Partie_Memoire.DateActuelle, id_championnat, TitreEmail, 8, jm.ObjetJoueur.EtatCivil.IdJoueur, jm.ObjetJoueur.EtatCivil.IdEquipe, blesse[0], blesse[1], 0, 0, 0, 0, 0, "");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
                        }

                        numJoueur++;
                    }

                    // Runs once per team after its loop, using the best Moyenne found on the
                    // sheet.
                    GererLaSatisfactionDesJoueursHorsDeLaFeuille(ms.CompetitionDuMatch, ((EquipeMatch)ms.Equipes[numEquipe]).ObjetEquipe, ms.Equipes[numEquipe].Coach.CoachObjet, liste_joueurs, niveau_plus_eleve_FF_double);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Sets ms.HommeDuMatch to the IdJoueur of the first player after sorting every non-null
        /// player of both teams with TrierStatistiquesParValeurHommeDuMatchDesc. With no player,
        /// HommeDuMatch keeps its previous value.
        /// </summary>
        public static void FaireHommeDuMatchSimule(MatchSimule ms, Random q)
        {

            try
            {
                List<JoueurMatch> liste_joueur = new List<JoueurMatch>();

                for (int numEquipe = 0; numEquipe <= 1; numEquipe++)
                {
                    for (int i = 0; i < ms.Equipes[numEquipe].Joueurs.Count; i++)
                    {
                        if (ms.Equipes[numEquipe].Joueurs[i] != null)
                        {
                            liste_joueur.Add(ms.Equipes[numEquipe].Joueurs[i].JoueurObjetMatch);
                        }
                    }
                }

                liste_joueur.Sort(ComparaisonStatistiques.TrierStatistiquesParValeurHommeDuMatchDesc);

                if (liste_joueur.Count > 0)
                {
                    ms.HommeDuMatch = Convert.ToInt32(liste_joueur[0].ObjetJoueur.EtatCivil.IdJoueur);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Stores the result row and may add a simulation information item. It has no catch, so any
        /// exception goes to the caller. The item is added when the competition type is 2, when
        /// simulation.match_equipe is null, or when it belongs to another competition. It is added
        /// only if both scores are above zero, with priority 10 for the user's league and 5
        /// otherwise.
        /// </summary>
        public static void InsererResultat(CalendrierMatch game, Int16 ScoreHome, Int16 ScoreAway, int homme_du_match, Int16 avance_max_home, Int16 avance_max_away, List<ScoreQT> scoreQT)
        {
            ResultatMatch m_res = new ResultatMatch(game.IdMatch, ScoreHome, ScoreAway, homme_du_match, avance_max_home, avance_max_away, scoreQT);

            Matchs_DAO.InsererResultat(m_res);

            if (game.Type_competition == 2 || simulation.match_equipe == null || simulation.match_equipe.IdCompetition != game.IdCompetition)
            {
                if (m_res.ScoreHome > 0 && m_res.ScoreAway > 0)
                {
                    SimulationInformations_SVC.AjouterInformation(new SimulationInformation(m_res, game, (byte)(game.IdCompetition == Partie_Memoire.LigueJoueur ? 10 : 5)));
                }
            }
        }

        /// <summary>
        /// Suite à une blessure, on tire au hasard le type de blessure et donc la durée, ainsi que si la blessure est saison ou non.
        /// </summary>
        /// <returns></returns>
        public static int[] TypeBlessure(JoueurMatch jo)
        {
            int[] resultat = new int[2];

            try
            {
                // For a Blesse value other than 1 or 2, this single-zero array stays, the draw
                // below gives 0, and the result is {0, 0}.
                int[] values = new int[1];

                switch (jo.Blesse)
                {
                    case 1:
                        values = new int[] { 
                            0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 3, 3, 3, 3, 3, 3, 3, 3, 3, 
                            3, 3, 3, 2, 2, 2, 3, 3, 3, 3, 4, 5, 7, 7, 7, 7, 5, 5, 5, 6, 
                            6, 6, 6, 7, 7, 7, 7, 7, 14, 14, 14, 14, 14, 14, 14, 14, 
                            14, 14, 14, 14, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 21, 
                            21, 21, 21, 21, 21, 7, 7, 7, 7, 7, 9, 9, 9, 
                            10, 10, 10, 10, 11, 12, 12, 13, 13
                        };
                        break;
                    case 2:
                        values = new int[] { 
                            14 ,14 , 15, 15, 15, 15, 15, 14, 15, 15, 15, 15, 
                            15, 15, 16, 16, 16, 16, 16, 17, 17, 17, 18, 18, 18, 
                            19, 19, 20, 20, 22, 25, 25, 25, 25, 26, 26, 28, 
                            30, 30, 30, 35, 35, 35, 40, 50, 50, 60, 70, 80, 90, 
                            100, 120, 120, 120, 140, 140, 150, 160, 200
                        };
                        break;
                }

                // A uniform draw over the table, so a value that appears more often is picked more
                // often.
                int blss = values[Partie_Memoire.random.Next(0, values.Length)];

                // A drawn 0 means no injury, and the result stays {0, 0}.
                if (blss > 0)
                {
                    // The injury lookups run under a lock on the shared injury list.
                    lock (Blessures_Memoire.Blessures)
                    {
                        Blessure bls = Blessures_SVC.RetournerUneblessure(blss);
                        // Redraws up to 20 times while the injury id is 17 or 20; after the
                        // twentieth redraw one of these ids can still remain.
                        for (int i = 0; (bls.id == 17 || bls.id == 20) && i < 20; i++)
                        {
                            bls = Blessures_SVC.RetournerUneblessure(blss);
                        }
                        // The duration is JourMini plus a random -30 % to +29 % of the
                        // JourMini-JourMax span, rounded. For 10 and 30, it ranges from 10 - 6 = 4
                        // to 10 + 5.8 ≈ 16. For 2 and 20, a draw of -30 gives 2 - 5 = -3, which
                        // the caller's positive-duration check ignores.
                        blss = Convert.ToInt32(Math.Round((Partie_Memoire.random.Next(-30, 30) * (double)(bls.JourMax - bls.JourMini) / 100), 0)) + bls.JourMini;

                        resultat[0] = bls.id;
                        resultat[1] = blss;
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod());
            }

            // After a caught exception the array is still {0, 0}, so no injury is recorded.
            return resultat;
        }
    }
}
