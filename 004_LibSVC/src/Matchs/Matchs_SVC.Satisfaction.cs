/*
 * Updates players' morale factors after a match and adjusts their affinity for the coach. For one
 * uninjured player, GererLaSatisfactionDeFinDeMatch ranks him against the other players on the
 * sheet, once by season average and once by minutes played. It then looks up his current contract
 * and calls the playing-time, performance and win/loss-streak handlers, in that order.
 * GererLaSatisfactionDesJoueursHorsDeLaFeuille separately handles fit squad members who were left
 * off the sheet. All handlers work the same way on the player's ListeFacteursMoral: an opposite
 * factor is first worn down (BaisserIteration, then persist) or deleted, and a new factor is added
 * through EtatJoueurs_SVC only when none exists. The handlers and coach-impact helpers each catch
 * and report their own exceptions to Monitoring.
 */
using LibCONSTANTES.Competitions.Clubs;
using LibLOCA;
using LibMEMOIRE.Partie;
using LibMETIER.Coachs;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Competitions;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Morals;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Matchs;
using LibMETIER.Statistiques;
using LibSVC.Contrats;
using LibSVC.Design;
using LibSVC.Joueurs;
using LibSVC.Messageries;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        /// <summary>
        /// Gérer la satisfaction des joueurs restés à la maison
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="equipe"></param>
        /// <param name="_joueurs"></param>
        /// <param name="moyenne_min"></param>
        private static void GererLaSatisfactionDesJoueursHorsDeLaFeuille(Competition competition, Equipe equipe, Coach coach, List<JoueurMatch> _joueurs, double moyenne_min)
        {
            // One try block wraps the whole loop, so an exception on one player is reported to
            // Monitoring and the remaining squad members are not processed.
            try
            {
                // Only competitions with a positive Id are handled; with an Id of zero or below
                // the method changes nothing.
                if (competition.Id > 0)
                {
                    // Keeps squad members whose id matches no ObjetJoueur in the match list and
                    // loads each one by id. Only those uninjured (Blesse 0), with Forme above 65
                    // and Fatigue below 20, are kept; tired or unfit players left out are not
                    // affected.
                    List<Joueur> _joueursLambda = equipe.ListeJoueurs.Where(u => _joueurs.FindIndex(v => v.ObjetJoueur.EtatCivil.IdJoueur == u) == -1).Select(u => Joueurs_SVC.RechercherJoueurParId(u)).Where(u => u.Blesse == 0 && u.EtatDuJoueur.Forme > 65f && u.EtatDuJoueur.Fatigue < 20f).ToList();

                    for (int j = 0; j < _joueursLambda.Count; j++)
                    {
                        // Players well above the threshold react harder: two iterations removed, a
                        // new negative factor started with 1, and two affinity steps lost. Example
                        // with moyenne_min 10: Moyenne 12.5 takes this branch, 11 takes the next
                        // one, and 10.4 is left untouched.
                        if (_joueursLambda[j].EtatCivil.Moyenne > (moyenne_min + 2))
                        {
                            // Only the first positive playing-time factor found in the list is
                            // considered.
                            FacteurMoral _fm_tj1 = _joueursLambda[j].EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralPositifTempsJeu).FirstOrDefault();
                            // A positive factor above iteration 1 is lowered twice and then saved
                            // once; at 1 or less it is deleted instead.
                            if (_fm_tj1 != null && _fm_tj1.Iteration > 1)
                            {
                                _fm_tj1.BaisserIteration(Partie_Memoire.DateActuelle, _joueursLambda[j]);
                                _fm_tj1.BaisserIteration(Partie_Memoire.DateActuelle, _joueursLambda[j]);
                                EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj1);
                            }
                            else if (_fm_tj1 != null)
                            {
                                // Deleting the positive factor is the whole penalty for this
                                // match; no negative factor is started while a positive one still
                                // existed.
                                EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj1, _joueursLambda[j]);
                            }
                            else
                            {
                                // With no positive factor to wear down, a negative playing-time
                                // factor is built with 1 as its starting argument (0 in the milder
                                // branch). The object returned by AjouterMoralJoueur, not the one
                                // built here, is used afterwards.
                                FacteurMoral _fm_tj = new FacteurMoralNegatifTempsDeJeu(_joueursLambda[j].EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 1, _joueursLambda[j]);
                                _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(_joueursLambda[j], _fm_tj);
                                // A mail is considered only once the stored factor has reached
                                // NombreIterationMax.
                                if (_fm_tj.Iteration == _fm_tj.NombreIterationMax)
                                {
                                    //  10/08/2019 : Envoyer un mail au joueur s'il n'a pas encore envoyé de mail
                                    if (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                                    {
                                        // At most one mail per 35 days: DateDernierMail must be
                                        // older than today minus 35 days. It is set and persisted
                                        // right after sending, so the next match sees the new
                                        // date.
                                        if (_fm_tj.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                        {
                                            // The subject resource key is SUJET_MESSAGE_129
                                            // followed by the suffix for the player's sex, #j1 in
                                            // it is replaced by the short name, and 129 is also
                                            // passed to envoyerEmail.
                                            string _sexe = Design_SVC.RechercherStringSexe(_joueursLambda[j].EtatCivil.Sexe);
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, _joueursLambda[j].EtatCivil.NomComplet, Localisation.GetStringFromResources(string.Concat("SUJET_MESSAGE_129", _sexe)).Replace("#j1", _joueursLambda[j].EtatCivil.NomCourt), 129, string.Empty, _joueursLambda[j].EtatCivil.IdJoueur);
                                            _fm_tj.DateDernierMail = Partie_Memoire.DateActuelle;
                                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj);
                                        }
                                    }
                                }
                                // The affinity for the coach drops two steps whenever a new
                                // negative factor is started in this branch, whether or not a mail
                                // was sent.
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, _joueursLambda[j], 2);
                            }
                        }
                        else if (_joueursLambda[j].EtatCivil.Moyenne > (moyenne_min + 0.5))
                        {
                            // Moderately above the threshold (more than 0.5 but at most 2 over):
                            // same pattern, with one iteration worn off and a one-step affinity
                            // loss.
                            FacteurMoral _fm_tj2 = _joueursLambda[j].EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralPositifTempsJeu).FirstOrDefault();
                            // Unlike the stronger branch, a factor at iteration 1 is lowered here
                            // rather than deleted; it is deleted only at 0 or below.
                            if (_fm_tj2 != null && _fm_tj2.Iteration > 0)
                            {
                                _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, _joueursLambda[j]);
                                EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                            }
                            else if (_fm_tj2 != null)
                            {
                                EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, _joueursLambda[j]);
                            }
                            else
                            {
                                FacteurMoral _fm_tj = new FacteurMoralNegatifTempsDeJeu(_joueursLambda[j].EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, _joueursLambda[j]);
                                _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(_joueursLambda[j], _fm_tj);
                                if (_fm_tj.Iteration == _fm_tj.NombreIterationMax)
                                {
                                    //  10/08/2019 : Envoyer un mail au joueur s'il n'a pas encore envoyé de mail
                                    if (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                                    {
                                        if (_fm_tj.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                        {
                                            string _sexe = Design_SVC.RechercherStringSexe(_joueursLambda[j].EtatCivil.Sexe);
                                            Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, _joueursLambda[j].EtatCivil.NomComplet, Localisation.GetStringFromResources(string.Concat("SUJET_MESSAGE_129", _sexe)).Replace("#j1", _joueursLambda[j].EtatCivil.NomCourt), 129, string.Empty, _joueursLambda[j].EtatCivil.IdJoueur);
                                            _fm_tj.DateDernierMail = Partie_Memoire.DateActuelle;
                                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj);
                                        }
                                    }
                                }
                                // One affinity step lost, half of what the stronger branch costs.
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, _joueursLambda[j], 1);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // The method name is obtained through MethodInfoHelper to tag the Monitoring
                // entry.
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionDesJoueursHorsDeLaFeuille"));
            }
        }

        /// <summary>
        /// Gérer la satisfaction en fin de match
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="equipe"></param>
        /// <param name="joueur"></param>
        /// <param name="statistiquesJoueur"></param>
        private static void GererLaSatisfactionDeFinDeMatch(Competition competition, Joueur joueur, StatistiquesJoueur statistiquesJoueur, Equipe equipe, Coach coach, List<JoueurMatch> list, ReglesCompetition regles, bool equipe_qui_gagne, bool equipe_qui_perd)
        {
            try
            {
                // In the NCAA competition, phases below 2 only affect players of the team whose id
                // is Partie_Memoire.Equipe_id. Every other competition, and the NCAA from phase 2
                // on, is handled for all teams.
                if (competition.Id != CompetitionConstantes.COMPETITION_NCAA || statistiquesJoueur.IdPhase >= 2 || equipe.IdEquipe == Partie_Memoire.Equipe_id)
                {
                    // Injured players (Blesse not 0) get no end-of-match morale change at all.
                    if (joueur.Blesse == 0)
                    {
                        // First ranking, by season average against each other player of the sheet.
                        // _cpt_j_lambda counts those strictly better, _cpt_t_j_lambda those better
                        // by more than 0.30, and _cpt_quasi_egality_j_lambda those not better but
                        // within 0.30 below.
                        int _cpt_j_lambda = 0;
                        int _cpt_t_j_lambda = 0;
                        int _cpt_quasi_egality_j_lambda = 0;
                        for (int j = 0; j < list.Count; j++)
                        {
                            // The player himself is excluded by id from every count.
                            if (list[j].ObjetJoueur.EtatCivil.IdJoueur != joueur.EtatCivil.IdJoueur)
                            {
                                if (joueur.EtatCivil.Moyenne< list[j].ObjetJoueur.EtatCivil.Moyenne)
                                {
                                    _cpt_j_lambda++;
                                    if (joueur.EtatCivil.Moyenne < list[j].ObjetJoueur.EtatCivil.Moyenne - 0.30)
                                    {
                                        _cpt_t_j_lambda++;
                                    }
                                }
                                else if (joueur.EtatCivil.Moyenne< list[j].ObjetJoueur.EtatCivil.Moyenne + 0.30)
                                {
                                    // Reached only when the other player's average lies in (own -
                                    // 0.30, own]. Example with own 12.0 and others 12.5, 12.2,
                                    // 11.8, 11.0: better 2, much better 1 (12.5), near 1 (11.8),
                                    // and after the addition below the near count is 3.
                                    _cpt_quasi_egality_j_lambda++;
                                }

                            }
                        }
                        //  On ajoute le pombre d'inférieurs aux égaléités
                        _cpt_quasi_egality_j_lambda += _cpt_j_lambda;
                        // Dividing TempsDeJeu by 60000 gives minutes (it is held in milliseconds).
                        // The second ranking repeats the first one, using minutes and a 4-minute
                        // margin instead of 0.30.
                        double _mi_temps_actuelle1 = (statistiquesJoueur.TempsDeJeu / 60000d);
                        int _cpt_j_lambda1 = 0;
                        int _cpt_t_j_lambda1 = 0;
                        int _cpt_quasi_egality_j_lambda1 = 0;
                        for (int j = 0; j < list.Count; j++)
                        {
                            if (list[j].ObjetJoueur.EtatCivil.IdJoueur != joueur.EtatCivil.IdJoueur)
                            {
                                double _autre_mi_temps_actuelle = (list[j].Stats.TempsDeJeu / 60000d);
                                // Example: own 20 minutes, others 26, 22, 18, 10: played more 2,
                                // more by over 4 minutes 1 (26), near 1 (18), so the near count
                                // ends at 3.
                                if (_mi_temps_actuelle1 < _autre_mi_temps_actuelle)
                                {
                                    _cpt_j_lambda1++;
                                    if (_mi_temps_actuelle1 < _autre_mi_temps_actuelle - 4)
                                    {
                                        _cpt_t_j_lambda1++;
                                    }
                                }
                                else if (_mi_temps_actuelle1 < _autre_mi_temps_actuelle + 4)
                                {
                                    _cpt_quasi_egality_j_lambda1++;
                                }
                            }
                        }
                        //  On ajoute le pombre d'inférieurs aux égaléités
                        _cpt_quasi_egality_j_lambda1 += _cpt_j_lambda1;

                        // The current contract is looked up once and shared by the playing-time
                        // and performance handlers. It can be null, which
                        // CalculerLaSatisfactionSurLeTempsDeJeu treats as no promised role.
                        ContratJoueur _contrat = Contrats_SVC.RechercherContratJoueurEnCours(joueur.EtatCivil.IdJoueur);

                        //  Satisfaction
                        GererLaSatisfactionTempsDeJeu(competition, joueur, _contrat, statistiquesJoueur, equipe, coach, list, regles, _cpt_j_lambda, _cpt_t_j_lambda, _cpt_quasi_egality_j_lambda, _cpt_j_lambda1, _cpt_t_j_lambda1, _cpt_quasi_egality_j_lambda1);
                        // The six counters go in by position: averages (better, much better,
                        // near-or-better), then minutes (more, more by over 4, near-or-more). Each
                        // index_ parameter receives them in that order.
                        GererLaSatisfactionSurLesPerformances(competition, joueur, _contrat, statistiquesJoueur, equipe, list, _cpt_j_lambda, _cpt_t_j_lambda, _cpt_quasi_egality_j_lambda, _cpt_j_lambda1, _cpt_t_j_lambda1, _cpt_quasi_egality_j_lambda1);
                        // The streak handler needs only the win and loss flags; since each of the
                        // three calls catches its own errors, a failure in one does not skip the
                        // others.
                        GererLaSatisfactionSurLesSeriesDeVictoiresDefaites(competition, joueur, statistiquesJoueur, equipe, list, equipe_qui_gagne, equipe_qui_perd);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionDeFinDeMatch"));
            }
        }

        /// <summary>
        /// Gérer la satisfaction sur les séries de victoires ou de défaites
        /// </summary>
        /// <param name="competition"></param>
        /// <param name="joueur"></param>
        /// <param name="statistiquesJoueur"></param>
        /// <param name="equipe"></param>
        /// <param name="list"></param>
        private static void GererLaSatisfactionSurLesSeriesDeVictoiresDefaites(Competition competition, Joueur joueur, StatistiquesJoueur statistiquesJoueur, Equipe equipe, List<JoueurMatch> list, bool equipe_qui_gagne, bool equipe_qui_perd)
        {
            try
            {

                // Win is tested first, so if both flags are true the match counts as a win; with
                // both false, existing streaks are only worn down.
                if (equipe_qui_gagne == true)
                {
                    // A win first cancels an existing losing-streak factor by deleting it; only
                    // when there is none is a winning-streak factor passed to AjouterMoralJoueur.
                    FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieDefaites).FirstOrDefault();
                    if (_fm_tj2 != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                    }
                    else
                    {
                        FacteurMoral _fm_tj = new FacteurMoralSerieVictoires(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, 0, joueur);
                        _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, _fm_tj);
                    }
                }
                else if (equipe_qui_perd == true)
                {
                    // Mirror of the win case: a loss deletes a winning-streak factor, or else adds
                    // a losing-streak one.
                    FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieVictoires).FirstOrDefault();
                    if (_fm_tj2 != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                    }
                    else
                    {
                        FacteurMoral _fm_tj = new FacteurMoralSerieDefaites(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, 0, joueur);
                        _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, _fm_tj);
                    }
                }
                else
                {
                    // Neither win nor loss: the winning streak is worn down if present, and the
                    // losing streak only when there is no winning streak; nothing new is created.
                    FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieVictoires).FirstOrDefault();
                    if (_fm_tj2 != null && _fm_tj2.Iteration > 0)
                    {
                        _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                        EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                    }
                    else if (_fm_tj2 != null)
                    {
                        EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                    }
                    else
                    {
                        FacteurMoral _fm_tj = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieDefaites).FirstOrDefault();
                        _fm_tj2 = _fm_tj;
                        // _fm_tj and _fm_tj2 refer to the same factor here, so the null test on
                        // one guards the Iteration read on the other.
                        if (_fm_tj != null && _fm_tj2.Iteration > 0)
                        {
                            _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                        }
                        else if (_fm_tj2 != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionSurLesSeriesDeVictoiresDefaites"));
            }
        }

        /// <summary>
        /// Gérer la satisfaction en fonction du Temps de jeu
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="contrat"></param>
        /// <param name="joueur"></param>
        /// <param name="statistiquesJoueur"></param>
        /// <param name="list"></param>
        /// <param name="regles"></param>
        /// <param name="index_moyenne"></param>
        /// <param name="index_moyenne_min"></param>
        /// <param name="index_moyenne_max"></param>
        /// <param name="index_temps_jeu"></param>
        /// <param name="index_temps_jeu_min"></param>
        /// <param name="index_temps_jeu_max"></param>
        private static void GererLaSatisfactionTempsDeJeu(Competition competition, Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiquesJoueur, Equipe equipe, Coach coach, List<JoueurMatch> list, ReglesCompetition regles, int index_moyenne, int index_moyenne_min, int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            try
            {
                // Only club teams, competitions with a positive Id, and players with Fatigue below
                // 25 and Forme above 65 are judged; anyone else keeps their playing-time and role
                // factors unchanged.
                if (equipe is EquipeClub && competition.Id > 0 && joueur.EtatDuJoueur.Fatigue < 25f && joueur.EtatDuJoueur.Forme > 65f)
                {
                    // The note picks one of three bands: below 8, 8 to 12, and 13 or more. The two
                    // gaps in [1] and [2] are read again for the negative factor and the role
                    // check.
                    int[] _satisfaction1 = CalculerLaSatisfactionSurLeTempsDeJeu(joueur, contrat, statistiquesJoueur, equipe, list, regles, index_moyenne, index_moyenne_min, index_moyenne_max, index_temps_jeu, index_temps_jeu_min, index_temps_jeu_max);
                    if (_satisfaction1[0] < 8)
                    {
                        FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralPositifTempsJeu).FirstOrDefault();
                        if (_fm_tj2 != null && _fm_tj2.Iteration > 0)
                        {
                            _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                        }
                        else if (_fm_tj2 != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                        }
                        else if (_satisfaction1[1] <= 0 || _satisfaction1[2] <= 0)
                        {
                            // With no positive factor left to use up, a negative playing-time
                            // factor is added; the mail rules are the same as for players left off
                            // the sheet.
                            FacteurMoral _fm_tj = new FacteurMoralNegatifTempsDeJeu(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                            _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, _fm_tj);
                            if (_fm_tj.Iteration == _fm_tj.NombreIterationMax)
                            {
                                //  10/08/2019 : Envoyer un mail au joueur s'il n'a pas encore envoyé de mail
                                if (equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId)
                                {
                                    if (_fm_tj.DateDernierMail < Partie_Memoire.DateActuelle.AddDays(-35))
                                    {
                                        string _sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                                        Messagerie_SVC.envoyerEmail(Partie_Memoire.DateActuelle, joueur.EtatCivil.NomComplet, Localisation.GetStringFromResources(string.Concat("SUJET_MESSAGE_129", _sexe)).Replace("#j1", joueur.EtatCivil.NomCourt), 129, string.Empty, joueur.EtatCivil.IdJoueur);
                                        _fm_tj.DateDernierMail = Partie_Memoire.DateActuelle;
                                        EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj);
                                    }
                                }
                            }
                            // The coach affinity drops one step only when the stored factor has a
                            // positive ValeurFacteur after adding.
                            if (_fm_tj.ValeurFacteur > 0)
                            {
                                ImpactNegatifSurLaRelationAvecLeCoach(coach, joueur, 1);
                            }
                        }
                    }
                    else if (_satisfaction1[0] < 13)
                    {
                        // Middle band (8 to 12): a positive factor is worn down first, and a
                        // negative one only when no positive one exists, so this band never
                        // creates a factor.
                        FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralPositifTempsJeu).FirstOrDefault();
                        if (_fm_tj2 != null && _fm_tj2.Iteration > 0)
                        {
                            _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                        }
                        else if (_fm_tj2 != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                        }
                        else
                        {
                            FacteurMoral _fm_tj = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralNegatifTempsDeJeu).FirstOrDefault();
                            _fm_tj2 = _fm_tj;
                            if (_fm_tj != null && _fm_tj2.Iteration > 0)
                            {
                                _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                                EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                            }
                            else if (_fm_tj2 != null)
                            {
                                EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                            }
                        }
                    }
                    else
                    {

                        // Happy band (13 or more): a negative factor is worn down or deleted
                        // first. Only a player without one gets a positive factor, which raises
                        // coach affinity one step if its ValeurFacteur is positive.
                        FacteurMoral _fm_tj2 = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralNegatifTempsDeJeu).FirstOrDefault();
                        if (_fm_tj2 != null && _fm_tj2.Iteration > 0)
                        {
                            _fm_tj2.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_tj2);
                        }
                        else if (_fm_tj2 != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_tj2, joueur);
                        }
                        else
                        {
                            FacteurMoral _fm_tj = new FacteurMoralPositifTempsJeu(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                            _fm_tj = EtatJoueurs_SVC.AjouterMoralJoueur(joueur, _fm_tj);
                            if (_fm_tj.ValeurFacteur > 0)
                            {
                                ImpactPositifSurLaRelationAvecLeCoach(coach, joueur, 1);
                            }
                        }
                    }
                    // Independent of the note: an ecartRole of -2 or less adds a
                    // role-not-respected factor, and otherwise an existing one is worn down or
                    // deleted. Example: a player whose contract Statut is at or below
                    // TITULAIRE_ROLE, with 7 others who played over 4 minutes more, gets 5 - 7 =
                    // -2.
                    if (_satisfaction1[2] < -1)
                    {
                        //  On gère le joueur qui ne respecte pas le rôle que l'entraineur chercher à lui faire jouer
                        FacteurMoral _fm_r_n_r = new FacteurMoralRoleNonRespecte(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur);
                        EtatJoueurs_SVC.AjouterMoralJoueur(joueur, _fm_r_n_r);
                    }
                    else
                    {
                        FacteurMoral _fm_r_n_r = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralRoleNonRespecte).FirstOrDefault();
                        if (_fm_r_n_r != null && _fm_r_n_r.Iteration > 0)
                        {
                            _fm_r_n_r.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(_fm_r_n_r);
                        }
                        else if (_fm_r_n_r != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(_fm_r_n_r, joueur);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionTempsDeJeu"));
            }
        }

        /// <summary>
        /// La satisfaction d'un joueur sur son temps de jeu, d'après les autres joueurs de la feuille : { note de 0 à 20
        /// (moins de 8 mécontent, 13 et plus content), écart entre son rang au temps de jeu et celui que son niveau lui
        /// vaut (0 ou moins : il joue moins que son niveau), écart avec le rôle que son contrat lui promet (moins de -1 :
        /// rôle non respecté) }
        /// </summary>
        private static int[] CalculerLaSatisfactionSurLeTempsDeJeu(Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiquesJoueur, Equipe equipe, List<JoueurMatch> list, ReglesCompetition regles, int index_moyenne, int index_moyenne_min, int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            // Joueurs de meilleur niveau, ou de niveau proche, qui peuvent jouer plus que lui, contre ceux qui ont joué plus
            int ecartNiveau = index_moyenne_max + 1 - index_temps_jeu;

            // Le rang au temps de jeu que son statut promet : un titulaire parmi les cinq, un remplaçant parmi les huit
            int ecartRole = 1;
            // Statuses up to TITULAIRE_ROLE are measured against five places using
            // index_temps_jeu_min, which counts only players who played more than 4 minutes more.
            // A null contract, or any status other than these two cases, keeps ecartRole at 1.
            if (contrat != null && contrat.Statut <= (byte)Contrat.STATUTS.TITULAIRE_ROLE)
            {
                // Example: 3 others played over 4 minutes more, so ecartRole is 5 - 3 = 2.
                ecartRole = 5 - index_temps_jeu_min;
            }
            else if (contrat != null && contrat.Statut == (byte)Contrat.STATUTS.REMPLACANT)
            {
                // For REMPLACANT, every player who played more counts, even by a fraction of a
                // minute: 10 such players give 8 - 10 = -2.
                ecartRole = 8 - index_temps_jeu;
            }

            // ecartNiveau is clamped to -4..2 and counts double, and ecartRole is clamped to
            // -2..1, so the raw note lies between -1 and 14. Examples: gaps 2 and 1 give 14
            // (happy), 0 and 0 give 9 (middle), -2 and 1 give 6 (unhappy).
            int note = 9 + 2 * Math.Max(-4, Math.Min(2, ecartNiveau)) + Math.Max(-2, Math.Min(1, ecartRole));
            // Only the note is clamped to 0..20; the gaps are returned unclamped, so callers test
            // their real sign and size.
            return new int[] { Math.Max(0, Math.Min(20, note)), ecartNiveau, ecartRole };
        }

        /// <summary>
        /// La satisfaction d'un joueur sur sa performance : un match où son évaluation dépasse de 5 celle, moyenne, des
        /// joueurs de la feuille compte dans une série de bons matchs (qui efface d'abord une série de mauvais matchs) ;
        /// un match en dessous de 5 use une série de bons matchs ; un joueur qui a joué moins de 10 minutes n'est pas
        /// jugé
        /// </summary>
        private static void GererLaSatisfactionSurLesPerformances(Competition competition, Joueur joueur, ContratJoueur contrat, StatistiquesJoueur statistiquesJoueur, Equipe equipe, List<JoueurMatch> list, int index_moyenne, int index_moyenne_min, int index_moyenne_max, int index_temps_jeu, int index_temps_jeu_min, int index_temps_jeu_max)
        {
            try
            {
                // A sheet with a single player, or fewer than 10 minutes played (TempsDeJeu in
                // milliseconds), leaves morale untouched.
                if (list.Count > 1 && statistiquesJoueur.TempsDeJeu >= 10 * 60000)
                {
                    // The average includes the player himself. Example: evaluations 20, 8 and 8
                    // average 12, so 20 > 17 is a good match, while 8 is neither above 17 nor
                    // below 7 and changes nothing.
                    double evaluationMoyenne = list.Average(u => (double)u.Stats.Evaluation);
                    if (statistiquesJoueur.Evaluation > evaluationMoyenne + 5)
                    {
                        // A good match deletes an existing bad-match factor instead of extending a
                        // good streak; only without one is a good-match factor passed to
                        // AjouterMoralJoueur.
                        FacteurMoral mauvaisMatchs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieMauvaisMatchs).FirstOrDefault();
                        if (mauvaisMatchs != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(mauvaisMatchs, joueur);
                        }
                        else
                        {
                            EtatJoueurs_SVC.AjouterMoralJoueur(joueur, new FacteurMoralSerieBonsMatchs(joueur.EtatCivil.IdJoueur, Partie_Memoire.DateActuelle, 0, joueur));
                        }
                    }
                    else if (statistiquesJoueur.Evaluation < evaluationMoyenne - 5)
                    {
                        // A poor match wears down a good-match factor, or deletes it when its
                        // Iteration is 0 or less.
                        FacteurMoral bonsMatchs = joueur.EtatDuJoueur.ListeFacteursMoral.Where(u => u is FacteurMoralSerieBonsMatchs).FirstOrDefault();
                        if (bonsMatchs != null && bonsMatchs.Iteration > 0)
                        {
                            bonsMatchs.BaisserIteration(Partie_Memoire.DateActuelle, joueur);
                            EtatJoueurs_SVC.PersisterFacteurMoral(bonsMatchs);
                        }
                        else if (bonsMatchs != null)
                        {
                            EtatJoueurs_SVC.SupprimerFacteurMoral(bonsMatchs, joueur);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("GererLaSatisfactionSurLesPerformances"));
            }
        }

        /// <summary>
        /// La relation du joueur avec son coach se dégrade : son affinité pour lui recule d'autant de fois
        /// </summary>
        private static void ImpactNegatifSurLaRelationAvecLeCoach(Coach coach, Joueur joueur, int nombre)
        {
            try
            {
                // With no coach, or no affinity for this coach on the player, nothing changes and
                // nothing is persisted.
                LibMETIER.Humains.Affinites.Affinite affinite = RechercherLAffiniteDuJoueurPourLeCoach(coach, joueur);
                if (affinite != null)
                {
                    // FaireRegresserLAffinite receives the step count (1 or 2 from the callers in
                    // this class), and the result is persisted at once.
                    affinite.FaireRegresserLAffinite(nombre);
                    Humains.Affinites_SVC.PersisterAffinite(affinite, joueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("ImpactNegatifSurLaRelationAvecLeCoach"));
            }
        }

        /// <summary>
        /// La relation du joueur avec son coach s'améliore : son affinité pour lui progresse d'autant de fois, selon
        /// son moral et sa sociabilité
        /// </summary>
        private static void ImpactPositifSurLaRelationAvecLeCoach(Coach coach, Joueur joueur, int nombre)
        {
            try
            {
                LibMETIER.Humains.Affinites.Affinite affinite = RechercherLAffiniteDuJoueurPourLeCoach(coach, joueur);
                if (affinite != null)
                {
                    // Unlike the negative case, the gain also depends on the player's current
                    // moral, read through EtatJoueurs_SVC, and on his Sociabilite.
                    affinite.FaireProgresserLAffinite(EtatJoueurs_SVC.GetMoralJoueur(joueur), joueur.Mental.Sociabilite, nombre);
                    Humains.Affinites_SVC.PersisterAffinite(affinite, joueur);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, "Matchs_SVC > " + MethodInfoHelper.GetCurrentMethod("ImpactPositifSurLaRelationAvecLeCoach"));
            }
        }

        /// <summary>
        /// L'affinité d'un joueur pour un coach (null s'il n'en a pas)
        /// </summary>
        private static LibMETIER.Humains.Affinites.Affinite RechercherLAffiniteDuJoueurPourLeCoach(Coach coach, Joueur joueur)
        {
            // The match requires both the COACH person type and the coach's id, so an affinity for
            // another kind of person with the same id is ignored; the first match in the list is
            // returned.
            return coach == null ? null : joueur.EtatDuJoueur.ListeDAffinites.FirstOrDefault(u => u.TypePersonneAimee == (byte)LibBDD.Communs.TYPEPERSONNE.COACH && u.IdPersonneAimee == coach.IdCoach);
        }
    }
}
