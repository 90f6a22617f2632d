/*
 * Applies the substitutions queued for a played match and then realigns every animated timeline.
 * SOccuperDesChangements drives the sequence: referee announcements, the AI's own changes and the
 * queued per-team swaps. When a player was actually moved, it then pads the timelines,
 * recalculates probabilities and removes a pending system choice whose player has left the court.
 * The shared field EnCoursMax records the furthest timeline index reached by a moved player in
 * DeplacerLeJoueur, and EgaliserLesEncours pads every other element to that length. Errors are
 * logged through Monitoring and stop only the method in which they occur.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Matchs.Joue.Coachs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE;
using LibTRANSVERSE.Helper;


using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Classes;
using LibMETIER.Systemes.ElementsSystemes.Remplacant;
using LibMETIER.Systemes.ElementsSystemes;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibMETIER.Systemes.ElementsSystemes.Coach;
using LibMETIER.Matchs.ActionsFutures;

namespace LibMETIER.Matchs.Joue
{
    public class FaireLesChangements
    {
        /// <summary>
        /// This value is only raised and never reset after construction, so it keeps the longest
        /// timeline seen over the life of this object.
        /// </summary>
        int EnCoursMax;

        public MatchJoue Parent { get; set; }

        public FaireLesChangements(MatchJoue _parent)
        {
            Parent = _parent;
            EnCoursMax = 0;
        }

        public void SOccuperDesChangements()
        {
            try
            {
                // Referee announcements are made before any player is swapped.
                Parent.EffectuerLesAnnoncesDesArbitres(true);

                FaireTousLesChangements();

                // DeplacerLeJoueur sets this flag when a bench player is moved on or off court.
                // Padding and recalculation are skipped while the flag is false.
                if (Parent.DesChangementsOntIlsEteEffectues)
                {
                    GererLesPositions();
                    
                    Parent.ReCalculerLesProbabilitesApresChangements();


                    if ((!Parent.IsGameSimulated) && (Parent.ChoixFuturSysteme != null) && (Parent.ChoixFuturSysteme.IdDuJoueur > 0)) 
                    {
                        // The shared choice is locked while it is checked and cleared. It is
                        // dropped when its player id is not found (-1) or sits at rank 5 or more,
                        // that is, no longer among the five on court.
                        lock (Parent.ChoixFuturSysteme)
                        {
                            int rj3 = Parent.Equipes[(int)Parent.ChoixFuturSysteme.RangEquipe].RechercherRangJoueurAPartirDeLId(Parent.ChoixFuturSysteme.IdDuJoueur);

                            if ((rj3 < 0) || (rj3 > 4))
                            {
                                Parent.ChoixFuturSysteme = null;
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("SOccuperDesChangements"));
            }
        }

        void FaireTousLesChangements()
        {
            try
            {
                Parent.FaireLesChangementsDeLIA();

                // Team 0 and team 1 are handled in turn. Each entry pairs an incoming player id
                // (Item1) with the rank of the outgoing player (Item2).
                for (int j = 0; j < 2; j++)
                {
                    List<TupleSubstitutePlayer> nonFait = new List<TupleSubstitutePlayer>();

                    for (int i = 0; i < Parent.Score.Changement[j].Count; i++)
                    {
                        // Entries naming a rank above 4 are not applied, and because the list is
                        // rebuilt from nonFait below, they are discarded.
                        if ((Parent.Score.Changement[j][i].Item2 <= 4))
                        {
                            // A change is postponed while the outgoing player is due to shoot
                            // pending free throws for the team with the ball and is not expelled.
                            // JoueurQuiTireLesLancers counts from 1, hence the +1 on the rank.
                            if ((Parent.ActionFuture is FaireLancersFrancs)
                                && (((FaireLancersFrancs)Parent.ActionFuture).JoueurQuiTireLesLancers == Parent.Score.Changement[j][i].Item2 + 1)
                                && (Parent.GetRangEquipeQuiALaBalle() == j)
                                && (!Parent.Equipes[j].Joueurs[Parent.Score.Changement[j][i].Item2].IsExpulse))
                            {
                                nonFait.Add(new TupleSubstitutePlayer(Parent.Score.Changement[j][i].Item1, Parent.Score.Changement[j][i].Item2));
                            }
                            else
                            {
                                int rm = Parent.Score.Changement[j][i].Item2;
                                int r = Parent.Score.Changement[j][i].Item1;
                                // If the id is not on the roster, rj is -1, the indexing below
                                // throws, and the catch abandons the remaining changes for both
                                // teams.
                                int rj = Parent.Equipes[j].RechercherRangJoueurAPartirDeLId(r);

                                // Nothing is done when the incoming player already holds that
                                // rank.
                                if (rj == rm)
                                {
                                }
                                else
                                {
                                    JoueurMatchJoue jc1 = Parent.Equipes[j].Joueurs[rm];
                                    JoueurMatchJoue jc2 = Parent.Equipes[j].Joueurs[rj];

                                    // Movement, playing time and bench flags are handled only when
                                    // the incoming player comes from the bench; a swap between two
                                    // court ranks just exchanges list slots.
                                    if (rj > 4)
                                    {
                                        // The incoming player takes over the outgoing player's
                                        // defensive post, and the outgoing player takes the
                                        // incoming player's.
                                        int t21 = jc1.DefenseurPoste;
                                        int t22 = jc2.DefenseurPoste;

                                        jc1.DefenseurPoste = t22;
                                        jc2.DefenseurPoste = t21;

                                        jc1.TempsTerrain = Parent.Score.TempsEcoule;
                                        jc2.TempsTerrain = Parent.Score.TempsEcoule;

                                        jc1.DernieresAction.Clear();

                                        // The outgoing player walks to the bench seat of rank rj,
                                        // the slot he is about to occupy; team 1's seat is
                                        // mirrored on X.
                                        Position pos1 = LibCONSTANTES.Matchs.Positions_CONSTANTES.GetPositionRemplacantFromRang(rj);

                                        if (j == 1)
                                        {
                                            pos1 = Match.InverserCoordonneesX(pos1, false);
                                        }

                                        DeplacerLeJoueur(jc1, pos1);


                                        Position xy = new Position(LibCONSTANTES.Matchs.Positions_CONSTANTES.POSITION_ENTREE_EN_JEU_JOUEUR);

                                        // The entry point is mirrored when the score's IsDroite is
                                        // set.
                                        if (Parent.Score.IsDroite)
                                        {
                                            xy = Match.InverserCoordonnees(xy, false);
                                        }


                                        DeplacerLeJoueur(jc2, xy);

                                        jc1.IsActuellementRemplacant = true;
                                        jc2.IsActuellementRemplacant = false;
                                    }

                                    // The list slots are swapped in both branches. For example,
                                    // incoming id 42 at rank 7 replacing rank 2 puts 42 at rank 2
                                    // and the outgoing player at rank 7.
                                    Parent.Equipes[j].Joueurs[rm] = jc2;
                                    Parent.Equipes[j].Joueurs[rj] = jc1;
                                }
                            }
                        }
                    }

                    // Only postponed entries survive into the new list; applied and invalid
                    // entries are dropped.
                    Parent.Score.Changement[j] = new List<TupleSubstitutePlayer>();

                    for (int i = 0; i < nonFait.Count; i++)
                        Parent.Score.Changement[j].Add(new TupleSubstitutePlayer(nonFait[i].Item1, nonFait[i].Item2));

                    // Posts are checked after every team, even when no change was applied.
                    VerifierLesDefenseurs(j);
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, Parent.GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireTousLesChangements"));
            }
        }

        void VerifierLesDefenseurs(int rang_equipe)
        {
            try
            {
                // Valid posts never use index 0; a post above 5 throws and is logged.
                int[] positions = new int[6];
                for (int i = 0; i < 5; i++)
                {
                    // A player without a post is given the one matching his rank.
                    if (Parent.Equipes[rang_equipe].Joueurs[i].DefenseurPoste == 0)
                        Parent.Equipes[rang_equipe].Joueurs[i].DefenseurPoste = i + 1;

                    positions[Parent.Equipes[rang_equipe].Joueurs[i].DefenseurPoste]++;
                }

                // If any post is not held exactly once, the whole five is reset to posts 1 to 5 by
                // rank. For example, [1,3,3,4,5] has no post 2 and becomes [1,2,3,4,5].
                if (positions[0] > 0 || positions[1] != 1 || positions[2] != 1 || positions[3] != 1 || positions[4] != 1 || positions[5] != 1)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        Parent.Equipes[rang_equipe].Joueurs[i].DefenseurPoste = i + 1;
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("VerifierLesDefenseurs"));
            }
        }

        void GererLesPositions()
        {
            // DeplacerLeJoueur also adds intermediate frames only in non-simulated games, so
            // padding is limited to the same case.
            if (!Parent.IsGameSimulated)
                EgaliserLesEncours(Parent, EnCoursMax);
        }

        void EgaliserLesEncours(MatchJoue _parent, int encours_max)
        {
            try
            {
                // Every element gets states appended until GetEnCours reaches encours_max + 1.
                // Each append must raise that count, or the while loops below would never end.
                for (int k = 0; k < 2; k++)
                {
                    for (int j = 0; j < _parent.Equipes[k].NbJoueur; j++)
                    {
                        IElementAction at = null;

                        // Ranks above 4 are the bench: they keep an existing wait-for-substitution
                        // action or are given a new strict one.
                        if (j > 4)
                        {
                            if (_parent.Equipes[k].Joueurs[j].GetLastEtat().ActionAssociee is AttendreRemplacant)
                            {
                                at = _parent.Equipes[k].Joueurs[j].GetLastEtat().ActionAssociee;
                            }
                            else
                            {
                                at = new LibMETIER.Systemes.ElementsSystemes.Remplacant.AttendreRemplacant() { IsAttenteStricte = true };
                            }
                        }
                        else
                        {
                            IElementAction at2 = _parent.Equipes[k].Joueurs[j].GetLastEtat().ActionAssociee;

                            // Court players keep a wait action they already have. Otherwise a
                            // strict wait is chosen, with or without the ball depending on whether
                            // their current action requires possession.
                            if ((!(at2 is AttendreSansBallon))
                                && (!(at2 is AttendreAvecBallon)))
                            {
                                if (at2.DoitPossederLaBalle)
                                {
                                    at = new AttendreAvecBallon() { IsAttenteStricte = true };
                                }
                                else
                                {
                                    at = new AttendreSansBallon() { IsAttenteStricte = true };
                                }
                            }
                            else
                            {
                                at = at2;
                            }
                        }

                        while (_parent.Equipes[k].Joueurs[j].GetEnCours() < encours_max + 1)
                        {
                            // A bench player not yet waiting has its objectives cleared and one
                            // step appended from its last position toward a point 40 further along
                            // Y. Otherwise the last position is repeated with the chosen action.
                            if ((j > 4) && (!(_parent.Equipes[k].Joueurs[j].GetLastEtat().ActionAssociee is AttendreRemplacant)))
                            {
                                Position derniere = _parent.Equipes[k].Joueurs[j].GetLastPosition();
                                _parent.Equipes[k].Joueurs[j].EnleverTousLesObjectifs();
                                _parent.Equipes[k].Joueurs[j].AjouterPosition(derniere,
                                           new Position(derniere.X, derniere.Y + 40, derniere.Z), at);
                            }
                            else
                            {
                                if (at != null)
                                    Position_Utils.RemettreALaMemePosition(_parent.Equipes[k].Joueurs[j], at);
                                else
                                    Position_Utils.RemettreALaMemePosition(_parent.Equipes[k].Joueurs[j]);
                            }
                        }
                    }
                }

                // The ball repeats its last state and the score repeats its current state until
                // both reach the same length.
                while (_parent.BallonDuMatch.GetEnCours() < encours_max + 1)
                    _parent.BallonDuMatch.AjouterPosition(_parent.BallonDuMatch.GetLastEtat());

                while (_parent.Score.GetEnCoursEtats() < encours_max + 1)
                    _parent.Score.AjouterEtatScoreActuel();

                for (int k = 0; k < Parent.Arbitres.Count; k++)
                {
                    IElementAction at = null;

                    IElementAction at2 = Parent.Arbitres[k].GetLastEtat().ActionAssociee;

                    // Referees reuse a no-ball wait they already have or are given a new strict
                    // one.
                    if ((!(at2 is AttendreSansBallonArbitre)))
                    {
                        at = new LibMETIER.Systemes.ElementsSystemes.Arbitres.AttendreSansBallonArbitre() { IsAttenteStricte = true };
                    }
                    else
                    {
                        at = at2;
                    }

                    while (Parent.Arbitres[k].GetEnCours() < encours_max + 1)
                    {
                        Position_Utils.RemettreALaMemePosition(Parent.Arbitres[k], at);
                    }
                }

                for (int k = 0; k < Parent.Equipes.Length; k++)
                {
                    IElementAction at = null;

                    IElementAction at2 = Parent.Equipes[k].Coach.GetLastEtat().ActionAssociee;

                    // Coaches keep a seated or standing wait they already have; otherwise the
                    // posture follows IsCoachSittingNow. These waits are created without
                    // IsAttenteStricte.
                    if ((!(at2 is AttendreSansBallonCoachAssis)) && (!(at2 is AttendreSansBallonCoachDebout)))
                    {
                        if (Parent.Equipes[k].Coach.IsCoachSittingNow)
                        {
                            at = new AttendreSansBallonCoachAssis();
                        }
                        else
                        {
                            at = new AttendreSansBallonCoachDebout();
                        }
                    }
                    else
                    {
                        at = at2;
                    }

                    while (Parent.Equipes[k].Coach.GetEnCours() < encours_max + 1)
                    {
                        Position_Utils.RemettreALaMemePosition(Parent.Equipes[k].Coach, at);
                    }
                }
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("EgaliserLesEncours"));
            }
        }

        

        void DeplacerLeJoueur(JoueurMatchJoue joueur, Position _position)
        {
            try
            {
                byte vitesseDeplacement = 3;

                if (joueur.Blesse != 0)
                {
                    vitesseDeplacement = 1; //Il ne peut que trotiner
                }

                DeplacementOffensifSansBallon curAction = new DeplacementOffensifSansBallon() {PositionAAtteindre=new Position(_position), VitesseDeDeplacement = vitesseDeplacement };

                // Judging by its use below, positions[0] holds X values and positions[1] holds Y
                // values, running from the player's last position toward the target.
                List<double>[] positions = curAction.PositionsEstimees(joueur.GetLastPosition());

                if (!Parent.IsGameSimulated)
                {
                    // In a simulated game no intermediate points are added, so the player jumps
                    // straight to the target. The last estimated point is left out because the
                    // target itself is appended next.
                    for (int i = 0; i < positions[0].Count - 1; i++)
                    {
                        joueur.AjouterPosition(new Position(positions[0][i],
                                                            positions[1][i]),
                                                            _position,
                                                            curAction);
                    }
                }

                // The final state is a no-ball wait at the target, aimed at the court target for
                // the current side.
                joueur.AjouterPosition(new Position(_position), Parent.GetPositionCible(Parent.Score.IsDroite), new AttendreSansBallon());

                joueur.VerifierSiLaCaseAChange(Parent, _position);

                // Raises the shared maximum that EgaliserLesEncours later pads all other elements
                // to.
                if (joueur.GetEnCours() > EnCoursMax)
                    EnCoursMax = joueur.GetEnCours();

                Parent.DesChangementsOntIlsEteEffectues = true;
            }
            catch (System.Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("DeplacerLeJoueur"));
            }
        }

    }
}
