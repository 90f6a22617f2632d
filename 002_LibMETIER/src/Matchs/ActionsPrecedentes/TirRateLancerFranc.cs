/*
 * Models a missed free throw. FaireFinAction lays out the ball and player positions through
 * GererPositions and logs the miss. Only when IsDernierTir is true does it reset the 24-second
 * count and return a rebound action; otherwise it returns null. CalculerTrajectoireTirs appends
 * ball positions to the match's shared ball in up to three phases (carry to the throw start point,
 * flight to the rim, then a bounce and drop when another throw follows) and returns the ticks it
 * counted. IsDernierTir is not set by the constructor, so assign it before FaireFinAction runs.
 */
using LibMETIER.Matchs.Joue;
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibMETIER.Systemes;

namespace LibMETIER.Matchs.ActionsPrecedentes
{
    /// <summary>
    /// Cette classe permet de modéliser le tir rate d'un Lancer Franc.
    /// </summary>
    public class TirRateLancerFranc : ActionTerminee
    {
        #region Variables locales
        /// <summary>
        /// Le numéro du joueur qui tire les lancers
        /// </summary>
        private int _joueurQuiTireLesLancers;

        /// <summary>
        /// Contient la liste des identifiants des joueurs attaquants qui sont allé au rebond
        /// </summary>
        private List<int> _attaquantsQuiVontAuRebond;

        /// <summary>
        /// Contient la liste des identifiants des joueurs défenseurs qui sont allé au rebond
        /// </summary>
        private List<int> _defenseursQuiVontAuRebond;
        #endregion

        #region Propriétés
        /// <summary>
        /// Savoir si c'est le dernier tir
        /// </summary>
        public bool IsDernierTir { get; set; }

        /// <summary>
        /// Le joueur qui tire les lancers
        /// </summary>
        public int JoueurQuiTireLesLancers
        {
            get
            {
                return _joueurQuiTireLesLancers;
            }

            set
            {
                _joueurQuiTireLesLancers = value;
            }
        }
        #endregion

        /// <summary>
        /// Constructeur par défaut
        /// </summary>        
        public TirRateLancerFranc(bool isTermine, MatchJoue _parent, int joueurQuiTire, List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond) : base(isTermine, _parent)
        {
            // The two rebound lists are kept as given and are read only by GererPositions, which
            // hands them to the repositioning of players around the line.
            this._joueurQuiTireLesLancers = joueurQuiTire;
            this._defenseursQuiVontAuRebond = defenseursQuiVontAuRebond;
            this._attaquantsQuiVontAuRebond = attaquantsQuiVontAuRebond;
        }

        /// <summary>
        /// Permet de faire la fin de l'action. Renvoie l'action future qui sera exécutée.
        /// </summary>
        /// <returns></returns>
        public override ActionsFutures.ActionFuture FaireFinAction()
        {
            // Stays null when this is not the last throw or when an exception is caught, so the
            // caller gets no follow-up action in those cases.
            ActionsFutures.ActionFuture retour = null;

            try
            {
                // Gérer les positions des joueurs
                GererPositions(_attaquantsQuiVontAuRebond, _defenseursQuiVontAuRebond);

                byte numEquipeAtt = Parent.GetRangEquipeQuiALaBalle();
                // JoueurQuiTireLesLancers is a 1-based rank, hence the minus one: a shooter
                // numbered 3 is looked up at rank 2 of the team with the ball. The log records the
                // shooter's id, the team id, the elapsed time and both scores.
                Parent.AjouterLogAction(Parent.Equipes[numEquipeAtt].RechercherIdJoueurAPartirDuRang((JoueurQuiTireLesLancers - 1)),
                    Parent.Equipes[numEquipeAtt].ObjetEquipe.IdEquipe, 
                    (int)LogType.LANCER_FRANC_RATE,
                    Parent.Score.TempsEcoule, 
                    Parent.Score.GetPointsHome(), 
                    Parent.Score.GetPointsAway());

                // Si c'est le dernier tir, passer à l'action Rebond
                if (IsDernierTir)
                {
                    // The 24-second count is reset before the rebound is resolved, whichever team
                    // ends up with the ball.
                    Parent.Score.ResetTempsRestant24Secondes();
                    retour = FaireLeRebond();
                }
            }
            catch (Exception exc)
            {
                // Exceptions are reported to monitoring and swallowed; the method then returns
                // whatever retour held at that point.
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireFinAction"));
            }

            return retour;
        }        

