/*
 * Builds the runtime state of a match played locally and later settles it. CreateMatchJoue is the
 * entry point: it builds both sides through CreerEquipeMatchJoue, which sets the coach's starting
 * temper, turns up to twelve composition entries into players and assigns shirt numbers. Unless a
 * side fields fewer than five players and forfeits, it then attaches the arena, rules, shot
 * estimates, set-play systems, referees and the other results of the same competition day. At the
 * end FinMatch stores the result, statistics and competition outcome through SauverStats or
 * settles a forfeit through TerminerLeMatchParForfait, then grants achievements, refreshes
 * rankings and clears the static MatchJoue._This. Set-play systems are merged into the shared
 * Systemes_MEMOIRE list, so they carry over from one match to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LibMETIER.Matchs.Joue;
using LibMETIER.Calendrier;
using LibMETIER.Equipes;
using LibSVC.Calendriers;
using LibMEMOIRE.Partie;
using LibTRANSVERSE.Helper;
using LibSVC.Competitions;
using LibMETIER.Competitions;
using LibMETIER.Humains;
using LibSVC.Design;
using LibMETIER.Matchs;
using LibSVC.Coachs;
using LibMETIER.Equipes.Clubs;
using LibSVC.Equipes;
using LibSVC.Tactiques;
using LibDAO.Tactiques;
using LibDAO.Competitions;
using LibMETIER.Joueurs;
using LibSVC.Joueurs;
using LibSVC.Systemes;
using LibSVC.Achievements;
using LibMEMOIRE.Systemes;
using LibSVC.Humains;
using LibSVC.Comparaisons;
using LibSVC.Classements;
using UnityEngine;
using LibMEMOIRE;
using System.Data;
using LibDAO;
using LibBDD;

namespace LibSVC.Matchs
{
    public partial class Matchs_SVC
    {
        /// <summary>
        /// Prefix of every message this class sends to Monitoring.Exception, joined to the name of
        /// the current method.
        /// </summary>
        private const string nomClasse = "Matchs_SVC";

        #region match
        /// <summary>
        /// Création des differents objets necessaires pour un match local et solo
        /// </summary>
        /// <param name="mj"></param>
        /// <param name="_cm"></param>
        /// <param name="idt_joueur"></param>
        /// <returns></returns>
        public static bool CreateMatchJoue(MatchJoue mj, CalendrierMatch _cm, Int32 idt_joueur, List<CompositionEquipe> compoUser)
        {
            // Fills mj in place and returns true only when the match can be played; both forfeit
            // branches and any exception end with false, so false alone does not tell the caller
            // whether DefaiteParForfait was recorded. mj.ObjetMatch, mj.Score and the collections
            // used below are dereferenced here but not created, so a missing one throws and the
            // method returns false.
            try
            {
                // Slot 0 is the home side and slot 1 the away side; the forfeit checks, the
                // home-court mapping and SauverStats all rely on that order.
                mj.Equipes = new EquipeMatchJoue[2];

                //on crée les equipes
                Int32 idHomeTeam = _cm.EquipeHome;
                Int32 idAwayTeam = _cm.EquipeAway;
                Int32 index = _cm.IdMatch;

                Equipe homeTeam = Equipes_SVC.RechercherEquipeParId(idHomeTeam);
                Equipe awayTeam = Equipes_SVC.RechercherEquipeParId(idAwayTeam);

                // 10 marks a match in which the user controls neither side;
                // TerminerLeMatchParForfait only treats the user's side as the loser when UserId
                // is 0 or 1.
                mj.UserId = 10;

                // Only the controlled side receives compoUser; the two checks below rebuild a side
                // from its stored compositions only when its id differs from idt_joueur.
                if (idt_joueur == homeTeam.IdEquipe)
                {
                    // si l'utilisateur contrôle l'équipe à domicile
                    mj.UserId = 0;
                    mj.Equipes[0] = CreerEquipeMatchJoue(mj, homeTeam, 0, compoUser);

                }
                else if (idt_joueur == awayTeam.IdEquipe)
                {
                    // si l'utilisateur contrôle l'équipe à l'extérieur
                    mj.UserId = 1;
                    mj.Equipes[1] = CreerEquipeMatchJoue(mj, awayTeam, 1, compoUser);
                }

                if (idHomeTeam != idt_joueur)
                {
                    mj.Equipes[0] = CreerEquipeMatchJoue(mj, homeTeam, 0);
                }

                if (idAwayTeam != idt_joueur)
                {
                    mj.Equipes[1] = CreerEquipeMatchJoue(mj, awayTeam, 1);
                }

                // s'il y a forfait
                if (mj.Equipes[0].Joueurs.Count < 5)
                {
                    // With four or fewer players listed a side cannot play: the home side is
                    // checked first, the loser's id is passed first, and arena, rules and referees
                    // are never set up.
                    DefaiteParForfait(mj.Equipes[0].ObjetEquipe.IdEquipe, mj.Equipes[1].ObjetEquipe.IdEquipe, _cm, Calendrier_SVC.RechercherMatchIsPlayoff(_cm.IdMatch));
                }
                else if (mj.Equipes[1].Joueurs.Count < 5)
                {
                    DefaiteParForfait(mj.Equipes[1].ObjetEquipe.IdEquipe, mj.Equipes[0].ObjetEquipe.IdEquipe, _cm, Calendrier_SVC.RechercherMatchIsPlayoff(_cm.IdMatch));
                }
                else
                {
                    // on crée le stade
                    if (mj.Equipes[0].ObjetEquipe is EquipeClub)
                    {
                        // Only a club team brings its own hall, looked up again by the home id;
                        // any other team type gets a SalleMatch with no underlying hall.
                        mj.Salle = new LibMETIER.Matchs.Joue.SalleMatch(EquipesClubs_SVC.RechercherEquipeParId(idHomeTeam).Salle, mj);
                    }
                    else
                    {
                        mj.Salle = new LibMETIER.Matchs.Joue.SalleMatch(null, mj);
                    }

                    mj.Salle.EtatSalleObjet.ChoisirFondSalle();

                    // on crée le score

                    //a partir d'ici nous allons getter les logos en passant directement par la methode qui construit l'url complete pour limiter les appels au service

                    #region Score

                    mj.Score.LogoChamp = "";
                    // Resolved from the fixture's competition id, type, country and the home
                    // team's sex; the home-court lookup and the MakeYourLegend test near the end
                    // read this object rather than _cm.
                    mj.CompetitionDuMatch = Competitions_SVC.RechercherCompetitionDepuisLesParametres
                        (mj.ObjetMatch.IdCompetition, mj.ObjetMatch.Type_competition, mj.ObjetMatch.Pays_id, mj.Equipes[0].ObjetEquipe.Sexe);

                    mj.SetTailleTerrain();

                    
                    int idTeamDomicile;
                    // on crée les regles du match
                    if (_cm.Type_competition == (byte)LibMETIER.Enumerations.eTypeCompetition.MakeYourLegend)
                    {
                        // In MakeYourLegend matches the rules fall back to ReglesCompetition(0)
                        // unless the home team is a club with a championship id above zero, whose
                        // championship rules are then used; no team records are shown and no logo
                        // is set. A failure here is only logged and setup continues.
                        try
                        {
                            ReglesCompetition regles;

                            regles = new ReglesCompetition(0);
                            Equipe teamHome = Equipes_SVC.RechercherEquipeParId(_cm.EquipeHome);
                            if (teamHome is EquipeClub && ((EquipeClub)teamHome).ChampionnatId > 0)
                                regles = Competitions_SVC.RechercherCompetitionParId(((EquipeClub)teamHome).ChampionnatId).Regles;

                            mj.Score.SetRegles(regles, 0, 0);
                            mj.Score.BilanHome = "";
                            mj.Score.BilanAway = "";
                        }
                        catch (Exception ex)
                        {
                            Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                        }
                    }
                    else
                    {
                        // Every other competition supplies its own rules, the value from
                        // VerifierMatchsAR as third argument, each side's record in the current
                        // phase and the link to the competition logo.
                        Competition comp = Competitions_SVC.RechercherCompetitionParId(_cm.IdCompetition);
                        mj.Score.SetRegles(comp.Regles, 0, VerifierMatchsAR(_cm, comp));
                        mj.Score.BilanHome = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, mj.Equipes[0].ObjetEquipe.IdEquipe, _cm.IdPhase);
                        mj.Score.BilanAway = Equipes_SVC.GetBilanEquipe(_cm.IdCompetition, mj.Equipes[1].ObjetEquipe.IdEquipe, _cm.IdPhase);
                        String abriv = comp.AbrevLogo;
                        mj.Score.LogoChamp = Competitions_SVC.GetLienLogo(comp.AbrevLogo);
                    }

                    // Maps the calendar's home team id onto slot 0 or 1; if it matches neither
                    // side, EquipeQuiJoueADomicile keeps its previous value, and SauverStats skips
                    // attendance when that value is negative.
                    idTeamDomicile = Calendrier_SVC.RechercherLEquipeQuiJoueADomicile(_cm, mj.CompetitionDuMatch);
                    if (idTeamDomicile == mj.Equipes[0].ObjetEquipe.IdEquipe)
                    {
                        mj.EquipeQuiJoueADomicile = 0;
                    }
                    else if (idTeamDomicile == mj.Equipes[1].ObjetEquipe.IdEquipe)
                    {
                        mj.EquipeQuiJoueADomicile = 1;
                    }

                    // The shot estimates two lines below must follow SetRegles, because they are
                    // looked up with the total match length taken from the rules: 4 quarters with
                    // a maximum of 10 each gives 40.
                    mj.InitializePathFinders();
                    // on crée des estimations de tirs en fonction du match
                    mj.Score.InfosSurLesTirs = InformationsTirsMatchs_DAO.RechercherLesInformationsEnFonctionDuMatch(_cm.IdCompetition, mj.Score.NombreDeQuartsTemps * mj.Score.QuartTempsDureeMax);


                    // on choisit les systemes a utiliser pour les coups francs
                    ChargerLesSystemesAUtiliser(mj);

                    // on crée la liste des coeff qui vont permettre de borner les chances de réussites à 5-90%
                    mj.CoefficientsPourBorner.InitialiserLesCoefficients();

                    // on crée la liste qui permet de savoir quel type d'actions peuvent le joueur
                    mj.SetAutorisationsJoueurs();

                    // The sex string follows the home team, as the referee draw does.
                    mj.StringSexe = Design_SVC.RechercherStringSexe(mj.Equipes[0].ObjetEquipe.Sexe);
                    #endregion

                    // on crée les arbitres
                    InitialiserLesArbitres(mj);
                    // on attribue les maillots dans le cas d'un conflit de couleurs
                    mj.VerifierMaillot();

                    // Skipped for MakeYourLegend. Otherwise every other fixture of the same
                    // competition on the same date that already has a result is paired with it for
                    // display; when this is the only match that day nothing is added.
                    if (mj.CompetitionDuMatch.TypeCompetition != (byte)LibMETIER.Enumerations.eTypeCompetition.MakeYourLegend)
                    {
                        //Mise à jour des matchs en cours:
                        List<CalendrierMatch> matchsEnCours = Calendrier_SVC.RechercherMatchParDateEtCompetition(mj.ObjetMatch.DateDuMatch, mj.ObjetMatch.IdCompetition);
                        if (matchsEnCours.Count > 1)
                        {
                            List<ResultatMatch> resultats = Calendrier_SVC.RechercherResultatsDesMatchs(matchsEnCours);

                            for (int i = 0; i < matchsEnCours.Count; i++)
                            {
                                if (matchsEnCours[i].IdMatch != mj.ObjetMatch.IdMatch)
                                {
                                    // A fixture with no matching result is left out rather than
                                    // added with a null result.
                                    ResultatMatch tmpRes = resultats.Where(u => u.IdMatch == matchsEnCours[i].IdMatch).FirstOrDefault();
                                    if (tmpRes != null)
                                    {
                                        mj.ResultatsMatchsEnCours.Add(new TupleGameAndResult(matchsEnCours[i], tmpRes));
                                    }
                                }
                            }
                        }
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the one raised when CreerEquipeMatchJoue returned null
                // and its Joueurs are read, is logged and reported as false.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return false;
            }  
            // Reached only after a forfeit has been recorded by one of the branches above.
            return false;
        }

        /// <summary>
        /// Création des arbitres d'un match
        /// </summary>
        /// <param name="mj"></param>
        private static void InitialiserLesArbitres(MatchJoue mj)
        {
            // on vire les coiffures qui ne vont pas avec un arbitre
            try
            {
                // The filtered hairstyle list is loaded once and reused for every referee drawn
                // below; if anything throws, referees already added stay on the match.
                List<LibMETIER.Humains.Coiffure> cfr = Coiffures_SVC.RechercherToutesLesCoiffures(0);
                cfr.RemoveAll(u => u.TypeCoiffure == 3 || u.TypeCoiffure == 4 || u.TypeCoiffure == 5 || u.TypeCoiffure == 6
                     || u.TypeCoiffure == 7 || u.TypeCoiffure == 8 || u.TypeCoiffure == 10 || u.TypeCoiffure == 13 || u.TypeCoiffure == 14 || u.TypeCoiffure == 17
                     || u.TypeCoiffure == 18 || u.TypeCoiffure == 102 || u.TypeCoiffure == 109);

                // One referee per NombreArbitres in the match rules, so SetRegles must have run
                // first; the loop index is passed as the first constructor argument.
                for (int i = 0; i < mj.Score.ReglesDuMatch.NombreArbitres; i++)
                {
                    Byte sexe = 0;
                    // Next(0, 6) returns 0 to 5. When the home team's Sexe is 1, values 0 to 2
                    // give sexe 1, three chances in six; otherwise only 5 does, one chance in six.
                    // Drawing from mj.Aleatoire keeps the referees on the match's own generator.
                    if (mj.Equipes[0].ObjetEquipe.Sexe == 1)
                    {
                        if (mj.Aleatoire.Next(0, 6) <= 2)
                            sexe = 1;
                    }
                    else
                        if (mj.Aleatoire.Next(0, 6) == 5)
                        sexe = 1;

                    Personne leHumain = new Personne();
                    leHumain.GenererPersonneAleatoire(mj.Aleatoire, sexe, cfr);

                    LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch nouveauArbitre = new LibMETIER.Matchs.Joue.Arbitres.ArbitreMatch((byte)i, leHumain);

                    nouveauArbitre.InitEnervement();

                    mj.Arbitres.Add(nouveauArbitre);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Création d'une équipe jouable
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="equipe"></param>
        /// <param name="home"></param>
        /// <returns></returns>
        public static EquipeMatchJoue CreerEquipeMatchJoue(MatchJoue parent, Equipe equipe, byte home, List<CompositionEquipe> compoUser = null)
        {
            // Breadcrumb for the failure log; adding to a string concatenates, so a run that read
            // eight compositions and then fails in the tactics step logs "012count:8-3", and one
            // that reaches the pressing loops logs "012count:8-34".
            string lastIteration = "0";
            // Both flags only enrich the failure message: monEquipe tells whether this is the club
            // or national team stored in Partie_Memoire, and monCompo is true when no user
            // composition was passed.
            bool monEquipe = equipe.IdEquipe == Partie_Memoire.Equipe_id || equipe.IdEquipe == Partie_Memoire.EquipeNationaleId;
            bool monCompo = compoUser == null;
            try
            {
                // The coach is found by team id; InitEnervementCoach reads that coach, so it must
                // run after the constructor.
                EquipeMatchJoue retour = new EquipeMatchJoue(equipe, Coachs_SVC.RechercherCoachParEquipe(equipe.IdEquipe), parent);

                InitEnervementCoach(retour);
                lastIteration += 1;

                // home is the slot index, 0 for the home side and 1 for the away side, and also
                // decides which colour comes first below.
                retour.RangEquipe = home;

                try
                {
                    // The home slot wears CouleurHome first and CouleurAway second, the away slot
                    // the other way round. If a conversion throws, fixed pairs are used instead:
                    // blue and white at home, red and white away.
                    if (home == 0)
                    {
                        retour.CouleurMaillot = retour.ObjetEquipe.CouleurHome.GetColorFromARGB32();
                        retour.CouleurMaillot2 = retour.ObjetEquipe.CouleurAway.GetColorFromARGB32();
                    }
                    else
                    {
                        retour.CouleurMaillot2 = retour.ObjetEquipe.CouleurHome.GetColorFromARGB32();
                        retour.CouleurMaillot = retour.ObjetEquipe.CouleurAway.GetColorFromARGB32();
                    }
                }
                catch
                {
                    UnityEngine.Debug.LogWarning("Creer equipe match joue pb color");
                    if (home == 0)
                    {
                        retour.CouleurMaillot = UnityEngine.Color.blue;
                        retour.CouleurMaillot2 = UnityEngine.Color.white;
                    }
                    else
                    {
                        retour.CouleurMaillot = UnityEngine.Color.red;
                        retour.CouleurMaillot2 = UnityEngine.Color.white;
                    }
                }

                lastIteration += 2;
                retour.Joueurs = new List<JoueurMatchJoue>();
                retour.NbJoueur = 0;

                #region Ajouter les joueurs
                // When compoUser is given, mesComp is the caller's own list, so the RemoveAll
                // below also removes those entries from the caller's list.
                List<CompositionEquipe> mesComp = compoUser;
                if (mesComp == null)
                    mesComp =  Tactiques_SVC.RechercherLesCompositionsDeLEquipe(equipe.IdEquipe);

                lastIteration += "count:" + mesComp.Count;

                // Entries with Poste 7 are dropped, then the rest are ordered by Poste, so the
                // posts below 6 that make the starting five come first.
                mesComp.RemoveAll(u => u.Poste == 7);
                mesComp = mesComp.OrderBy(u => u.Poste).ToList();
                lastIteration += "-3";

                foreach (CompositionEquipe jou in mesComp)
                {
                    Int32 idt_joueur = jou.IdJoueur;
                    Byte premiereCinq = 0;

                    if (jou.Poste < 6)
                    {
                        premiereCinq = 1;
                    }

                    // Only the first twelve entries in Poste order become match players; NbJoueur
                    // still counts every entry and is set to Joueurs.Count after the loop. For
                    // example fourteen entries give twelve players, NbJoueur reaching 14 before
                    // the reset.
                    if (retour.NbJoueur < 12)
                    {
                        // If the player cannot be built, CreerJoueurMatchJoue returns null and the
                        // InitEnervement call throws, so the whole team creation fails and returns
                        // null.
                        JoueurMatchJoue j = CreerJoueurMatchJoue(Joueurs_SVC.RechercherJoueurParId(idt_joueur), premiereCinq, retour, parent.ObjetMatch, jou);
                        j.InitEnervement();
                        retour.AjouterJoueur(j);

                    }
                    retour.NbJoueur++;
                }
                #endregion

                // Numbers are handed out once the roster is complete, so a clash between any two
                // listed players can be resolved.
                InitialiserLesNumerosDeMaillot(equipe, retour.Joueurs);

                retour.NbJoueur = retour.Joueurs.Count;

                // on set le type de formation, le pressing/Défense
                if (Equipes_SVC.EstCeQueJeControleCetteEquipe(retour.ObjetEquipe.IdEquipe))
                {
                    // For a side the user controls, the formation comes from the stored tactics
                    // and the coach's TypeJeu picks a preset: 0 gives possession 2, pressing 85
                    // and shot distance 35, and each step up lowers pressing and raises distance,
                    // down to 4 with possession 0, pressing 62 and distance 75. A TypeJeu outside
                    // 0 to 4 leaves these fields unchanged.
                    retour.Type_formation = (int)Tactiques_DAO.RechercherFormationDeLEquipe(retour.ObjetEquipe.IdEquipe);

                    switch (retour.Coach.TypeJeu)
                    {
                        case 0:
                            retour.DureePossession = 2;
                            retour.Pressing = 85;
                            retour.DistanceTirs = 35;
                            retour.TypeDefense = 0;
                            break;
                        case 1:
                            retour.DureePossession = 1;
                            retour.Pressing = 78;
                            retour.DistanceTirs = 40;
                            retour.TypeDefense = 0;
                            break;
                        case 2:
                            retour.DureePossession = 1;
                            retour.Pressing = 74;
                            retour.DistanceTirs = 50;
                            retour.TypeDefense = 0;
                            break;
                        case 3:
                            retour.DureePossession = 1;
                            retour.Pressing = 69;
                            retour.DistanceTirs = 60;
                            retour.TypeDefense = 3;
                            break;
                        case 4:
                            retour.DureePossession = 0;
                            retour.Pressing = 62;
                            retour.DistanceTirs = 75;
                            retour.TypeDefense = 3;
                            break;
                    }
                    retour.TypeDefense = 0;
                }
                else
                {
                    // Sides the user does not control get the middle preset, the same values as
                    // TypeJeu 2, and Type_formation is not set here.
                    try
                    {
                        retour.DureePossession = 1;
                        retour.Pressing = 74;
                        retour.DistanceTirs = 50;
                        retour.TypeDefense = 0;
                    }
                    catch
                    {
                        retour.Type_formation = 0;

                        switch (retour.Coach.TypeJeu)
                        {
                            case 0:
                                retour.DureePossession = 2;
                                retour.Pressing = 85;
                                retour.DistanceTirs = 35;
                                retour.TypeDefense = 0;
                                break;
                            case 1:
                                retour.DureePossession = 1;
                                retour.Pressing = 78;
                                retour.DistanceTirs = 40;
                                retour.TypeDefense = 0;
                                break;
                            case 2:
                                retour.DureePossession = 1;
                                retour.Pressing = 74;
                                retour.DistanceTirs = 50;
                                retour.TypeDefense = 0;
                                break;
                            case 3:
                                retour.DureePossession = 1;
                                retour.Pressing = 69;
                                retour.DistanceTirs = 60;
                                retour.TypeDefense = 3;
                                break;
                            case 4:
                                retour.DureePossession = 0;
                                retour.Pressing = 62;
                                retour.DistanceTirs = 75;
                                retour.TypeDefense = 3;
                                break;
                        }
                        retour.TypeDefense = 0;
                    }
                }


                lastIteration += 4;

                // The first loop gives up to five players, in Poste order, defender slots 1 to 5
                // and applies the team's pressing; the second applies the same pressing to every
                // player on the roster, the first five included. A failure here is logged and the
                // team is still returned.
                try
                {
                    //on commence l'incrementation du pressing pour chaque joueur, en partant du principe que le premier inscrit est le gardien
                    for (int i = 0; i <= 4 && i < retour.Joueurs.Count; i++)
                    {
                        retour.Joueurs[i].DefenseurPoste = i + 1;
                        retour.Joueurs[i].ChangerDAgressivite(retour.Pressing, 0, true, true);

                    }

                    lastIteration += 5;

                    for (int i = 0; i <= retour.NbJoueur - 1; i++)
                    {
                        retour.Joueurs[i].ChangerDAgressivite(retour.Pressing, 0, true, true);
                    }
                }
                catch (Exception ex)
                {
                    Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                }

                retour.CalculerMoyenne();
                return retour;
            }
            catch (Exception ex)
            {
                // Any failure outside the inner handlers returns null, and the message carries the
                // breadcrumb and both flags.
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod() + "last iteration : " + lastIteration + ", ma compo est null:" + monCompo.ToString() + ", mon equipe=" + monEquipe.ToString());
                return null;
            }
        }

        /// <summary>
        /// On initialise l'énervement du coach en début de match
        /// </summary>
        /// <param name="retour"></param>
        private static void InitEnervementCoach(EquipeMatchJoue retour)
        {
            try
            {
                // bilan[0] and bilan[1] come from this team's season results. With more than 15
                // combined the starting temper is set to 29.8188 whatever the split; with 11 to 15
                // and bilan[1] at 7 or more it is 10; otherwise the coach keeps the value he had.
                Int32[] bilan = Calendrier_SVC.RechercherResultatsMatchsSurLaSaison(retour.ObjetEquipe.IdEquipe);
                if (bilan[0] + bilan[1] > 15)
                {
                    Int32 pourcentage = (100 * bilan[0]) / (bilan[0] + bilan[1]);
                    retour.Coach.Enervement = Convert.ToSingle(29.8188);
                }
                else if (bilan[0] + bilan[1] > 10 && bilan[1] >= 7)
                {
                    retour.Coach.Enervement = 10;
                }

                // et on l'impacte par le sang froid
                Single impact = Convert.ToSingle((-0.05 * retour.Coach.SangFroid) + 1.5);
                retour.Coach.Enervement *= impact;
                retour.Coach.EnervementMin = retour.Coach.Enervement;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// On initialise l'énervement du joueur en début de match
        /// </summary>
        /// <param name="retour"></param>
        private static void InitEnervementJoueur(JoueurMatchJoue retour)
        {
            try
            {
                // Morale lowers the starting temper as 50 − 0.5 × morale, so morale 60 gives 20
                // and morale 100 gives 0. Patience then scales it like the coach's SangFroid, 1.5
                // − 0.05 × Patience: with Patience 14 the 20 becomes 20 × 0.8 = 16, also kept as
                // EnervementMin.
                retour.Enervement = Convert.ToSingle(-0.5 * retour.ObjetJoueur.EtatDuJoueur.GetMoralJoueur() + 50);
                
                Single impact = Convert.ToSingle((-0.05 * retour.ObjetJoueur.Mental.Patience) + 1.5);
                retour.Enervement *= impact;
                retour.EnervementMin = retour.Enervement;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Gestion des numeros de maillot
        /// </summary>
        /// <param name="equipe"></param>
        /// <param name="joueurs"></param>
        private static void InitialiserLesNumerosDeMaillot(Equipe equipe, List<JoueurMatchJoue> joueurs)
        {
            try
            {
                // les numeros de maillot sont différents lorsqu'on a une equipe Club
                // on cherche les numeros en double pour ne pas les conserver
                if (!(equipe is EquipeClub))
                {
                    // Teams other than clubs are numbered by list order from 4 upward, so twelve
                    // players wear 4 to 15 and any stored number is ignored.
                    for (int i = 0; i < joueurs.Count; i++)
                    {
                        joueurs[i].NumeroMaillot = Convert.ToByte(i + 4);
                    }
                }
                else
                {
                    // Maps each number already worn to its wearer's id; it rejects duplicate
                    // numbers and also tells which players still need one.
                    Dictionary<Byte, Int32> numerosRetires = new Dictionary<Byte, Int32>();

                    for (int i = 0; i < joueurs.Count; i++)
                    {
                        // A player keeps his club number only if it is below 100, not already
                        // taken by an earlier player in the list, and his own team is this team;
                        // anyone else waits for the second pass.
                        if (joueurs[i].ObjetJoueur.EtatCivil.NumeroActuelEnClub < 100 &&
                            !numerosRetires.ContainsKey(joueurs[i].ObjetJoueur.EtatCivil.NumeroActuelEnClub) &&
                            joueurs[i].ObjetJoueur.EtatCivil.IdEquipe == equipe.IdEquipe)
                        {
                            joueurs[i].NumeroMaillot = joueurs[i].ObjetJoueur.EtatCivil.NumeroActuelEnClub;
                            numerosRetires.Add(joueurs[i].ObjetJoueur.EtatCivil.NumeroActuelEnClub, joueurs[i].ObjetJoueur.EtatCivil.IdJoueur);
                        }
                    }

                    // Players still without a number get the lowest free number from 4 upward. For
                    // example with club numbers 4 and 7 kept, the next two players get 5 and 6,
                    // and a third skips 7 to get 8.
                    Byte numeroActuel = 4;
                    for (int i = 0; i < joueurs.Count; i++)
                    {
                        if (!numerosRetires.ContainsValue(joueurs[i].ObjetJoueur.EtatCivil.IdJoueur))
                        {
                            while (numerosRetires.ContainsKey(numeroActuel))
                            {
                                numeroActuel++;
                            }
                            joueurs[i].NumeroMaillot = numeroActuel;
                            numerosRetires.Add(numeroActuel, joueurs[i].ObjetJoueur.EtatCivil.IdJoueur);
                            numeroActuel++;
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Création d'un joueur Jouable
        /// </summary>
        /// <param name="joueur"></param>
        /// <param name="Cinq"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        private static JoueurMatchJoue CreerJoueurMatchJoue(Joueur joueur, Byte Cinq, EquipeMatchJoue parent, CalendrierMatch game, CompositionEquipe composition)
        {
            try
            {
                // The short team name is looked up from the player's own team id, not from the
                // side he plays for in this match; any failure is logged and yields null.
                JoueurMatchJoue j = new JoueurMatchJoue(joueur, Cinq, parent, game, composition);
                j.Poste = Joueurs_SVC.GetPosteString(joueur.Aptitudes);
                j.Equipe = Equipes_SVC.RechercherNomCourtEquipe(joueur.EtatCivil.IdEquipe);
                return j;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return null;
            }
        }


        /// <summary>
        /// Choix des systemes a utiliser pendant le match
        /// </summary>
        /// <param name="mj"></param>
        private static void ChargerLesSystemesAUtiliser(MatchJoue mj)
        {
            try
            {
                // The match list is rebuilt from nothing on each call, while the shared
                // Systemes_MEMOIRE.SystemesEnMemoire list is only ever added to here.
                mj.Systemes = new List<LibMETIER.Systemes.Systeme>();
                List<LibMETIER.Systemes.Systeme> systemes_persos = Systemes_SVC.RecherchesTouslesObjetsSystemesEditables();

                for (int i = 0; i < systemes_persos.Count; i++)
                {
                    // Only editable systems with a JoueurQuiTire above zero are merged, and only
                    // when no system with the same IdSysteme is already in memory, so repeated
                    // calls add no duplicates.
                    if (systemes_persos[i].JoueurQuiTire > 0)
                    {
                        if (Systemes_MEMOIRE.SystemesEnMemoire.FindIndex(u => u.IdSysteme == systemes_persos[i].IdSysteme) == -1)
                        {
                            Systemes_MEMOIRE.SystemesEnMemoire.Add(systemes_persos[i]);
                        }
                    }
                }


                // The match receives every system held in memory, not just those merged above, and
                // the end type of each is computed again.
                for (int i = 0; i < Systemes_MEMOIRE.SystemesEnMemoire.Count; i++)
                {                    
                    mj.Systemes.Add(Systemes_MEMOIRE.SystemesEnMemoire[i]);
                }

                foreach (var sys in mj.Systemes)
                {
                    sys.CalculerTypeDeFin();
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Petit truc à deux balles
        /// </summary>
        /// <param name="f"></param>
        /// <returns></returns>
        private static Double TronquerFloat(Double f)
        {
            Double retour;
            try
            {
                // Convert.ToInt32 rounds rather than cuts: 2.678 gives 267.8, then 268, then 2.68,
                // and halves go to the even neighbour, so 0.125 gives 12.5, then 12, then 0.12. A
                // value whose hundredfold lies outside the Int32 range throws, is logged, and 0 is
                // returned.
                retour = (Convert.ToInt32(100 * f)) / 100d;
                return retour;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
                return 0;
            }
        }


        #endregion

        /// <summary>
        /// Trouver le Joueur du match
        /// </summary>
        /// <param name="Parent"></param>
        /// <returns></returns>
        private static Int32 TrouverHommeDuMatch(MatchJoue Parent)
        {
            try
            {
                List<JoueurMatch> joueurs = new List<JoueurMatch>();
                // première chose, calculer les points en fonction des statistiques et des buts, afin d'avoir un joueur du match
                for (int i = 0; i <= 1; i++)
                {
                    // A side counts as the winner only with strictly more points, so on a tie both
                    // evaluations are computed with victoire false.
                    Boolean victoire = (i == 0 && Parent.Score.GetPointsHome() > Parent.Score.GetPointsAway() || (i == 1 && Parent.Score.GetPointsAway() > Parent.Score.GetPointsHome()));
                    Parent.Equipes[i].CalculerEvaluation(victoire);
                    

                    // Null slots are skipped and the players of both sides are pooled into one
                    // list before sorting.
                    for (int j = 0; j < Parent.Equipes[i].Joueurs.Count; j++)
                    {
                        if (Parent.Equipes[i].Joueurs[j] != null)
                        {
                            joueurs.Add(Parent.Equipes[i].Joueurs[j]);
                        }
                    }

                }

                // After sorting with the man-of-the-match comparer the first entry is taken; 0 is
                // returned when the pool is empty or anything throws.
                joueurs.Sort(ComparaisonStatistiques.TrierStatistiquesParValeurHommeDuMatchDesc);

                if (joueurs.Count > 0)
                {
                    return joueurs[0].ObjetJoueur.EtatCivil.IdJoueur;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return 0;
        }

        /// <summary>
        /// Enregistre un match joué jusqu'au bout : l'affluence et la recette du club qui reçoit, le résultat, avec l'homme du match, les plus grandes avances et les
        /// scores par quart-temps, les statistiques de chaque joueur, puis la fin du match dans sa compétition
        /// </summary>
        private static void SauverStats(MatchJoue Parent)
        {
            try
            {
                // The steps run in a fixed order: attendance, the result row, each player's
                // statistics, then the competition's end-of-match processing; an exception stops
                // the remaining steps and is only logged.
                CalendrierMatch cm = Parent.ObjetMatch;
                int scoreHome = Parent.Score.GetPointsHome();
                int scoreAway = Parent.Score.GetPointsAway();
                // L'affluence et la recette, comme pour un match simulé : un match de club dans la salle du club qui reçoit
                EquipeClub domicile = Parent.EquipeQuiJoueADomicile > -1 ? Parent.Equipes[Parent.EquipeQuiJoueADomicile].ObjetEquipe as EquipeClub : null;
                // Attendance and gate are simulated only when a host slot is set, the host is a
                // club and its hall belongs to it; the opponent is the other slot, 1 − host.
                if (domicile != null && domicile.Salle != null && domicile.Salle.IdEquipe == domicile.IdEquipe)
                    Equipes.Clubs.Salle_SVC.simuAffluence(cm.IdSalle, domicile.IdEquipe, Parent.Equipes[1 - Parent.EquipeQuiJoueADomicile].ObjetEquipe.IdEquipe, cm.Type_competition, cm.IdCompetition, cm.IdMatch, cm.DateDuMatch, cm);
                // TrouverHommeDuMatch runs while the arguments are built, so each side's
                // evaluation is computed before the result is inserted and before player
                // statistics are stored; scores and largest leads are narrowed to short.
                InsererResultat(cm, (short)scoreHome, (short)scoreAway, TrouverHommeDuMatch(Parent), (short)Parent.Equipes[0].AvanceMax, (short)Parent.Equipes[1].AvanceMax, Parent.ScoresParQT);

                // Every player in each side's list is stored, with that side's team id and his
                // starting-five flag.
                for (int rang = 0; rang <= 1; rang++)
                {
                    foreach (JoueurMatchJoue joueur in Parent.Equipes[rang].Joueurs)
                    {
                        Statistiques.Statistiques_SVC.AjouterStatistiqueJoueur(joueur.Stats, cm.IdMatch, joueur.ObjetJoueur.EtatCivil.IdJoueur, Parent.Equipes[rang].ObjetEquipe.IdEquipe,
                            cm.IdCompetition, cm.Type_competition, cm.Pays_id, joueur.CinqDepart, cm.IdPhase, false);
                    }
                }

                // Away is the winner only with strictly more points; a tie reaches FinMatchs with
                // the home side in the winner position.
                int rangVainqueur = scoreAway > scoreHome ? 1 : 0;
                Competitions_SVC.FinMatchs(cm, Parent.Equipes[rangVainqueur].ObjetEquipe.IdEquipe, Parent.Equipes[1 - rangVainqueur].ObjetEquipe.IdEquipe,
                    scoreHome, scoreAway, Calendrier_SVC.RechercherMatchIsPlayoff(cm.IdMatch), false);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Règle par forfait un match joué qui n'est pas allé au bout : l'équipe du joueur perd s'il l'a quitté,
        /// sinon l'équipe à qui l'état du match donne le forfait (l'équipe à domicile par défaut)
        /// </summary>
        public static void TerminerLeMatchParForfait(MatchJoue Parent)
        {
            try
            {
                // The away slot loses only when the state is
                // CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY; any other state starts from the home
                // slot. When the user controls a side (UserId 0 or 1) and the match was
                // interrupted or force-ended, that side loses instead; with UserId 10 the default
                // stands.
                int rangPerdant = Parent.EtatDuMatch == MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY ? 1 : 0;
                if (Parent.UserId <= 1 && (Parent.EtatDuMatch == (byte)LibMETIER.Enumerations.eEtatMatch.Interrompu || Parent.EtatDuMatch == (byte)LibMETIER.Enumerations.eEtatMatch.FinForce))
                {
                    rangPerdant = Parent.UserId;
                }
                // DefaiteParForfait takes the loser's id first and the winner's second, the same
                // order CreateMatchJoue uses.
                DefaiteParForfait(Parent.Equipes[rangPerdant].ObjetEquipe.IdEquipe, Parent.Equipes[1 - rangPerdant].ObjetEquipe.IdEquipe, Parent.ObjetMatch, Calendrier_SVC.RechercherMatchIsPlayoff(Parent.ObjetMatch.IdMatch));
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Closes a played match: marks the score finished, saves statistics or settles a forfeit
        /// according to EtatDuMatch, grants end-of-match achievements, refreshes rankings through
        /// MettreAJourTousLesClassements(0) and clears the static MatchJoue._This. Results are
        /// written before the rankings are refreshed; an exception from the achievements or
        /// rankings step skips the steps after it, including the reset of _This.
        /// </summary>
        public static void FinMatch(MatchJoue Parent)
        {
            try
            {
                // Set before any saving, so IsMatchTermine is true even when a later step throws.
                Parent.Score.IsMatchTermine = true;
                // Statistics are saved only for a match that ended normally; an interrupted or
                // force-ended match, or one that a side can no longer play, is settled by forfeit.
                if (Parent.EtatDuMatch != (byte)LibMETIER.Enumerations.eEtatMatch.Interrompu && Parent.EtatDuMatch != (byte)LibMETIER.Enumerations.eEtatMatch.FinForce
                    && Parent.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_HOME && Parent.EtatDuMatch != MatchJoue.CONSTANTE_MATCH_TERMINE_PAR_FORFAIT_AWAY)
                {
                    SauverStats(Parent);
                }
                else
                {
                    Matchs_SVC.TerminerLeMatchParForfait(Parent);
                }

                Achievements_SVC.AjouterAchievementFinDematch(Parent);               
                Classements_SVC.MettreAJourTousLesClassements(0);
                MatchJoue._This = null;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

    }
}
