/*
 * Queues the messages shown while the game simulates, writes their display text, and picks
 * statistic facts to show. Messages sit in the shared IHM_Memoire.InformationsSimulees array, one
 * list per priority level, and every access locks that array. AjouterInformation files a message
 * under its priority, and RechercherInformationAAfficher removes a random message from the highest
 * non-empty level. ChercherLeTexteAssocie builds a localized title from a message's attached
 * object. ChercherUneStatistiqueAAfficher draws statistic types, competitions and teams from lists
 * weighted by repetition. It retries until a phrase passes its thresholds, and never reuses the
 * type stored in a static field by the previous success.
 */
using LibCONSTANTES.Parties;
using LibDAO.Statistiques;
using LibLOCA;
using LibMEMOIRE.IHM;
using LibMEMOIRE.Partie;
using LibMETIER;
using LibMETIER.Calendrier;
using LibMETIER.Competitions;
using LibMETIER.Competitions.Nationales;
using LibMETIER.Competitions.MELTANIA;
using LibMETIER.Competitions.Phases;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMETIER.Joueurs.Blessures;
using LibMETIER.Matchs;
using LibMETIER.Messagerie;
using LibMETIER.Simulations;
using LibMETIER.Statistiques;
using LibMETIER.Statistiques.Totaux;
using LibSVC.Competitions;
using LibSVC.Competitions.Phases;
using LibSVC.Design;
using LibSVC.Equipes;
using LibSVC.Joueurs;
using LibSVC.Statistiques;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LibSVC.Simulations
{
    /// <summary>
    /// Stateless apart from the static last-statistic marker. All members are static and read or
    /// write the shared game memory (IHM_Memoire, Partie_Memoire), so callers on different threads
    /// share the same queues and random generator.
    /// </summary>
    public class SimulationInformations_SVC
    {
        #region Champs

        /// <summary>
        /// Prefix passed to Monitoring.Exception so logged errors name this class. It is combined
        /// with the method name in each catch block.
        /// </summary>
        private const string nomClasse = "SimulationInformations_SVC";        

        /// <summary>
        /// Type de la dernière stat affichée
        /// </summary>
        private static byte _typeDerniereStatAffichee = 255;

        #endregion

        #region Méthodes

        /// <summary>
        /// Rechercher l'information à afficher (la plus prioritaire dans la pile d'informations)
        /// </summary>
        /// <returns>L'information si elle existe</returns>
        public static SimulationInformation RechercherInformationAAfficher()
        {
            // The array object itself is the lock. The add and reset methods lock the same object,
            // so a message cannot be added while another thread is removing one. Keep the array
            // instance the same: ResetInformationsSimulation replaces only its slots.
            lock (IHM_Memoire.InformationsSimulees)
            {
                // Walks from the highest priority index down to 1, so a higher index means a more
                // urgent message. Slot 0 is never read here, so a message stored at priority 0 is
                // never returned by this method, although AjouterInformation accepts it.
                for (int i = SimulationInformation.PRIORITE_MAX_INFORMATION; i > 0; i--)
                {
                    if (IHM_Memoire.InformationsSimulees[i].Count > 0)
                    {
                        // Within one priority level the choice is random, not first-in-first-out.
                        // With three waiting messages at level 5, Next(0, 3) yields 0, 1 or 2 with
                        // equal chance.
                        int index = Partie_Memoire.random.Next(0, IHM_Memoire.InformationsSimulees[i].Count);
                        SimulationInformation result = IHM_Memoire.InformationsSimulees[i][index];
                        // Removing the message means each one is shown at most once. RemoveAt
                        // shifts the later entries down, which does not matter because the next
                        // pick is random again.
                        IHM_Memoire.InformationsSimulees[i].RemoveAt(index);
                        return result;
                    }
                }
            }
            // Null means every level from PRIORITE_MAX_INFORMATION down to 1 was empty. Callers
            // must handle a null result.
            return null;
        }

        /// <summary>
        /// Réinitialiser la mémoire des informations de simulation
        /// </summary>
        public static void ResetInformationsSimulation()
        {
            // Locking the same array as the readers and writers means no thread sees a
            // half-cleared set of levels.
            lock (IHM_Memoire.InformationsSimulees)
            {
                for (int i = 0; i < IHM_Memoire.InformationsSimulees.Length; i++)
                {
                    // Each slot gets a fresh list rather than Clear(). Any reference to an old
                    // list held elsewhere keeps its messages, but the queues read by this class
                    // start empty. Slot 0 is reset too.
                    IHM_Memoire.InformationsSimulees[i] = new List<SimulationInformation>();
                }
            }
        }

        /// <summary>
        /// Ajouter une information de simulation à mémoire des informations
        /// </summary>
        /// <param name="info">Information</param>
        public static void AjouterInformation(SimulationInformation info)
        {
            // Ajouter l'information à la mémoire
            lock (IHM_Memoire.InformationsSimulees)
            {
                // Priorite is used directly as the array index. Its value must be between 0 and
                // the array length minus one, otherwise the indexer throws inside the lock.
                // Messages at priority 0 are stored but are not returned by
                // RechercherInformationAAfficher.
                IHM_Memoire.InformationsSimulees[info.Priorite].Add(info);
            }
        }

        /// <summary>
        /// Chercher le texte associé
        /// </summary>
        /// <param name="info">Information à laquelle on doit associer le texte</param>
        public static void ChercherLeTexteAssocie(SimulationInformation info)
        {
            // Sets Titre (and, for finished matches, SousTitre) in place, based on
            // TypeInformation. AssociatedObject must hold the shape each case casts to. A
            // mismatched object throws an InvalidCastException, because this method has no catch
            // block. Unknown types leave the message unchanged.
            switch (info.TypeInformation)
            {
                case SimulationInformation.TYPE_MATCH_TERMINE:
                    // A finished-match message carries a two-element object array: the match
                    // result at index 0 and the calendar entry at index 1.
                    object[] tuple = (object[])info.AssociatedObject;
                    ResultatMatch resMatch = (ResultatMatch)tuple[0];
                    CalendrierMatch calMatch = (CalendrierMatch)tuple[1];

                    Equipe eqHome = null;
                    Equipe eqAway = null;
                    // The display option decides which team is written first. STANDARD puts the
                    // calendar home team on the left. INVERSE swaps them, so the same score string
                    // is framed the other way round.
                    switch (LibMEMOIRE.Options.Options_Memoire.Params.TYPE_AFFICHAGE_MATCHS)
                    {
                        case LibMEMOIRE.Options.Options.AFFICHAGE_MATCHS.STANDARD:
                            eqHome = Equipes_SVC.RechercherEquipeParId(calMatch.EquipeHome);
                            eqAway = Equipes_SVC.RechercherEquipeParId(calMatch.EquipeAway);
                            break;
                        case LibMEMOIRE.Options.Options.AFFICHAGE_MATCHS.INVERSE:
                            eqAway = Equipes_SVC.RechercherEquipeParId(calMatch.EquipeHome);
                            eqHome = Equipes_SVC.RechercherEquipeParId(calMatch.EquipeAway);
                            break;
                    }
                    // The title reads left team, then ScoreStr, then right team, separated by
                    // single spaces. The left and right teams are the ones chosen by the display
                    // option above.
                    info.Titre = eqHome.NomCourtEquipe + " " + resMatch.ScoreStr + " " + eqAway.NomCourtEquipe;
                    info.SousTitre = string.Empty;
                    // HommeDuMatch holds the player id of the match's best player. Zero or less
                    // means none was set, and the subtitle stays empty.
                    if(resMatch.HommeDuMatch > 0)
                    {
                        Joueur mvp = Joueurs_SVC.RechercherJoueurParId(resMatch.HommeDuMatch);
                        StatistiquesJoueur statsMVP = Statistiques_SVC.RechercherLesStatistiquesDUnMatchPourUnJoueur(resMatch.IdMatch, resMatch.HommeDuMatch);
                        // The subtitle is written only when both the player and his statistics for
                        // this match id are found. Otherwise it stays the empty string set just
                        // above.
                        if(mvp != null && statsMVP != null)
                        {
                            info.SousTitre = GetDetailsHommeDuMatch(mvp, statsMVP, eqHome, eqAway);
                        }
                    }
                    break;
                // For email messages the attached object is the message itself, and its subject
                // becomes the title. A null attachment leaves Titre untouched.
                case SimulationInformation.TYPE_EMAIL:
                    MessageEmail msg = (MessageEmail)info.AssociatedObject;
                    if (msg != null)
                    {
                        info.Titre = msg.Sujet;
                    }
                    break;
                case SimulationInformation.TYPE_TRADE_MELTANIA:
                    Trade_MELTANIA trade = (Trade_MELTANIA)info.AssociatedObject;
                    break;
                // For a contract extension the attached object is the contract. Its player id and
                // team id are looked up to fill the #j1 (short player name) and #t1 (short team
                // name) placeholders.
                case SimulationInformation.TYPE_PROLONGATION_CONTRAT:
                    ContratJoueur contrat = (ContratJoueur)info.AssociatedObject;
                    Joueur joueur = Joueurs_SVC.RechercherJoueurParId(contrat.Id_joueur);
                    Equipe prolongEquipe = Equipes_SVC.RechercherEquipeParId(contrat.Id_equipe);
                    if (joueur != null)
                    {
                        string sexe = Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
                        // The resource key is the base key with the sex suffix from Design_SVC
                        // appended, so each sex can have its own wording. The title is set only
                        // when the player is found.
                        info.Titre = Localisation.GetStringFromResources("SIMULATION_INFORMATION_PROLONGATION" + sexe).Replace("#j1", joueur.EtatCivil.NomCourt).Replace("#t1", prolongEquipe.NomCourtEquipe);
                    }
                    break;
                // Same construction as the extension case, but with the signature resource key.
                // The contract's player and team fill #j1 and #t1.
                case SimulationInformation.TYPE_SIGNATURE_CONTRAT:
                    ContratJoueur contratSign = (ContratJoueur)info.AssociatedObject;
                    Joueur joueurSignature = Joueurs_SVC.RechercherJoueurParId(contratSign.Id_joueur);
                    Equipe signatureEquipe = Equipes_SVC.RechercherEquipeParId(contratSign.Id_equipe);
                    if (joueurSignature != null)
                    {
                        string sexe = Design_SVC.RechercherStringSexe(joueurSignature.EtatCivil.Sexe);
                        info.Titre = Localisation.GetStringFromResources("SIMULATION_INFORMATION_SIGNATURE" + sexe).Replace("#j1", joueurSignature.EtatCivil.NomCourt).Replace("#t1", signatureEquipe.NomCourtEquipe);
                    }
                    break;
                case SimulationInformation.TYPE_BLESSURE_JOUEUR:
                    // An injury message carries a two-element array: the injured player at index 0
                    // and the injury record at index 1. The title is set only when both are
                    // non-null.
                    object[] tuple2 = (object[])info.AssociatedObject;
                    Joueur blessure = (Joueur)tuple2[0];
                    BlessureHistorique injury = (BlessureHistorique)tuple2[1];
                    if (blessure != null && injury != null)
                    {
                        string sexe = Design_SVC.RechercherStringSexe(blessure.EtatCivil.Sexe);
                        // The injury length picks the unit. Up to 10 days it is shown in days.
                        // From 11 to 55 days it is shown in weeks. At 56 days or more it is shown
                        // in months. In each case the resource key is a base key, a variant number
                        // and the sex suffix.
                        if (injury.DureeBlessure <= 10)
                        {
                            int randomString = Partie_Memoire.random.Next(0, 1);
                            info.Titre = Localisation.GetStringFromResources("INJURY_INFO_SHORT_NB_" + randomString + sexe).Replace("#j1", blessure.EtatCivil.NomCourt).Replace("#nb", injury.DureeBlessure.ToString()).Replace("#injury", injury.BlessureObjet.NomBlessure);
                        }
                        else if (injury.DureeBlessure < 56)
                        {
                            // Dividing as double and rounding up means any partial week counts as
                            // a whole one. With a week constant of 7, a 17-day injury gives
                            // ceil(2.43) = 3 weeks.
                            int nbSemaine = Convert.ToInt32(Math.Ceiling(injury.DureeBlessure / (double)DateTime_Extension.NB_JOURS_PAR_SEMAINE));
                            int randomString = Partie_Memoire.random.Next(0, 3);
                            info.Titre = Localisation.GetStringFromResources("INJURY_INFO_WEEKS_NB_" + randomString + sexe).Replace("#j1", blessure.EtatCivil.NomCourt).Replace("#nb", nbSemaine.ToString()).Replace("#injury", injury.BlessureObjet.NomBlessure);
                        }
                        else
                        {
                            // Months are rounded up the same way, using NB_JOURS_PAR_MOIS. So a
                            // duration just past a whole number of months is shown as the next
                            // month count.
                            int nbMois = Convert.ToInt32(Math.Ceiling(injury.DureeBlessure / (double)DateTime_Extension.NB_JOURS_PAR_MOIS));
                            // Next(30, 34) draws a variant from 30 to 33, since the upper bound is
                            // exclusive. The variant number becomes part of the
                            // INJURY_INFO_MONTHS_NB_ key.
                            int rand = Partie_Memoire.random.Next(30, 34);
                            // The season ends in the year after its starting year. An injury ending
                            // after that date counts as lasting past the season.
                            bool finSaison = new DateTime(Calculs.GetAnneeDebut() + 1, Partie_CONSTANTES.DATE_FIN_SAISON.Month, Partie_CONSTANTES.DATE_FIN_SAISON.Day) < injury.DateFinBlessure;
                            // Variant 31 is kept for injuries that end after the season's end
                            // date. When the injury ends on or before that date, any draw of 31 is
                            // repeated until another value from 30, 32 or 33 comes up.
                            while (!finSaison && rand == 31)
                            {
                                rand = Partie_Memoire.random.Next(30, 34);
                            }
                            // Replace order matters for the placeholders: #nb is a plain number of
                            // months, and #injury takes the injury's name from BlessureObjet.
                            info.Titre = Localisation.GetStringFromResources("INJURY_INFO_MONTHS_NB_" + rand + sexe).Replace("#j1", blessure.EtatCivil.NomCourt).Replace("#nb", nbMois.ToString()).Replace("#injury", injury.BlessureObjet.NomBlessure);
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the best-player line: full name, an optional team tag, a points phrase, then
        /// optional rebound, assist and steal counts. Any exception is logged, and the text built
        /// so far is still returned.
        /// </summary>
        private static string GetDetailsHommeDuMatch(Joueur joueur, StatistiquesJoueur statsMVP, Equipe equipe_gauche, Equipe equipe_droite)
        {
            Design_SVC.RechercherStringSexe(joueur.EtatCivil.Sexe);
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(joueur.EtatCivil.NomComplet);

                // The team tag is added only when the statistics row's team id matches one of the
                // two displayed teams. If neither matches, the name is followed directly by the
                // points text.
                if (statsMVP.IdEquipe == equipe_gauche.IdEquipe)
                {
                    sb.Append(" (" + equipe_gauche.NomCourtEquipe + ") ");
                }
                else if (statsMVP.IdEquipe == equipe_droite.IdEquipe)
                {
                    sb.Append(" (" + equipe_droite.NomCourtEquipe + ") ");
                }

                // The points phrase depends on shooting. Above 50 percent on two-pointers, the
                // detailed shooting format is used. Otherwise, above 45 percent on three-pointers
                // with at least 4 made, the three-point format is used. Otherwise only the points
                // are shown.
                if (statsMVP._Pourcentage2pts > 50)
                {
                    // The longer placeholders are replaced first because #nb is a prefix of #nb2,
                    // #nb3 and #nb4. Replacing #nb first would turn "#nb4" into the points value
                    // followed by "4".
                    string txt_points = Localisation.GetStringFromResources("STATS_POINTS_ABREV").Replace("#nb4", statsMVP._Pourcentage2pts.ToString()).Replace("#nb3", statsMVP.TirsTentes.ToString()).Replace("#nb2", statsMVP.TirsReussis.ToString()).Replace("#nb", statsMVP.Points.ToString());
                    sb.Append(txt_points);

                }
                else if (statsMVP._Pourcentage3pts > 45 && statsMVP.TroisPtsReussi > 3)
                {
                    // Same placeholder order as the two-point branch, filled from the three-point
                    // attempts, three-point makes and three-point percentage. #nb is still the
                    // total points.
                    string txt_points = Localisation.GetStringFromResources("STATS_POINTS_ABREV_3PTS").Replace("#nb4", statsMVP._Pourcentage3pts.ToString()).Replace("#nb3", statsMVP.TroisPtsTente.ToString()).Replace("#nb2", statsMVP.TroisPtsReussi.ToString()).Replace("#nb", statsMVP.Points.ToString());
                    sb.Append(txt_points);
                }
                else
                {
                    // Fallback phrase: the points total and the lower-cased localized points
                    // label.
                    sb.Append(statsMVP.Points + " " + Localisation.GetStringFromResources("STATS_POINTS").ToLower());
                }

                // Each extra figure is appended with a leading comma only when it passes its
                // threshold: at least 5 rebounds, at least 5 assists (PassesDecisives) or at least
                // 3 steals (Interceptions).
                if (statsMVP.Rebonds >= 5)
                {
                    sb.Append(", " + statsMVP.Rebonds + " " + Localisation.GetStringFromResources("STAT_REBOND").ToLower());
                }

                if (statsMVP.PassesDecisives >= 5)
                {
                    sb.Append(", " + statsMVP.PassesDecisives + " " + Localisation.GetStringFromResources("CARRIERE_T_9").ToLower());
                }

                if (statsMVP.Interceptions >= 3)
                {
                    sb.Append(", " + statsMVP.Interceptions + " " + Localisation.GetStringFromResources("CARRIERE_T_8").ToLower());
                }
            }
            catch (Exception ex) { Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("GetDetailsHommeDuMatch")); }
            // Reached after either success or a logged exception, so callers always receive a
            // string, possibly partial or empty.
            return sb.ToString();
        }

        /// <summary>
        /// Chercher une stat à afficher au moment d'une simulation de match
        /// </summary>
        /// <returns></returns>
        public static SimulationInformation ChercherUneStatistiqueAAfficher()
        {
            // Stays null when no statistic phrase could be built within the attempt limit, or when
            // an exception was logged.
            SimulationInformation simulationInformation = null;

            try
            {
                // Récupérer les clubs représentant au moins 75 joueurs
                List<EquipeClub> _equipesMinimum75joueurs = EquipesClubs_SVC.RechercherToutesLesEquipes(100, true, true);

                // Déterminer la priorité des différents type de stat
                List<byte> _prioriteTypeStat = DeterminerLaPrioriteDesTypesDeStat();

                // Déterminer la priorité des différentes compétition
                List<int> _prioriteCompetition = DeterminerLaPrioriteDesCompetitions();

                // Déterminer la priorité des différentes équipes
                List<int> _prioriteEquipe = DeterminerLaPrioriteDesEquipes(_equipesMinimum75joueurs);

                // The loop stops at the first attempt that produces a phrase, or after 20 counted
                // attempts. An attempt is counted only when the drawn type differs from the last
                // type shown. A draw equal to the last type is discarded and does not use up the
                // limit.
                bool trouve = false;
                int compteurGarde = 0;
                while (!trouve && compteurGarde < 20)
                {
                    // Déterminer le type de stat
                    byte typeStat = _prioriteTypeStat[Partie_Memoire.random.Next(0, _prioriteTypeStat.Count)];

                    // Si le type de stat est différent du dernier
                    if (typeStat != _typeDerniereStatAffichee)
                    {
                        // Each case overwrites priorite. The value 255 remains only if the drawn
                        // type matches no case, and then the phrase stays empty and no message is
                        // built.
                        byte priorite = 255;
                        object associatedObject = null;
                        string phrase = string.Empty;
                        switch (typeStat)
                        {
                            // Team points leader. A random team is drawn from the weighted list,
                            // and its totals row not tied to a competition (IdCompetition 0,
                            // IdPhase INEXISTANT) is read. A phrase is built only when the first
                            // NbPoints entry is above 1000 points.
                            case SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0000:
                                if (_prioriteEquipe.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idEquipeStat = _prioriteEquipe[Partie_Memoire.random.Next(0, _prioriteEquipe.Count)];
                                    TotauxStatistiquesEquipe totalPointsEquipe = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipeStat).Where(u => u.IdCompetition == 0 && u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsEquipe != null && totalPointsEquipe.NbPoints != null && totalPointsEquipe.NbPoints.Count > 0 && totalPointsEquipe.NbPoints[0].Item2 > 1000)
                                    {
                                        // Item1 of each NbPoints tuple is a player id and Item2
                                        // that player's total. Index 0 is the entry read as the
                                        // leader.
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.NbPoints[0].Item1);
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_0_0" + sexeFinPhrase).Replace("#nb", totalPointsEquipe.NbPoints[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipeStat).NomCourtEquipe);
                                        associatedObject = joueurStat;
                                    }
                                }
                                break;
                            // Competition points leader. A competition is drawn from the weighted
                            // list, and its totals row with no phase (IdPhase INEXISTANT) is used.
                            // The same more-than-1000-points rule applies.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0000:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];
                                    TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsCompetition != null && totalPointsCompetition.NbPoints != null && totalPointsCompetition.NbPoints.Count > 0 && totalPointsCompetition.NbPoints[0].Item2 > 1000)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbPoints[0].Item1);
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_1_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.NbPoints[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idCompetitionStat).NomCompetition);
                                        associatedObject = joueurStat;
                                    }
                                }
                                break;
                            // Points leader for one phase of a competition. Only competitions with
                            // more than one phase qualify, so a single-phase competition yields no
                            // phrase on this attempt.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_PHASES:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];

                                    // on prend la phase
                                    Competition compet = Competitions_SVC.RechercherCompetitionParId(idCompetitionStat);
                                    if (compet.Regles.ListePhases.Count > 1)
                                    {
                                        // The phase is drawn from a list in which later phases
                                        // repeat more often, so with three or more phases the
                                        // later ones come up more often than the first.
                                        List<byte> _phasesPossiblesEnFonctionDeLaPriorite = DeterminerLesPhasesPossiblesParPriorite(compet);
                                        byte phasePossible = _phasesPossiblesEnFonctionDeLaPriorite[Partie_Memoire.random.Next(0, _phasesPossiblesEnFonctionDeLaPriorite.Count)];
                                        
                                        // The drawn value is a phase Ordre. It is converted to the
                                        // phase object, and that object's Id selects the matching
                                        // totals row.
                                        PhaseCompetition phaseObjet = compet.Regles.RechercherPhaseDepuisIndex(phasePossible);
                                            
                                        TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == phaseObjet.Id).FirstOrDefault();
                                        if (totalPointsCompetition != null && totalPointsCompetition.NbPoints != null && totalPointsCompetition.NbPoints.Count > 0 && totalPointsCompetition.NbPoints[0].Item2 > 1000)
                                        {
                                            Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbPoints[0].Item1);
                                            string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                            // The same resource key as the whole-competition case
                                            // is used, but #c1 holds the competition name and
                                            // phase name joined by " - ".
                                            phrase = Localisation.GetStringFromResources("SIMULATION_STAT_1_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.NbPoints[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", compet.NomCompetition + " - " + Phases_SVC.RechercherNomDelaPhase(compet, phaseObjet.Id, false));
                                            associatedObject = joueurStat;
                                        }
                                    }
                                }
                                break;
                            // Best active scorer in a competition. The totals are requested with
                            // the extra arguments null and 15. A phrase is attempted only when the
                            // first entry's player is retired.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0001:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];
                                    // on chercher le joueur le plus prolifique tous temps de cette compétition
                                    TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat, null, 15).Where(u => u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    // When the first NbPoints entry belongs to an active player,
                                    // no phrase is built. This type then uses up an attempt, and
                                    // the loop draws again.
                                    if (totalPointsCompetition != null && totalPointsCompetition.NbPoints != null && totalPointsCompetition.NbPoints.Count > 0 && Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbPoints[0].Item1).EtatCivil.Retraite == Joueur.RETRAITE_OUI)
                                    {
                                        // on cherche le premier joueur 
                                        for (int i = 1; i < totalPointsCompetition.NbPoints.Count; i++)
                                        {
                                            // The scan starts at index 1 and stops at the first
                                            // active player above 500 points. If no later entry
                                            // qualifies, the phrase stays empty.
                                            Joueur _joueur = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbPoints[i].Item1);
                                            if (_joueur != null && _joueur.EtatCivil.Retraite == Joueur.RETRAITE_NON && totalPointsCompetition.NbPoints[i].Item2 > 500)
                                            {
                                                associatedObject = _joueur;
                                                string sexeFinPhrase = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
                                                phrase = Localisation.GetStringFromResources("SIMULATION_STAT_3_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.NbPoints[i].Item2.ToString()).Replace("#j1", _joueur.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idCompetitionStat).NomCompetition);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            // Team version of the active-scorer statistic. It reads the team's
                            // overall totals with the same extra arguments and the same
                            // retired-leader condition. It uses the SIMULATION_STAT_4_0 resource
                            // and the team short name.
                            case SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0001:
                                if (_prioriteEquipe.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idEquipeStat = _prioriteEquipe[Partie_Memoire.random.Next(0, _prioriteEquipe.Count)];
                                    TotauxStatistiquesEquipe totalPointsEquipe = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipeStat, null, 15).Where(u => u.IdCompetition == 0 && u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    // on chercher le joueur le plus prolifique tous temps de cette équipe
                                    if (totalPointsEquipe != null && totalPointsEquipe.NbPoints != null && totalPointsEquipe.NbPoints.Count > 0 && Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.NbPoints[0].Item1).EtatCivil.Retraite == Joueur.RETRAITE_OUI)
                                    {
                                        // on cherche le premier joueur 
                                        for (int i = 1; i < totalPointsEquipe.NbPoints.Count; i++)
                                        {
                                            Joueur _joueur = Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.NbPoints[i].Item1);
                                            if (_joueur != null && _joueur.EtatCivil.Retraite == Joueur.RETRAITE_NON && totalPointsEquipe.NbPoints[i].Item2 > 500)
                                            {
                                                associatedObject = _joueur;
                                                string sexeFinPhrase = Design_SVC.RechercherStringSexe(_joueur.EtatCivil.Sexe);
                                                phrase = Localisation.GetStringFromResources("SIMULATION_STAT_4_0" + sexeFinPhrase).Replace("#nb", totalPointsEquipe.NbPoints[i].Item2.ToString()).Replace("#j1", _joueur.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipeStat).NomCourtEquipe);
                                                break;
                                            }
                                        }
                                    }
                                }
                                break;
                            // Team rebound leader. It uses the team's overall totals row and needs
                            // more than 500 rebounds in the first NbRebonds entry.
                            case SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0002:
                                if (_prioriteEquipe.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idEquipeStat = _prioriteEquipe[Partie_Memoire.random.Next(0, _prioriteEquipe.Count)];
                                    TotauxStatistiquesEquipe totalPointsEquipe = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipeStat).Where(u => u.IdCompetition == 0 && u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsEquipe != null && totalPointsEquipe.NbRebonds != null && totalPointsEquipe.NbRebonds.Count > 0 && totalPointsEquipe.NbRebonds[0].Item2 > 500)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.NbRebonds[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_5_0" + sexeFinPhrase).Replace("#nb", totalPointsEquipe.NbRebonds[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipeStat).NomCourtEquipe);
                                    }
                                }
                                break;
                            // Competition rebound leader. It uses the no-phase totals row and has
                            // the same more-than-500 threshold.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0002:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];
                                    TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsCompetition != null && totalPointsCompetition.NbRebonds != null && totalPointsCompetition.NbRebonds.Count > 0 && totalPointsCompetition.NbRebonds[0].Item2 > 500)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbRebonds[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_6_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.NbRebonds[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idCompetitionStat).NomCompetition);
                                    }
                                }
                                break;

                            // Team assist leader from NbPasses, with a threshold of more than 500.
                            case SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0003:
                                if (_prioriteEquipe.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idEquipeStat = _prioriteEquipe[Partie_Memoire.random.Next(0, _prioriteEquipe.Count)];
                                    TotauxStatistiquesEquipe totalPointsEquipe = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipeStat).Where(u => u.IdCompetition == 0 && u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsEquipe != null && totalPointsEquipe.NbPasses != null && totalPointsEquipe.NbPasses.Count > 0 && totalPointsEquipe.NbPasses[0].Item2 > 500)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.NbPasses[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_7_0" + sexeFinPhrase).Replace("#nb", totalPointsEquipe.NbPasses[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipeStat).NomCourtEquipe);
                                    }
                                }
                                break;
                            // Competition assist leader from NbPasses, with a threshold of more
                            // than 500.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0003:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];
                                    TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsCompetition != null && totalPointsCompetition.NbPasses != null && totalPointsCompetition.NbPasses.Count > 0 && totalPointsCompetition.NbPasses[0].Item2 > 500)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.NbPasses[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_8_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.NbPasses[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idCompetitionStat).NomCompetition);
                                    }
                                }
                                break;

                            // Team games-played leader from MatchsJoues. It needs more than 500
                            // games, a higher bar than the 200 used for competitions below.
                            case SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0004:
                                if (_prioriteEquipe.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idEquipeStat = _prioriteEquipe[Partie_Memoire.random.Next(0, _prioriteEquipe.Count)];
                                    TotauxStatistiquesEquipe totalPointsEquipe = Records_Equipes_SVC.RechercherLesTotauxDUneEquipe(idEquipeStat).Where(u => u.IdCompetition == 0 && u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsEquipe != null && totalPointsEquipe.MatchsJoues != null && totalPointsEquipe.MatchsJoues.Count > 0 && totalPointsEquipe.MatchsJoues[0].Item2 > 500)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsEquipe.MatchsJoues[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_9_0" + sexeFinPhrase).Replace("#nb", totalPointsEquipe.MatchsJoues[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#t1", Equipes_SVC.RechercherEquipeParId(idEquipeStat).NomCourtEquipe);
                                    }
                                }
                                break;
                            // Competition games-played leader. It needs more than 200 games in the
                            // first MatchsJoues entry.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0004:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];
                                    TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == ResultatMatch.INEXISTANT).FirstOrDefault();
                                    if (totalPointsCompetition != null && totalPointsCompetition.MatchsJoues != null && totalPointsCompetition.MatchsJoues.Count > 0 && totalPointsCompetition.MatchsJoues[0].Item2 > 200)
                                    {
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.MatchsJoues[0].Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_10_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.MatchsJoues[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", Competitions_SVC.RechercherCompetitionParId(idCompetitionStat).NomCompetition);
                                    }
                                }
                                break;
                            // Games-played leader for one phase. Phase selection works as in the
                            // phase points case, and the SIMULATION_STAT_10_0 resource is reused
                            // with "competition - phase" in #c1.
                            case SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_PHASES_0004:
                                if (_prioriteCompetition.Count > 0)
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    int idCompetitionStat = _prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)];

                                    // on prend la phase
                                    Competition compet = Competitions_SVC.RechercherCompetitionParId(idCompetitionStat);
                                    if (compet.Regles.ListePhases.Count > 1)
                                    {
                                        List<byte> _phasesPossiblesEnFonctionDeLaPriorite = DeterminerLesPhasesPossiblesParPriorite(compet);
                                        byte phasePossible = _phasesPossiblesEnFonctionDeLaPriorite[Partie_Memoire.random.Next(0, _phasesPossiblesEnFonctionDeLaPriorite.Count)];

                                        PhaseCompetition phaseObjet = compet.Regles.RechercherPhaseDepuisIndex(phasePossible);

                                        TotauxStatistiquesCompetition totalPointsCompetition = Records_Competitions_SVC.RechercherLesTotauxDUneCompetition(idCompetitionStat).Where(u => u.IdPhase == phaseObjet.Id).FirstOrDefault();
                                        if (totalPointsCompetition != null && totalPointsCompetition.MatchsJoues != null && totalPointsCompetition.MatchsJoues.Count > 0 && totalPointsCompetition.MatchsJoues[0].Item2 > 200)
                                        {
                                            Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(totalPointsCompetition.MatchsJoues[0].Item1);
                                            associatedObject = joueurStat;
                                            string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                            phrase = Localisation.GetStringFromResources("SIMULATION_STAT_10_0" + sexeFinPhrase).Replace("#nb", totalPointsCompetition.MatchsJoues[0].Item2.ToString()).Replace("#j1", joueurStat.EtatCivil.NomComplet).Replace("#c1", compet.NomCompetition + " - " + Phases_SVC.RechercherNomDelaPhase(compet, phaseObjet.Id, false));
                                        }
                                    }
                                }
                                break;

                            // Player percentage statistics. Unlike the totals cases, they need no
                            // team or competition draw. The Statistiques_DAO query is given the
                            // club list fetched at the start together with numeric and boolean
                            // arguments. One returned entry is then picked at random.
                            case SimulationInformation.TYPE_STAT_TOP_JOUEURS_A3PTS:
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    List<TupleStatJoueurDouble> listeJoueurs = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneA3Pts(40, _equipesMinimum75joueurs, 25, false);
                                    if (listeJoueurs.Count > 0)
                                    {
                                        TupleStatJoueurDouble stat = listeJoueurs[Partie_Memoire.random.Next(0, listeJoueurs.Count)];
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(stat.Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        // Item2 is rounded with Math.Round's default midpoint rule
                                        // (to even) and shown with " %". For example 42.5 becomes
                                        // "42 %" and 43.5 becomes "44 %".
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_16_0" + sexeFinPhrase).Replace("#nb", Math.Round(stat.Item2) + " %").Replace("#j1", joueurStat.EtatCivil.NomComplet);
                                    }
                                }
                                break;
                            // Same pattern as the three-point case, using the free-throw query
                            // with arguments 85, the club list, 40 and false, and the
                            // SIMULATION_STAT_17_0 resource.
                            case SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent:
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    List<TupleStatJoueurDouble> listeJoueurs = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(85, _equipesMinimum75joueurs, 40, false);
                                    if (listeJoueurs.Count > 0)
                                    {
                                        TupleStatJoueurDouble stat = listeJoueurs[Partie_Memoire.random.Next(0, listeJoueurs.Count)];
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(stat.Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_17_0" + sexeFinPhrase).Replace("#nb", Math.Round(stat.Item2) + " %").Replace("#j1", joueurStat.EtatCivil.NomComplet);
                                    }
                                }
                                break;
                            // Field-goal version, using the query with arguments 55, the club
                            // list, 40 and false, and the SIMULATION_STAT_18_0 resource.
                            case SimulationInformation.TYPE_STAT_TOP_JOUEURS_TIRSPourcent:
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    List<TupleStatJoueurDouble> listeJoueurs = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxTirs(55, _equipesMinimum75joueurs, 40, false);
                                    if (listeJoueurs.Count > 0)
                                    {
                                        TupleStatJoueurDouble stat = listeJoueurs[Partie_Memoire.random.Next(0, listeJoueurs.Count)];
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(stat.Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_18_0" + sexeFinPhrase).Replace("#nb", Math.Round(stat.Item2) + " %").Replace("#j1", joueurStat.EtatCivil.NomComplet);
                                    }
                                }
                                break;
                            // A second free-throw statistic. It passes 55 and true where the other
                            // free-throw case passes 85 and false, and it is worded with
                            // SIMULATION_STAT_19_0.
                            case SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min:
                                {
                                    priorite = SimulationInformation.PRIORITE_9_INFORMATION;
                                    List<TupleStatJoueurDouble> listeJoueurs = Statistiques_DAO.RechercherTousLesJoueursEnFonctionDeLeurMoyenneAuxLF(55, _equipesMinimum75joueurs, 40, true);
                                    if (listeJoueurs.Count > 0)
                                    {
                                        TupleStatJoueurDouble stat = listeJoueurs[Partie_Memoire.random.Next(0, listeJoueurs.Count)];
                                        Joueur joueurStat = Joueurs_SVC.RechercherJoueurParId(stat.Item1);
                                        associatedObject = joueurStat;
                                        string sexeFinPhrase = Design_SVC.RechercherStringSexe(joueurStat.EtatCivil.Sexe);
                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_19_0" + sexeFinPhrase).Replace("#nb", Math.Round(stat.Item2) + " %").Replace("#j1", joueurStat.EtatCivil.NomComplet);
                                    }
                                }
                                break;
                            // Most-titled team of a competition. It is the only type built with
                            // priority 10 instead of 9, and its attached object is a team rather
                            // than a player.
                            case SimulationInformation.TYPE_STAT_TOP_JOUEURS_BAUX:
                                {
                                    priorite = SimulationInformation.PRIORITE_10_INFORMATION;
                                    // on prend la phase
                                    Competition compet = Competitions_SVC.RechercherCompetitionParId(_prioriteCompetition[Partie_Memoire.random.Next(0, _prioriteCompetition.Count)]);
                                    // Item1 is the team id and Item2 its title count. A phrase is
                                    // built only for a real team (id above 0) with at least 3
                                    // titles.
                                    Tuple<int, int> meilleurEquipe = Trophee_SVC.RechercherLEquipeLaPlusTitreeDeLaCompetition(compet.Id);
                                    if (meilleurEquipe != null && meilleurEquipe.Item1 > 0 && meilleurEquipe.Item2 > 2)
                                    {
                                        Equipe equipe = Equipes_SVC.RechercherEquipeParId(meilleurEquipe.Item1);

                                        phrase = Localisation.GetStringFromResources("SIMULATION_STAT_20_0").Replace("#nb", meilleurEquipe.Item2.ToString()).Replace("#c1", compet.NomCompetition).Replace("#t1", equipe.NomCourtEquipe);
                                        associatedObject = equipe;
                                    }
                                }
                                break;
                        }

                        // A non-empty phrase is the only success signal. A case whose thresholds
                        // fail leaves it empty, and the loop draws again.
                        if (phrase.Length > 0)
                        {
                            // The message is built from the case's priority, the statistic type,
                            // the attached player or team, and PRIORITE_MAX_INFORMATION. The
                            // phrase is stored as Titre.
                            simulationInformation = new SimulationInformation(priorite, typeStat, associatedObject, SimulationInformation.PRIORITE_MAX_INFORMATION);
                            simulationInformation.Titre = phrase;
                            // Storing the type in the static field makes the next call skip this
                            // type. The field starts at 255, so on the first call any drawn type
                            // is accepted unless a type constant equals 255.
                            _typeDerniereStatAffichee = typeStat;
                            trouve = true;
                        }

                        // on incrémente le compteur de garde
                        compteurGarde++;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in a lookup or cast ends the search, and the exception is logged.
                // The method then returns null, or a message already built if the failure came
                // after it.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("ChercherUneStatistiqueAAfficher"));
            }

            return simulationInformation;
        }

        /// <summary>
        /// Returns phase Ordre values repeated by position: the first phase once, the second twice,
        /// and every later phase three times. For four phases the list holds 1 + 2 + 3 + 3 = 9
        /// entries, so a uniform draw picks the last phase with chance 3/9.
        /// </summary>
        private static List<byte> DeterminerLesPhasesPossiblesParPriorite(Competition competition)
        {
            List<byte> _phasesPossiblesEnFonctionDeLaPriorite = new List<byte>();
            for(int _iPhase = 0; _iPhase < competition.Regles.ListePhases.Count; _iPhase++)
            {
                // The index decides the weight, not the Ordre value. Reordering ListePhases
                // changes which phase gets which weight.
                switch (_iPhase)
                {
                    case 0:
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        break;
                    case 1:
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        break;
                    case 2:
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        break;
                    // Case 2 and the default add three copies each, so weights stop rising after
                    // the third phase.
                    default:
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        _phasesPossiblesEnFonctionDeLaPriorite.Add(competition.Regles.ListePhases[_iPhase].Ordre);
                        break;
                }
            }
            return _phasesPossiblesEnFonctionDeLaPriorite;
        }

        /// <summary>
        /// Déterminer la priorité des différents type de stat
        /// </summary>
        private static List<byte> DeterminerLaPrioriteDesTypesDeStat()
        {
            // Weights come from repetition in a list of 35 entries. The seven competition types
            // and the most-titled type appear once each (1/35). Team points appears four times
            // (4/35), team active scorer twice, and every other type three times. The caller draws
            // an index uniformly.
            return new List<byte>() { SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0000,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_PHASES,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0001,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0002,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0003,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_0004,
                                SimulationInformation.TYPE_STAT_TOTAUX_COMPETITIONS_PHASES_0004,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_BAUX,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0000, 
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0000,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0000,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0001,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0001,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0002,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0002,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0002,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0000, 
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0003,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0003,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0003,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0004,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0004,
                                SimulationInformation.TYPE_STAT_TOTAUX_EQUIPES_0004,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_A3PTS,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_A3PTS,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_A3PTS,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_TIRSPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_TIRSPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_TIRSPourcent,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min,
                                SimulationInformation.TYPE_STAT_TOP_JOUEURS_LFPourcent_3joueurs_40min
            };
        }

        /// <summary>
        /// Déterminer la priorité des différentes compétition
        /// </summary>
        private static List<int> DeterminerLaPrioriteDesCompetitions()
        {
            // Each competition id is repeated according to its weight, so a uniform draw favours
            // the more reputed competitions.
            List<int> _prioriteCompetition = new List<int>();
            List<Competition> _competitions = Competitions_SVC.RechercherToutesLesCompetitions(true);
            for (int _iComp = 0; _iComp < _competitions.Count; _iComp++)
            {
                // All-star competitions get no entry at all, so they can never be drawn.
                if (_competitions[_iComp].TypeCompetition != Competition.TYPE_COMP_ALL_STAR) // on exclut les all star game qui fausse les stats
                {
                    // An international competition gets a single entry whatever its reputation.
                    if (_competitions[_iComp] is CompetitionInternationale)
                    {
                        // On donne 1 chance pour les compétitions internationales
                        _prioriteCompetition.Add(_competitions[_iComp].Id);
                    }
                    else
                    {
                        // Reputation tiers for other competitions: exactly REPUTATION_MAX gives 10
                        // entries, 80 or more gives 6, 60 or more gives 4, 30 or more gives 2, and
                        // anything lower gives 1. A reputation of 85 puts 6 copies of the id in
                        // the list.
                        if (_competitions[_iComp].Reputation == Competition.REPUTATION_MAX)
                        {
                            for (int _iNbChance = 0; _iNbChance < 10; _iNbChance++)
                            {
                                _prioriteCompetition.Add(_competitions[_iComp].Id);
                            }
                        }
                        else if (_competitions[_iComp].Reputation >= 80)
                        {
                            for (int _iNbChance = 0; _iNbChance < 6; _iNbChance++)
                            {
                                _prioriteCompetition.Add(_competitions[_iComp].Id);
                            }
                        }
                        else if (_competitions[_iComp].Reputation >= 60)
                        {
                            for (int _iNbChance = 0; _iNbChance < 4; _iNbChance++)
                            {
                                _prioriteCompetition.Add(_competitions[_iComp].Id);
                            }
                        }
                        else if (_competitions[_iComp].Reputation >= 30)
                        {
                            for (int _iNbChance = 0; _iNbChance < 2; _iNbChance++)
                            {
                                _prioriteCompetition.Add(_competitions[_iComp].Id);
                            }
                        }
                        else
                        {
                            _prioriteCompetition.Add(_competitions[_iComp].Id);
                        }
                    }
                }
            }
            // May be empty, for example when every competition is an all-star game. The totals
            // cases then skip, because they check Count first.
            return _prioriteCompetition;
        }

        /// <summary>
        /// Déterminer la priorité des différentes équipes
        /// </summary>
        /// <param name="equipes"></param>
        /// <returns></returns>
        private static List<int> DeterminerLaPrioriteDesEquipes(List<EquipeClub> equipes)
        {
            // Builds the weighted team list used by the team statistic cases. Each club's id is
            // repeated according to the reputation of its league.
            List<int> _prioriteEquipe = new List<int>();
            // Grouping by ChampionnatId means each league is looked up once per group rather than
            // once per club.
            var eqts = equipes.GroupBy(u => u.ChampionnatId).Select(u => new { IdCompetition = u.Key, Liste = u.ToList() }).ToList();
            for (int _iEqt = 0; _iEqt < eqts.Count; _iEqt++)
            {
                // A ChampionnatId of 0 or less gets no lookup, and every club in that group gets
                // weight 1.
                Competition compet = eqts[_iEqt].IdCompetition > 0 ? Competitions_SVC.RechercherCompetitionParId(eqts[_iEqt].IdCompetition) : null;
                for (int _iEqtInComp = 0; _iEqtInComp < eqts[_iEqt].Liste.Count; _iEqtInComp++)
                {
                    int equipeId = eqts[_iEqt].Liste[_iEqtInComp].IdEquipe;
                    // Si l'équipe n'a pas encore de championnat démarré elle est CC ou BB
                    if (compet == null)
                    {
                        _prioriteEquipe.Add(equipeId);
                    }
                    else
                    {
                        // The same tiers as the competition list: 10, 6, 4, 2 or 1 entries. For
                        // example, every club of a league with reputation 65 appears 4 times.
                        if (compet.Reputation == Competition.REPUTATION_MAX) // 100
                        {
                            for (int _iNbChance = 0; _iNbChance < 10; _iNbChance++)
                            {
                                _prioriteEquipe.Add(equipeId);
                            }
                        }
                        else if (compet.Reputation >= 80)
                        {
                            for (int _iNbChance = 0; _iNbChance < 6; _iNbChance++)
                            {
                                _prioriteEquipe.Add(equipeId);
                            }
                        }
                        else if (compet.Reputation >= 60)
                        {
                            for (int _iNbChance = 0; _iNbChance < 4; _iNbChance++)
                            {
                                _prioriteEquipe.Add(equipeId);
                            }
                        }
                        else if (compet.Reputation >= 30)
                        {
                            for (int _iNbChance = 0; _iNbChance < 2; _iNbChance++)
                            {
                                _prioriteEquipe.Add(equipeId);
                            }
                        }
                        else
                        {
                            _prioriteEquipe.Add(equipeId);
                        }
                    }
                }
            }
            // The list is empty only when the input club list is empty, because every club adds at
            // least one entry.
            return _prioriteEquipe;
        }
        #endregion
    }
}