        /// <summary>
        /// Permet de faire le rebond.
        /// </summary>
        private ActionsFutures.ActionFuture FaireLeRebond()
        {
            ActionsFutures.ActionFuture retour = null;

            try
            {
                // Rechercher qui récupère le ballon
                int numJoueur = RechercherLeJoueurQuiPrendLeRebond();
                // rangEquipe starts at 0 and becomes 1 only if the rebounder's id is found among
                // team 1's players; the loop stops as soon as a match sets it. Any id not found in
                // team 1 is therefore counted as team 0.
                int rangEquipe = 0;
                for (int i = 0; i < Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE && rangEquipe == 0; i++)
                {
                    if (Parent.Equipes[1].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == numJoueur)
                    {
                        rangEquipe = 1;
                    }
                }

                // A rebounder from the team without the ball gives a defensive rebound, and
                // possession is flipped here; otherwise it is an offensive rebound. In both cases
                // JoueurQuiPrendLeRebond holds a 1-based rank (found rank + 1), the same
                // convention as JoueurQuiTireLesLancers.
                if (Parent.GetRangEquipeQuiALaBalle() != rangEquipe)
                {
                    // Rebond défensif par le numJoueur-1
                    retour = new ActionsFutures.RebondDefensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(numJoueur) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = rangEquipe
                    };

                    // Factorisation et règle le problème de la possession alterné
                    Parent.Score.InverserPossession();
                }
                else
                {
                    // Rebond offensif par le numJoueur-1
                    retour = new ActionsFutures.RebondOffensif(Parent)
                    {
                        JoueurQuiPrendLeRebond = Parent.Equipes[rangEquipe].RechercherRangJoueurAPartirDeLId(numJoueur) + 1,
                        RangEquipeDuJoueurQuiPrendLeRebond = rangEquipe
                    };
                }

            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("FaireLeRebond"));
            }

