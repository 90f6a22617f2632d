/*
 * Resolves a blocked shot. GererPositions records the commentary, adds the ball path at the
 * blocker and replays positions, and flushes pending stats. FaireLeContre then decides who
 * recovers the ball. The recovery is a weighted random contest among ten slots, five defenders
 * then five attackers, scored on closeness to the target basket and rebounding attributes. If the
 * other team recovers, possession flips, the shot clock resets and SuiteTirContreDefensif follows;
 * otherwise SuiteTirContreOffensif follows. JoueurQuiFaitLeContre (1-based) and its team rank must
 * be set before FaireFinAction.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs.ActionsFutures;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    public class TirContre : ActionTerminee
    {
        public Int32 JoueurQuiFaitLeContre { get; set; }
        public Int32 RangEquipeDuJoueurQuiFaitLeContre { get; set; }
        /// <summary>
        /// Written by RechercherLeJoueurQuiAttrappeLeContre and read right after it in
        /// FaireLeContre, so that call must come first.
        /// </summary>
        private Byte _rangEquipeDuJoueurQuiAttrappeLeContre;

        public TirContre(bool isTermine, MatchJoue _parent)
            : base(isTermine, _parent)
        {
        }

        /// <summary>
        /// Pending stats are flushed inside GererPositions, once.
        /// </summary>
        public override ActionFuture FaireFinAction()
        {
            ActionFuture aF = null;
            try
            {
                // On gère les positions
                GererPositions();
                // Possession is decided only after the commentary, positions and stats have been
                // handled.
                aF = FaireLeContre();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return aF;
        }

        private ActionFuture FaireLeContre()
        {
            ActionFuture aF = null;
            try
            {
                var joueurQuiAReboundi = RechercherLeJoueurQuiAttrappeLeContre();
                // Compares the recovering team with the team still holding the ball, i.e. the
                // shooting side, since possession has not changed yet.
                if (Parent.GetRangEquipeQuiALaBalle() != _rangEquipeDuJoueurQuiAttrappeLeContre)
                {
                    // The search returns a 0-based index, and +1 turns it into the 1-based player
                    // number used by the follow-up actions.
                    aF = new SuiteTirContreDefensif(Parent) { JoueurQuiAttrappeLaBalle = joueurQuiAReboundi + 1, RangEquipeDuJoueurQuiAttrappeLaBalle = _rangEquipeDuJoueurQuiAttrappeLeContre };
                    Parent.Score.InverserPossession();
                    Parent.Score.ResetTempsRestant24Secondes();
                }
                else
                {
                    aF = new SuiteTirContreOffensif(Parent) { JoueurQuiAttrappeLaBalle = joueurQuiAReboundi + 1, RangEquipeDuJoueurQuiAttrappeLaBalle = _rangEquipeDuJoueurQuiAttrappeLeContre };
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return aF;
        }

        /// <summary>
        /// Returns a 0-based index within the recovering team and stores that team's rank. If an
        /// exception escapes the outer try, it returns 0 and the rank field keeps its earlier
        /// value.
        /// </summary>
        private Int32 RechercherLeJoueurQuiAttrappeLeContre()
        {
            Int32 leMeilleurJoueur = 0;
            try
            {
                // On cherche le meilleur rebondeur
                Position position = Parent.GetPositionCible(Parent.Score.IsDroite);
                Int32 c = 0;
                // Slots 0-4 are defenders at index c; slots 5-9 are attackers at index c-5.
                Double[] experiences = new Double[10];
                Byte rangEquipeAttaquante = Parent.GetRangEquipeQuiALaBalle();
                Byte rangEquipeDefenderesse = Match.GetEquipeAutre(rangEquipeAttaquante);
                for (; c <= 9; c++)
                {
                    var rebond = 0;
                    var placement = 0;
                    var taille = 0;
                    var detente = 0;
                    var motivation = 0;
                    double bonusEquipe = 1D;
                    Position position1 = null;
                    try
                    {
                        if (c <= 4)
                        {
                            rebond = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].ObjetJoueur.Attributs.RebondDefMatch;
                            placement = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].ObjetJoueur.Attributs.PlacementMatch;
                            taille = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].ObjetJoueur.EtatCivil.Taille;
                            detente = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].ObjetJoueur.Attributs.DetenteMatch;
                            motivation = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].ObjetJoueur.Attributs.MotivationMatch;
                            position1 = Parent.Equipes[rangEquipeDefenderesse].Joueurs[c].GetLastPosition();
                        }
                        else
                        {
                            Int32 c1 = (c - 5);
                            rebond = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].ObjetJoueur.Attributs.RebondOffMatch;
                            placement = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].ObjetJoueur.Attributs.PlacementMatch;
                            taille = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].ObjetJoueur.EtatCivil.Taille;
                            detente = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].ObjetJoueur.Attributs.DetenteMatch;
                            motivation = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].ObjetJoueur.Attributs.MotivationMatch;
                            position1 = Parent.Equipes[rangEquipeAttaquante].Joueurs[c1].GetLastPosition();
                            // Attackers use their offensive rebound rating and only 0.96 of the
                            // weighted attribute sum, so defenders get an edge at equal
                            // attributes.
                            bonusEquipe = 0.96;
                        }
                    }
                    catch
                    {
                        // If reading a player throws, fixed fallback attributes and a 0.9 weight
                        // are used; position1 then stays null.
                        rebond = 9;
                        placement = 9;
                        taille = 195;
                        detente = 10;
                        motivation = 11;
                        bonusEquipe = 0.9;
                    }
                    try
                    {
                        // The defender whose 1-based number equals JoueurQuiFaitLeContre is
                        // skipped. His slot stays 0, so he can only be picked if no slot scores
                        // above 0.
                        if (c > 4 || c + 1 != JoueurQuiFaitLeContre)
                        {
                            // Distance term: d/10000, inverted, then /3. For example, d = 5000
                            // gives 0.5, then 2, then about 0.67, so closer players score slightly
                            // more. The full score adds weight × (rebound×7 + placement×2 +
                            // height×4 + jump×3 + motivation×2 + random draws) plus further random
                            // draws outside the weight.
                            double distance_de_la_cible = Position.RetourneDistanceEntreDeuxPositions(position, position1);
                            distance_de_la_cible = distance_de_la_cible / (10000);
                            distance_de_la_cible = 1 / (distance_de_la_cible);
                            distance_de_la_cible = distance_de_la_cible / 3;
                            //Faire en sorte qu'au plus on est gros au plus on a de chance

                            experiences[c] = (distance_de_la_cible + bonusEquipe * ((rebond * 7) + (placement * 2) + (taille * 4) + (detente * 3) + (motivation * 2) + Parent.Aleatoire.Next(0, 80) + Parent.Aleatoire.Next(0, 90) * 2) + Parent.Aleatoire.Next(10, 90) * 2 + Parent.Aleatoire.Next(20, 50) + Parent.Aleatoire.Next(10, 60));
                        }
                    }
                    catch (Exception ex)
                    {
                        Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                    }
                }

                // The highest score wins; an index below 5 means a defender, otherwise an attacker
                // at index - 5.
                Int32 melleurJoueur = ChercherLaMeilleureNotePourLeRebond(experiences);
                if (melleurJoueur < 5)
                {
                    _rangEquipeDuJoueurQuiAttrappeLeContre = rangEquipeDefenderesse;
                    leMeilleurJoueur = melleurJoueur;
                }
                else
                {
                    _rangEquipeDuJoueurQuiAttrappeLeContre = rangEquipeAttaquante;
                    leMeilleurJoueur = melleurJoueur - 5;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return leMeilleurJoueur;
        }

        /// <summary>
        /// Linear scan keeping a strictly greater score, starting from 0. Ties keep the lowest
        /// index, and an array with no positive value returns 0. An exception returns 1.
        /// </summary>
        private Int32 ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {
            try
            {
                Int32 c = 0;
                Int32 leMeilleurJoueur = 0;
                double leScore = 0;
                for (; c < tab.Length; c++)
                {
                    if (tab[c] > leScore)
                    {
                        leMeilleurJoueur = c;
                        leScore = tab[c];
                    }

                }

                return leMeilleurJoueur;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
                return 1;
            }
        }

        private void GererPositions()
        {
            try
            {
                // On ajoute le commentaire
                Parent.Score.AjouterUnCommentaire(GetCommentaire());

                // The tick count returned by CalculerTrajectoireTirs sets how far the
                // repositioning runs.
                Position_Utils.RemettreToutLeMondeALaMemePosition(CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite), false, Parent, true, true);
                // This is the only flush of pending stats for the block; calling
                // AjouterLesStatistiques again would apply them twice.
                AjouterLesStatistiques();
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        protected override Commentaire GetCommentaire()
        {
            // Same 1-based lookup as for a foul: # is replaced by the blocker's name.
            string texte = Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(222, 226)).Replace("#", Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre-1].ObjetJoueur.EtatCivil.Joueur_nom);
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (Int32)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, texte);
        }

        /// <summary>
        /// Adds two ball positions at the blocker's last position, around the block sound and the
        /// hall-state update. nbTicksAjoutees is set to 1 before anything that can throw, so the
        /// method always returns 1.
        /// </summary>
        public Int32 CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            Int32 nbTicksAjoutees = 0;
            try
            {
                nbTicksAjoutees = 1;
                var joueurQuiFaitLeContre = Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre - 1];
                BallonDuMatch.AjouterPosition(joueurQuiFaitLeContre.GetLastPosition(), 0.7, (byte)2, true, null);
                // The sound is placed one frame before the ball's current frame.
                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours() - 1, Bruitage.TypeDeBruitage.CONTRE, null);
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnTirContre(RangEquipeDuJoueurQuiFaitLeContre, BallonDuMatch.GetEnCours());
                BallonDuMatch.AjouterPosition(Parent.Equipes[RangEquipeDuJoueurQuiFaitLeContre].Joueurs[JoueurQuiFaitLeContre - 1].GetLastPosition(), 0.7, (byte)2, true, null);

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return nbTicksAjoutees;
        }
    }
}