            return retour;
        }

        /// <summary>
        /// Méthode qui retourne l'ID du joueur qui prendra le rebond.
        /// Les joueurs de l'équipe qui a le ballon ont un coefficient de 0.92 par rapport aux autres
        /// </summary>
        /// <returns>int ID Joueur</returns>
        private int RechercherLeJoueurQuiPrendLeRebond()
        {
            // Returns 0 if an exception is caught before a player is chosen.
            int retour = 0;
            try
            {
                // Basket on the side given by Score.IsDroite; each player's distance to it feeds
                // the proximity term of the score.
                Position position = Parent.GetPositionCible(Parent.Score.IsDroite);

                int i = 0;
                // One score per player on court: indices 0 to N-1 are defenders and N to 2N-1 are
                // attackers, N being NOMBRE_DE_JOUEURS_PAR_EQUIPE. The index returned by
                // ChercherLaMeilleureNotePourLeRebond is read back with this layout.
                double[] notes = new double[Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE * 2];
                byte rangEqAtt = Parent.GetRangEquipeQuiALaBalle();
                byte rangEqDef = Match.GetEquipeAutre(rangEqAtt);
                while (i <= (Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE * 2 - 1))
                {
                    int rebond = 0, placement = 0, taille = 0, detente = 0, motivation = 0;
                    // coeff stays 1 for defenders; attackers get 0.92, which lowers their final
                    // score by 8%.
                    double coeff = 1;
                    Position positionJoueur = null;
                    if (i <= (Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE - 1))
                    {
                        // Defenders are rated with their defensive rebounding value.
                        rebond = Parent.Equipes[rangEqDef].Joueurs[i].ObjetJoueur.Attributs.RebondDefMatch;
                        placement = Parent.Equipes[rangEqDef].Joueurs[i].ObjetJoueur.Attributs.PlacementMatch;
                        taille = Parent.Equipes[rangEqDef].Joueurs[i].ObjetJoueur.EtatCivil.Taille;
                        detente = Parent.Equipes[rangEqDef].Joueurs[i].ObjetJoueur.Attributs.DetenteMatch;
                        motivation = Parent.Equipes[rangEqDef].Joueurs[i].ObjetJoueur.Attributs.MotivationMatch;
                        positionJoueur = Parent.Equipes[rangEqDef].Joueurs[i].GetLastPosition();
                    }
                    else
                    {
                        // Les notes avec la position en plus du joueur
                        int j = i - Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE;
                        // Attackers use the offensive rebounding value instead; placement, height
                        // and jump come from the same attributes as for defenders.
                        rebond = Parent.Equipes[rangEqAtt].Joueurs[j].ObjetJoueur.Attributs.RebondOffMatch;
                        placement = Parent.Equipes[rangEqAtt].Joueurs[j].ObjetJoueur.Attributs.PlacementMatch;
                        taille = Parent.Equipes[rangEqAtt].Joueurs[j].ObjetJoueur.EtatCivil.Taille;
                        detente = Parent.Equipes[rangEqAtt].Joueurs[j].ObjetJoueur.Attributs.DetenteMatch;
                        motivation = Parent.Equipes[rangEqAtt].Joueurs[j].ObjetJoueur.Attributs.MotivationMatch;
                        positionJoueur = Parent.Equipes[rangEqAtt].Joueurs[j].GetLastPosition();
                        coeff = 0.92;
                    }
                    double distanceEntereDeuxPositons = Position.RetourneDistanceEntreDeuxPositions(position, positionJoueur);
                    // Proximity term as a quadratic in distance that falls across the allowed
                    // range: a distance of 0 gives 21.19 (clamped to 20 below), 4 gives about 8.48
                    // and 8 gives about 0.98.
                    double tmpDistance = 0.16288 * distanceEntereDeuxPositons * distanceEntereDeuxPositons
                        - 3.8295 * distanceEntereDeuxPositons + 21.191;
                    // Any distance over 8 or any negative result scores 0, and the upper clamp
                    // keeps the term within 0 to 20 like the other terms.
                    if (tmpDistance < 0 || (distanceEntereDeuxPositons > 8))
                    {
                        tmpDistance = 0;
                    }
                    else if (tmpDistance > 20)
                    {
                        tmpDistance = 20;
                    }
                    // Height term from a cubic in taille, clamped to 0 to 20 below; for instance
                    // taille 200 gives about 13.19.
                    double echelleTaille = (-5.303e-05) * taille * taille * taille + 0.030606 * taille * taille - 5.5629 * taille + 325.77;
                    if (echelleTaille < 0)
                    {
                        echelleTaille = 0;
                    }
                    else if (echelleTaille > 20)
                    {
                        echelleTaille = 20;
                    }
                    // Weighted average of the ratings, with rebounding counting 5/9 and jump and
                    // placement 2/9 each.
                    double note = (rebond * 5.0 + detente * 2.0 + placement * 2.0) / 9.0;
                    // Average of two draws of Next(0, 21), each from 0 to 20 inclusive, so the
                    // result lies between 0 and 20 in steps of 0.5 and clusters near 10.
                    double NoteAleatoire = ((double)Parent.Aleatoire.Next(0, 21) + (double)Parent.Aleatoire.Next(0, 21)) / 2;
                    // The weights 2+3+2+2 sum to 9 and are divided by 10: with every term at 10, a
                    // defender scores 9.0 and an attacker 8.28.
                    notes[i] = (coeff * (NoteAleatoire * 2 + (note * 3) + (echelleTaille * 2) + (tmpDistance * 2)) / 10);

                    i++;
                }
                // Ties go to the lower index, so a tie between a defender and an attacker favours
                // the defender.
                int meilleurNote = ChercherLaMeilleureNotePourLeRebond(notes);
                // Maps the winning index back to a team and a slot, following the layout of notes.
                if (meilleurNote < Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE)
                {
                    retour = Parent.Equipes[rangEqDef].Joueurs[meilleurNote].ObjetJoueur.EtatCivil.IdJoueur;
                }
                else
                {
                    retour = Parent.Equipes[rangEqAtt].Joueurs[meilleurNote - Representations_CONSTANTES.NOMBRE_DE_JOUEURS_PAR_EQUIPE].ObjetJoueur.EtatCivil.IdJoueur;
                }
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("RechercherLeJoueurQuiPrendLeRebond"));
            }
            return retour;
        }

        /// <summary>
        /// Méthode qui retourne l'indice du joueur qui a le meilleur score pour le rebond.
        /// </summary>
        /// <param name="tab"></param>
        /// <returns>int</returns>
        private int ChercherLaMeilleureNotePourLeRebond(double[] tab)
        {
            // Linear scan with a strict comparison, starting from a best of 0: equal scores keep
            // the first index, and if no score exceeds 0 the result is index 0.
            try
            {
                int i = 0;
                int meilleurJoueur = 0;
                double meilleurNote = 0;

                while (i < tab.Length)
                {
                    if (tab[i] > meilleurNote)
                    {
                        meilleurJoueur = i;
                        meilleurNote = tab[i];
                    }

                    i++;
                }
                return meilleurJoueur;
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("ChercherLaMeilleureNotePourLeRebond"));
                // Index 1 is returned instead of an error, and the caller maps it like any other
                // index.
                return 1;
            }
        }

        /// <summary>
        /// Permet de gérer les positions
        /// </summary>
        private void GererPositions(List<int> attaquantsQuiVontAuRebond, List<int> defenseursQuiVontAuRebond)
        {
            // The ball trajectory, padding and player repositioning run only for displayed games;
            // statistics are added whether the game is simulated or not.
            try
            {
                // Variables locales
                int distancePossible = 0;

                // Si le jeu n'est pas simulé, on joue tout à l'affichage
                if (!Parent.IsGameSimulated)
                {
                    // Calculer la distance possible
                    distancePossible = CalculerTrajectoireTirs(Parent.BallonDuMatch, Parent.Score.IsDroite);

                    // Minimum timeline length: the ticks for the sum of two frame counts of the
                    // TirLancerFranc_R animation, plus 5.
                    int distanceMinimum = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Representations_CONSTANTES.TirLancerFranc_R.Item2
                        + Representations_CONSTANTES.TirLancerFranc_R.Item3) + 5;
                    // Before a throw that is not the last, a short trajectory is padded by
                    // repeating the ball's last state up to distanceMinimum ticks; for example, 40
                    // required and 33 produced adds 7 copies. The padded length is then what the
                    // repositioning receives.
                    if (distanceMinimum > distancePossible && !IsDernierTir)
                    {
                        for (int i = distanceMinimum - distancePossible; i > 0; i--)
                        {
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                        }

                        // On note la nouvelle taille
                        distancePossible = distanceMinimum;
                    }


                    // Repositionner tout le monde, sauf celui qui tire les lancers, à la même position
                    ActionsFutures.FaireLancersFrancs.RemettreToutLeMondeALaMemePosition(distancePossible, false, Parent, JoueurQuiTireLesLancers,
                        IsDernierTir, attaquantsQuiVontAuRebond, defenseursQuiVontAuRebond);
                }

                // Ajouter les stats d'utilisation
                AjouterLesStatistiques();
            }
            catch (Exception exc)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("GererPositions"));
            }
        }

        /// <summary>
        /// Méthode qui renvoie un commentaire en fonction de l'action jouée
        /// </summary>
        /// <returns>Commentaire</returns>
        protected override Commentaire GetCommentaire()
        {
            // Picks one of the localized comments COMMENT_321 to COMMENT_350 at random, since the
            // upper bound of Next is exclusive.
            string StringComment_CX = LibLOCA.Localisation.GetStringFromResources("COMMENT_" + Parent.Aleatoire.Next(321, 351));
            // The comment is stamped with the ball's current tick, the rank of the team with the
            // ball and the elapsed time.
            return new Commentaire(Parent.BallonDuMatch.GetEnCours(), (int)Parent.GetRangEquipeQuiALaBalle(), Parent.Score.TempsEcoule, StringComment_CX);
        }

        /// <summary>
        /// Calculer la trajectoire des lancers.
        /// </summary>
        /// <param name="BallonDuMatch"></param>
        /// <param name="droite"></param>
        /// <returns></returns>
        public int CalculerTrajectoireTirs(Ballon BallonDuMatch, bool droite)
        {
            // Tick counts of the three phases; their sum is returned, so a phase that is not
            // reached adds 0.
            int numImageMax = 0;
            int numImageMax2 = 0;
            int numImageMax3 = 0;

            try
            {
                // Phase one starts from the ball's last position and carries the ball to the throw
                // start point at a constant height.
                Position pos = BallonDuMatch.GetLastPosition();
                LibMETIER.Systemes.ElementsSystemes.IElementAction eleAction = null;
                int numEquipeATraiter = Parent.GetRangEquipeQuiALaBalle();
                if (eleAction == null)
                {
                    // A TirLancerFranc element for the shooter (1-based rank, hence the minus one)
                    // is built so its chosen animation can be read.
                    eleAction = new LibMETIER.Systemes.ElementsSystemes.Attaque.TirLancerFranc(Parent.Equipes[numEquipeATraiter].Joueurs[JoueurQuiTireLesLancers - 1],
                        Parent, droite);
                }
                // Joueur concerné
                JoueurMatchJoue joueur = Parent.Equipes[numEquipeATraiter].Joueurs[JoueurQuiTireLesLancers - 1];
                // Throw start point, derived from the chosen animation, the shooter's last
                // position, the target basket and the shooter's scale.
                Position posBallonDebutLF = Representations_CONSTANTES.GetPositionBalleFromTirLF(eleAction._AnimationChoisie,
                    joueur.GetLastPosition(), Parent.GetPositionCible(droite), joueur.CoefficientScale);
                // Phase one lasts the animation's Item2 frame count converted to ticks.
                numImageMax = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(eleAction._AnimationChoisie.Item2);

                double xBalle = posBallonDebutLF.X;
                double yBalle = posBallonDebutLF.Y;
                double zBalle = posBallonDebutLF.Z;

                double xCible = pos.X;
                double yCible = pos.Y;
                double zCible = pos.Z;

                double deltaY = yBalle - yCible;
                double deltaX = xBalle - xCible;

                double VerificationCoefficient;
                // Slope of the line in the x-y plane; it is set to 0 when either difference is
                // zero, which avoids a division by zero when both points share the same x.
                if (yCible - yBalle == 0 || xCible - xBalle == 0)
                { VerificationCoefficient = 0; }
                else
                { VerificationCoefficient = ((yCible - yBalle) / (xCible - xBalle)); }

                double CoefficientDirecteur = 0;
                double ByPointB = yCible - (VerificationCoefficient * xCible);
                double AngleX = 0;
                double yPointBTemp = 0;
                double xPointBTemp = 0;
                double zPointBTemp = zBalle;
                double RaisonMonte_FDCL;
                double RaisonChuteAB_FDCL;
                double RaisonChuteC_FDCL;

                double distX = (xCible - xBalle) * (xCible - xBalle);
                double distY = (yCible - yBalle) * (yCible - yBalle);
                double distanceEntre2Points = Math.Sqrt(distX + distY);

                //Métre par tick
                double taille_MetreparTick = distanceEntre2Points / numImageMax;

                //Système Création Point d'arrivée
                CoefficientDirecteur = 1 + VerificationCoefficient * VerificationCoefficient;
                CoefficientDirecteur = Math.Sqrt(CoefficientDirecteur);
                CoefficientDirecteur = taille_MetreparTick / CoefficientDirecteur;

                // Each tick moves x by that component toward the throw start point and reads y
                // from the line; when both points share the same x, y moves by the step instead.
                // The height stays at the start point's height.
                for (int i = 1; i <= numImageMax; i++)
                {
                    if (i == 1)
                    {
                        xPointBTemp = xCible;
                        yPointBTemp = yCible;
                    }
                    else
                    {
                        xPointBTemp = AngleX;
                    }
                    zPointBTemp = zBalle;

                    if (xBalle < xCible)
                    {
                        AngleX = xPointBTemp - CoefficientDirecteur;
                        yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;
                    }
                    else if (deltaX == 0)
                    {
                        AngleX = xPointBTemp;
                        if (yBalle > yCible)
                        {
                            yPointBTemp = yPointBTemp + CoefficientDirecteur;
                        }
                        else
                        {
                            yPointBTemp = yPointBTemp - CoefficientDirecteur;

                        }
                    }
                    else
                    {
                        AngleX = xPointBTemp + CoefficientDirecteur;
                        yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;

                    }

                    // The last tick lands exactly on the throw start point, so rounding in the
                    // steps leaves no gap before phase two.
                    if (i == numImageMax)
                    {
                        AngleX = xBalle;
                        yPointBTemp = yBalle;
                        zPointBTemp = zBalle;
                    }
                    // Phase-one positions carry the shooter's 3D representation and pass false for
                    // the flag that the later phases set to true.
                    BallonDuMatch.AjouterPosition(new Position(AngleX, yPointBTemp, zPointBTemp), Ballon.DEFAULT_TAILLE_BALLON, LibCONSTANTES.Matchs.Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, false, joueur.Representation3D);

                }

                // Phase two starts from the last appended position, which is the throw start
                // point.
                Position positionBasket = new Position(BallonDuMatch.GetLastPosition());
                Position dernierePositionCible = new Position(Parent.GetPositionCibleFondCercle(droite));

                bool xDerniereCible = false;
                // Next(0, 3) yields 0, 1 or 2, so about one throw in three aims at
                // GetPositionCibleDebutCercle instead of GetPositionCibleFondCercle;
                // xDerniereCible keeps that choice for the bounce.
                if (Parent.Aleatoire.Next(0, 3) == 1)
                {
                    xDerniereCible = true;
                    dernierePositionCible = new Position(Parent.GetPositionCibleDebutCercle(droite));
                }

                deltaY = dernierePositionCible.Y - positionBasket.Y;
                deltaX = (dernierePositionCible.X - positionBasket.X);

                distX = (dernierePositionCible.X - positionBasket.X) * (dernierePositionCible.X - positionBasket.X);
                distY = (dernierePositionCible.Y - positionBasket.Y) * (dernierePositionCible.Y - positionBasket.Y);
                distanceEntre2Points = Math.Sqrt(distX + distY);

                // The speed from GetVitesseTirFromDistance is lowered by 3 before conversion with
                // GetMetresParTicks. The tick count is rounded up: 4.2 at 0.5 per tick gives 9
                // ticks.
                taille_MetreparTick = LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetVitesseTirFromDistance(distanceEntre2Points) - 3);
                numImageMax2 = Convert.ToInt32(Math.Ceiling(distanceEntre2Points / taille_MetreparTick));

                //Système Création Point d'arrivée
                VerificationCoefficient = 0;
                if (deltaX == 0 || deltaY == 0)
                { VerificationCoefficient = 0; }
                else
                { VerificationCoefficient = deltaY / deltaX; }

                CoefficientDirecteur = 1 + VerificationCoefficient * VerificationCoefficient;
                CoefficientDirecteur = Math.Sqrt(CoefficientDirecteur);
                CoefficientDirecteur = taille_MetreparTick / CoefficientDirecteur;


                // Système de Point par rapport à Parabole absolue au ticks
                ByPointB = positionBasket.Y - (VerificationCoefficient * positionBasket.X);
                RaisonMonte_FDCL = 55;
                // Height the arc must pass at 55% of the flight. It grows with distance and is
                // clamped to 3.5 to 6.5; a distance of 4 gives 0.2108 × 4 + 3.427 ≈ 4.27.
                RaisonChuteAB_FDCL = 0.2108 * distanceEntre2Points + 3.427;
                if (RaisonChuteAB_FDCL < 3.5)
                {
                    RaisonChuteAB_FDCL = 3.5;
                }
                else if (RaisonChuteAB_FDCL > 6.5)
                {
                    RaisonChuteAB_FDCL = 6.5;
                }
                int heightMax = 100;
                double heightDepart = positionBasket.Z;

                // Coefficients of z(t) = a·t² + b·t + heightDepart over the progress t from 0 to
                // 100, solved so that z(0) = heightDepart, z(55) = RaisonChuteAB_FDCL and z(100)
                // is the target's height.
                RaisonChuteC_FDCL = ((((((heightMax * heightMax) / ((RaisonMonte_FDCL * RaisonMonte_FDCL)) * (RaisonChuteAB_FDCL - heightDepart)) + ((heightDepart - dernierePositionCible.Z))) / (((heightMax * heightMax) / RaisonMonte_FDCL) - (heightMax)))));
                double CoefficientParaboleLancerFranc = ((dernierePositionCible.Z - RaisonChuteC_FDCL * heightMax - heightDepart) / (heightMax * heightMax));

                AngleX = 0;
                yPointBTemp = 0;
                xPointBTemp = 0;

                // The loop stops one tick short of numImageMax2, and the two positions appended
                // after it put the ball on the target.
                for (int i = 1; i < numImageMax2; i++)
                {
                    if (i == 1)
                    {
                        xPointBTemp = positionBasket.X;
                        yPointBTemp = positionBasket.Y;
                    }
                    else
                    {
                        xPointBTemp = AngleX;
                    }

                    if (dernierePositionCible.X < positionBasket.X) // Si le panier est à gauche
                    {
                        AngleX = xPointBTemp - CoefficientDirecteur;
                        yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;
                    }
                    else if (deltaX == 0) // Si le panier est à droite
                    {
                        AngleX = xPointBTemp;
                        if (dernierePositionCible.Y > positionBasket.Y)
                        {
                            yPointBTemp = yPointBTemp + CoefficientDirecteur;
                        }
                        else
                        {
                            yPointBTemp = yPointBTemp - CoefficientDirecteur;
                        }

                    }
                    else
                    {
                        AngleX = xPointBTemp + CoefficientDirecteur;
                        yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;
                    }

                    // x is clamped at the target, so the flight never passes the rim point
                    // horizontally on either side.
                    if (droite && AngleX > dernierePositionCible.X)
                    {
                        AngleX = dernierePositionCible.X;
                    }
                    else if (!droite && AngleX < dernierePositionCible.X)
                    {
                        AngleX = dernierePositionCible.X;
                    }

                    //Tailleballon
                    double tailleBallon = 100.0 * i / numImageMax2;
                    // tailleBallon is the progress in percent of the flight. The ball size is the
                    // default size scaled by the percentage that Tir.Taille_Balle_Tir returns for
                    // this progress and distance, rounded to an integer.
                    int taille = Convert.ToInt32(Math.Round((((Ballon.DEFAULT_TAILLE_BALLON * LibMETIER.Systemes.ElementsSystemes.Attaque.Tir.Taille_Balle_Tir(tailleBallon, distanceEntre2Points)) / 100)), 0));
                    double ZPointArrivee = CoefficientParaboleLancerFranc * tailleBallon * tailleBallon + RaisonChuteC_FDCL * tailleBallon + heightDepart;
                    // Past 96% of the flight, the height is pinned to 3.05 instead of the parabola
                    // value.
                    if (tailleBallon > 96)
                    {
                        ZPointArrivee = 3.05;
                    }
                    BallonDuMatch.AjouterPosition(new Position(AngleX, yPointBTemp, ZPointArrivee), taille, Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);

                    // Adds the comment two ticks before the end of the flight, or on the first
                    // tick when the flight has fewer than three.
                    if (((numImageMax2 - 2 > 0) && i == numImageMax2 - 2) || ((numImageMax2 - 2 <= 0) && i == 1))
                    {
                        Parent.Score.AjouterUnCommentaire(GetCommentaire());
                    }
                }

                // The ball is held on the target for two ticks, so the flight appends numImageMax2
                // - 1 positions from the loop plus these two.
                BallonDuMatch.AjouterPosition(new Position(dernierePositionCible), Ballon.DEFAULT_TAILLE_BALLON, Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);
                BallonDuMatch.AjouterPosition(new Position(dernierePositionCible), Ballon.DEFAULT_TAILLE_BALLON, Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);
                // The miss sound and the arena state are both keyed to the ball's current tick,
                // the end of the flight.
                Parent.AjouterUnBruitage(BallonDuMatch.GetEnCours(), Bruitage.TypeDeBruitage.PANIER_RATE);
                Parent.Salle.EtatSalleObjet.TrouverLEtatDelaSalleApresUnLFRate(Parent.Score.EquipeQuiPossedeLaBalle, BallonDuMatch.GetEnCours());

                ////Système de rebondissement
                if (!IsDernierTir)
                {
                    // Phase three runs only when another throw follows. The ball bounces from the
                    // target to tmp, which is offset by 2 units in x for the near-rim target or 3
                    // for the far one (decreased when droite, increased otherwise), and then drops
                    // to a height of 0.35.
                    taille_MetreparTick = Systemes_CONSTANTES.GetMetresParTicks(10);

                    Position tmp = new Position(dernierePositionCible);
                    if (xDerniereCible)
                    {
                        RaisonMonte_FDCL = 55;
                        // Near-rim bounce: the arc passes half the target's height at 55% of the
                        // way. tmp is still a copy of the target when the curve is fitted, so the
                        // curve ends at the target's height, and tmp.Z becomes 0.35 only
                        // afterwards.
                        RaisonChuteAB_FDCL = dernierePositionCible.Z / 2;
                        heightMax = 100;
                        heightDepart = dernierePositionCible.Z;
                        RaisonChuteC_FDCL = ((((((heightMax * heightMax) / ((RaisonMonte_FDCL * RaisonMonte_FDCL)) * (RaisonChuteAB_FDCL - heightDepart)) + ((heightDepart - tmp.Z))) / (((heightMax * heightMax) / RaisonMonte_FDCL) - (heightMax)))));
                        CoefficientParaboleLancerFranc = ((tmp.Z - RaisonChuteC_FDCL * heightMax - heightDepart) / (heightMax * heightMax)); // NbBrancheParabole

                        if (droite)
                        {
                            tmp.X -= 2;
                        }
                        else
                        {
                            tmp.X += 2;
                        }
                        tmp.Z = 0.35;
                    }
                    else
                    {
                        if (droite)
                        {
                            tmp.X -= 3;
                        }
                        else
                        {
                            tmp.X += 3;
                        }


                        RaisonMonte_FDCL = 55;
                        // Far-rim bounce: the arc passes one unit above the target's height at 55%
                        // of the way and ends back at the target's height, since tmp keeps the
                        // target's Z.
                        RaisonChuteAB_FDCL = dernierePositionCible.Z + 1;
                        heightMax = 100;
                        heightDepart = dernierePositionCible.Z;
                        RaisonChuteC_FDCL = ((((((heightMax * heightMax) / ((RaisonMonte_FDCL * RaisonMonte_FDCL)) * (RaisonChuteAB_FDCL - heightDepart)) + ((heightDepart - tmp.Z))) / (((heightMax * heightMax) / RaisonMonte_FDCL) - (heightMax)))));
                        CoefficientParaboleLancerFranc = ((tmp.Z - RaisonChuteC_FDCL * heightMax - heightDepart) / (heightMax * heightMax)); // NbBrancheParabole
                    }


                    VerificationCoefficient = 0;
                    // The bounce reuses the flight's deltaX and deltaY, so it follows the slope of
                    // the line from the start point to the rim, drawn through the target point.
                    if (deltaY == 0 || deltaX == 0)
                    { VerificationCoefficient = 0; }
                    else
                    { VerificationCoefficient = deltaY / deltaX; }

                    ByPointB = dernierePositionCible.Y - (VerificationCoefficient * dernierePositionCible.X);

                    double distanceEntre2Points_bis = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositions(dernierePositionCible, tmp);
                    // Bounce ticks at GetMetresParTicks(10) per tick, rounded up.
                    numImageMax3 = Convert.ToInt32(Math.Ceiling(distanceEntre2Points_bis / taille_MetreparTick));
                    double newTaille_MetreparTick = distanceEntre2Points_bis / numImageMax3;
                    zBalle = dernierePositionCible.Z;
                    AngleX = 0;
                    yPointBTemp = 0;
                    xPointBTemp = 0;

                    CoefficientDirecteur = 1 + VerificationCoefficient * VerificationCoefficient;
                    CoefficientDirecteur = Math.Sqrt(CoefficientDirecteur);
                    CoefficientDirecteur = taille_MetreparTick / CoefficientDirecteur;
                    // Same stepping scheme as the earlier phases, with the height taken from the
                    // bounce parabola and the size from Tir.Taille_Balle_Rebond.
                    for (int i = 1; i <= numImageMax3; i++)
                    {
                        if (i == 1)
                        {
                            xPointBTemp = dernierePositionCible.X;
                            yPointBTemp = dernierePositionCible.Y;
                        }
                        else
                        {
                            xPointBTemp = AngleX;
                        }

                        if (tmp.X < dernierePositionCible.X) // Si le panier est à gauche
                        {
                            AngleX = xPointBTemp - CoefficientDirecteur;
                            yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;
                        }
                        else if (deltaX == 0) // Si le panier est à droite
                        {
                            AngleX = xPointBTemp;
                            if (tmp.Y > dernierePositionCible.Y)
                            {
                                yPointBTemp = yPointBTemp + CoefficientDirecteur;
                            }
                            else
                            {
                                yPointBTemp = yPointBTemp - CoefficientDirecteur;
                            }


                        }
                        else
                        {
                            AngleX = xPointBTemp + CoefficientDirecteur;
                            yPointBTemp = (VerificationCoefficient * AngleX) + ByPointB;
                        }

                        double tailleBallon = 100.0 * i / numImageMax3;
                        double ZPointArrivee = CoefficientParaboleLancerFranc * tailleBallon * tailleBallon + RaisonChuteC_FDCL * tailleBallon + heightDepart;
                        int taille = Convert.ToInt32(Math.Round((((Ballon.DEFAULT_TAILLE_BALLON * LibMETIER.Systemes.ElementsSystemes.Attaque.Tir.Taille_Balle_Rebond(tailleBallon, distanceEntre2Points_bis)) / 100)), 0));

                        BallonDuMatch.AjouterPosition(new Position(AngleX, yPointBTemp, ZPointArrivee), taille, Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);
                        zBalle = ZPointArrivee;
                    }

                    taille_MetreparTick = LibCONSTANTES.Systemes.Systemes_CONSTANTES.GetMetresParTicks(10);
                    Position posTmp = new Position(tmp);
                    posTmp.Z = 0.35;
                    distanceEntre2Points_bis = LibTRANSVERSE.Classes.Position.RetourneDistanceEntreDeuxPositionsZ(dernierePositionCible, posTmp);
                    // Drop ticks come from the distance that RetourneDistanceEntreDeuxPositionsZ
                    // measures between the target and tmp at height 0.35, rounded up. Each drop
                    // tick stays at tmp's x and y and lowers the height by that distance divided
                    // by the bounce's tick count.
                    int numImageChute = Convert.ToInt32(Math.Ceiling(distanceEntre2Points_bis / taille_MetreparTick));
                    newTaille_MetreparTick = distanceEntre2Points_bis / numImageMax3;
                    zBalle = dernierePositionCible.Z;
                    // Adding the drop ticks to numImageMax3 makes the returned total include the
                    // drop.
                    numImageMax3 += numImageChute;
                    for (int i = 1; i <= numImageChute; i++)
                    {
                        double ZPointArrivee = zBalle - newTaille_MetreparTick;

                        BallonDuMatch.AjouterPosition(new Position(tmp.X, tmp.Y, ZPointArrivee), Ballon.DEFAULT_TAILLE_BALLON, Comportements_CONSTANTES.COMPORTEMENT_BALLON_AERIEN, true, null);
                        zBalle = ZPointArrivee;
                    }
                }


            }
            catch (Exception exc)
            {
                // Errors are logged, and the ticks counted before the failure are still returned.
                LibTRANSVERSE.Helper.Monitoring.Exception(exc, GetType() + " > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("CalculerTrajectoireTirs"));
            }
            // GererPositions uses this sum as the length of the throw's timeline when it pads and
            // repositions.
            return numImageMax + numImageMax2 + numImageMax3;
        }
    }
}
