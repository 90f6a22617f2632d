/*
 * Moves a ball-carrying player toward PositionAAtteindre, either one tick per FaisTonBoulot call
 * or all at once through FaisTonBoulotRapidement. Each step first lets an earlier action, a ball
 * loss or an injury interrupt the move. If none does, it places the player and then the ball,
 * charges fatigue for the distance covered and tests whether the target is reached. Near the end
 * of the quarter or the 24 clock, ChangerDObjectifSurLaProchaineAction replaces the remaining
 * objectives with a shot. NombreIterations and _isRightHanded carry state between tick calls, and
 * the handedness set on the first tick later picks the animation in GetAnimationAssociee.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("DeplacementOffensifAvecBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class DeplacementOffensifAvecBallon : FondamentalOffensif
    {
        /// <summary>
        /// Extra speed added only when VitesseDeDeplacement is DEPLACEMENT_LENT and IsMonteeDeBalle
        /// is set. FaisTonBoulot, DureeElementEnTicks and GetAnimationAssociee each apply it, so
        /// changing it changes step length, estimated duration and animation intensity together.
        /// </summary>
        private const float augmentation_marche_montee_balle = 0.4f;

        /// <summary>
        /// Set on the first moving tick from the player's right-hand aptitude, and true only when
        /// that equals 100. GetAnimationAssociee reads it to pick the _R or _L animation; until
        /// that tick runs it keeps its default of true.
        /// </summary>
        private bool _isRightHanded = true;

        /// <summary>
        /// SERVICE
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Both casts sit before the try block, so a request or base response of another type
            // throws to the caller instead of being logged.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            // The interruption test short-circuits: ball loss is checked only when no earlier
            // action exists and only during the first 15 moving ticks, and injury only when
            // neither applies. Each check reassigns rep, and its ActionPrecedente then decides the
            // branch.
            try
            {

                /// AVANT
                /// ------
                Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                /// PENDANT
                /// -------
                if (req.Parent.ActionPrecedente != null
                    || (NombreIterations < 15 && (rep = EstCeQueJePerdsLaBalle(req, rep, 0.0, 1)).ActionPrecedente != null)
                    || (rep = EstCeQueJeMeBlesse(req, rep, VitesseDeDeplacement, 0.0, 1)).ActionPrecedente != null)
                {
                    // On interruption the player re-adds his last state and stays where he was for
                    // this tick, while the ball is re-placed from that same position so it still
                    // follows him.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    // Only the first moving tick records handedness and plays the dribble sound,
                    // which is looked up in Bruitage.DRIBBLES by the speed code.
                    if (NombreIterations == 0)
                    {
                        _isRightHanded = (req.JoueurConcerne.ObjetJoueur.Aptitudes.Main_droite == 100);

                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours(), Bruitage.DRIBBLES[this.VitesseDeDeplacement], null);

                    }
                    // Example: on a slow walk during a ball bring-up, the converted speed gets 0.4
                    // added before GetPositionDeplacement computes the step.
                    double vitesseMs = Systemes_CONSTANTES.GetVitesseMs(VitesseDeDeplacement);
                    if (this.VitesseDeDeplacement == Systemes_CONSTANTES.DEPLACEMENT_LENT && this.IsMonteeDeBalle)
                    {
       
                        vitesseMs += augmentation_marche_montee_balle;
                    }
                    Position prochainePosition = Position_Utils.GetPositionDeplacement(req, PositionAAtteindre, vitesseMs, false, this.PuisJeAllerDehors);


                    Position DirectionDuJoueur = null;
                    // With more than one path point, facing follows the centre of the cell at
                    // index Count - 2, and the Count > 1 test keeps that index at zero or above.
                    // Otherwise the player faces the target directly.
                    if (req.JoueurConcerne.PathFinderObjet != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                    {
                        DirectionDuJoueur = Position_Utils.RetournerLeCentreDUneCase(req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X, req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);

                    }
                    else
                    {
                        DirectionDuJoueur = new Position(PositionAAtteindre);
                    }

                    req.JoueurConcerne.AjouterPosition(prochainePosition, DirectionDuJoueur, this);

                    // The ball is derived from the same prochainePosition, with the side taken
                    // from Score.IsDroite, so it moves with the player on this tick.
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(prochainePosition, req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);

                    // Fatigue is charged on the distance between the position held before this
                    // tick and the new one.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, prochainePosition));

                    // Counted only on ticks where the player moves; the 15-tick window for
                    // ball-loss checks is measured against this counter.
                    this.NombreIterations++;

                    // The move ends when the new position is within 0.2 of the target and no
                    // earlier action exists, or when a shot is forced. Because of the ||, the time
                    // check runs only when the target is not yet reached.
                    if ((Position_Utils.IsPositionAcceptable(PositionAAtteindre, prochainePosition, 0.2)
                        && req.Parent.ActionPrecedente == null)
                        || ChangerDObjectifSurLaProchaineAction(req, rep, 0.0, 1))
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }



            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }



        /// <summary>
        /// Resolves the whole move in one call. duree_action_avant is the number of ticks already
        /// used before this element and is converted to ms. duree_de_l_action_en_ticks comes in as
        /// the planned duration and is rewritten when the move is interrupted or cut short by the
        /// clocks.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                double duree_avant_en_ms = (double)duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;
                // A defensive foul or interception is tested before ball loss. The ball-loss
                // window is capped at 15 ticks, and the injury check uses a window of 3. Each call
                // reassigns rep.
                if (req.Parent.ActionPrecedente != null
                    || (rep = EstCeQueJeSubisUneFauteDefensiveOuUneInterception(req, rep, VitesseDeDeplacement, PositionAAtteindre, duree_avant_en_ms, duree_de_l_action_en_ticks)).ActionPrecedente != null
                   || (NombreIterations < 15 && (rep = EstCeQueJePerdsLaBalle(req, rep, duree_avant_en_ms, duree_de_l_action_en_ticks > 15 ? 15 : duree_de_l_action_en_ticks)).ActionPrecedente != null)
                    || (rep = EstCeQueJeMeBlesse(req, rep, VitesseDeDeplacement, duree_avant_en_ms, 3)).ActionPrecedente != null)
                {
                    if (rep.ActionPrecedente != null && duree_de_l_action_en_ticks > 1)
                    {
                        // An interruption lands on a random tick: with Random-style bounds,
                        // Next(1, n + 1) gives 1 to n inclusive, so with n = 8 the element lasts
                        // between 1 and 8 ticks.
                        duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);
                    }
                    // Only the ball is placed on this path; no new player position is added.
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    /// AVANT
                    /// ------
                    Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                    /// PENDANT
                    /// -------

                    double tempsRestantAvantFinMi_i = Math.Min((req.Parent.Score.QuartTempsTime - duree_avant_en_ms - 1400.0), (req.Parent.Score.Horloge24 - duree_avant_en_ms - 1400.0));
                    // The limit keeps 1400 ms in reserve on whichever clock runs out first.
                    // Example: QuartTempsTime 10000, Horloge24 4000 and 600 ms already used give
                    // min(8000, 2000) = 2000 ms, which is then converted to ticks with
                    // Convert.ToInt32 rounding to nearest.
                    int nombreDElementsJusquaLaFinDeLaMi_i = Convert.ToInt32(tempsRestantAvantFinMi_i / Systemes_CONSTANTES.INTERVAL_TICK);

                    Position prochainePosition = null;
                    // When the clock runs and the move would outlast the remaining time, the
                    // player stops part way along the estimated path instead of reaching the
                    // target.
                    if (nombreDElementsJusquaLaFinDeLaMi_i < duree_de_l_action_en_ticks && req.Parent.Score.IsTempsDefileActuellement)
                    {
                        // A remaining time at or below zero is clamped so that index 0 of the
                        // estimated path is used.
                        if (tempsRestantAvantFinMi_i <= 0)
                        {
                            tempsRestantAvantFinMi_i = 1;
                            nombreDElementsJusquaLaFinDeLaMi_i = 0;
                        }
                        duree_de_l_action_en_ticks = Convert.ToInt32(tempsRestantAvantFinMi_i / Systemes_CONSTANTES.INTERVAL_TICK);

                        // The estimate starts from the current position, and the entry at
                        // nombreDElementsJusquaLaFinDeLaMi_i is where time runs out. The code
                        // falls back to the last point when the path is shorter, and to the
                        // current position when the path is empty.
                        List<double>[] pseEst = PositionsEstimees(req.JoueurConcerne.GetLastPosition());
                        if (pseEst[0].Count > nombreDElementsJusquaLaFinDeLaMi_i)
                        {
                            prochainePosition = new Position(pseEst[0][nombreDElementsJusquaLaFinDeLaMi_i], pseEst[1][nombreDElementsJusquaLaFinDeLaMi_i]);
                        }
                        else if (pseEst[0].Count > 0)
                        {
                            prochainePosition = new Position(pseEst[0][pseEst[0].Count - 1], pseEst[1][pseEst[1].Count - 1]);
                        }
                        else
                        {
                            prochainePosition = req.JoueurConcerne.GetLastPosition();
                        }
                    }
                    else
                    {
                        prochainePosition = this.PositionAAtteindre;
                    }



                    // Facing is always the target on this path, without consulting the path
                    // finder.
                    Position DirectionDuJoueur = new Position(PositionAAtteindre);

                    req.JoueurConcerne.AjouterPosition(prochainePosition, DirectionDuJoueur, this);
                    // Unlike the tick path, the ball is set directly on prochainePosition rather
                    // than through GetPositionBalleFromJoueur.
                    req.Parent.BallonDuMatch.AjouterPosition(prochainePosition, 0.7, 0, false, req.JoueurConcerne.Representation3D);

                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, prochainePosition));

                    // When a shot is forced, the duration is cut so that 1500 ms remain on the 24
                    // clock, or failing that on the quarter clock; otherwise it becomes a random
                    // value below n. Example: Horloge24 4000, 1000 ms used and 2000 ms planned
                    // give 1000 < 1500, so the new duration is 1500 ms worth of ticks. A result of
                    // 0 or less becomes 1.
                    if (ChangerDObjectifSurLaProchaineAction(req, rep, duree_avant_en_ms, duree_de_l_action_en_ticks))
                    {
                        double dureeRestanteApresCetteAction = Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks;
                        if (req.Parent.Score.Horloge24 - duree_avant_en_ms - dureeRestanteApresCetteAction < 1500)
                        {
                            duree_de_l_action_en_ticks = Convert.ToInt32((req.Parent.Score.Horloge24 - duree_avant_en_ms - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                        }
                        else if (req.Parent.Score.QuartTempsTime - duree_avant_en_ms - dureeRestanteApresCetteAction < 1500)
                        {
                            duree_de_l_action_en_ticks = Convert.ToInt32((req.Parent.Score.QuartTempsTime - duree_avant_en_ms - 1500) / Systemes_CONSTANTES.INTERVAL_TICK);
                        }
                        else if (duree_de_l_action_en_ticks > 1)
                        {
                            duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(0, duree_de_l_action_en_ticks);
                        }

                        if (duree_de_l_action_en_ticks <= 0)
                        {
                            duree_de_l_action_en_ticks = 1;
                        }
                    }
                    // Outside an interruption this path always reports the target as reached,
                    // including when the clocks stopped the player short.
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }


            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());

            }

            return rep;
        }

        /// <summary>
        /// The display name comes from the localisation resources.
        /// </summary>
        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_11");
        }

        public override bool EstCeQuIlYaUnDeplacementDansLAction
        {
            get
            {
                return true;
            }
        }

        public override bool DoitPossederLaBalle
        {
            get
            {
                return true;
            }
        }

        public override int ValeurInteger
        {
            get { return 2; }
        }

        /// <summary>
        /// A speed code rather than a speed: GetVitesseMs and GetNormeDeplacement convert it, it is
        /// compared with the DEPLACEMENT_* constants, and it indexes Bruitage.DRIBBLES.
        /// </summary>
        [XmlElement("vd7583")]
        public byte VitesseDeDeplacement
        {
            get;
            set;
        }

        [XmlElement("paa7836")]
        public Position PositionAAtteindre
        {
            get;
            set;
        }

        /// <summary>
        /// Passed to GetPositionDeplacement on each tick; the fast path goes straight to the target
        /// without it.
        /// </summary>
        [XmlElement("deh4567")]
        public bool PuisJeAllerDehors
        {
            get;
            set;
        }
        /// <summary>
        /// Utilisé pour estimer les mesures de déplacements
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Builds parallel lists, X in res[0] and Y in res[1], with one point per tick along
            // the straight line to the target. On an exception, the points built so far are
            // returned.
            List<double>[] res = new List<double>[2];
            res[0] = new List<double>();
            res[1] = new List<double>();

            try
            {
                // The count comes from DureeElementEnTicks, which includes the bring-up boost,
                // while the step length below uses the speed code alone.
                int nombreDeTours = DureeElementEnTicks(_positionInitiale);
                double x2 = PositionAAtteindre.X;
                double y2 = PositionAAtteindre.Y;
                double x1 = _positionInitiale.X;
                double y1 = _positionInitiale.Y;


                double normeDeplacement = Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement);
                double deltaY = y2 - y1;
                double deltaX = x2 - x1;
                double coef = 0.0;
                // coef is 0 for vertical and horizontal moves. The vertical case is handled by the
                // deltaX == 0 branch, and the horizontal one yields y = constante = y1.
                if (deltaX == 0 || deltaY == 0)
                {
                    coef = 0.0;
                }
                else
                {
                    coef = deltaY / deltaX;
                }
                double constante = y1 - (coef * x1);
                double x = 0.0;
                double y = 0.0;
                double xprev = 0.0;
                double yprev = 0.0;

                // y = coef * x + constante

                double div = 1.0 + coef * coef;
                // div is the X step that makes each step along the line one normeDeplacement long.
                // Example: from (0,0) to (3,4) with a norm of 0.5, coef is 4/3 and sqrt(1 + 16/9)
                // = 5/3, so X grows by 0.3 and Y by 0.4 per tick, which is a 0.5 step.
                div = Math.Sqrt(div);
                div = normeDeplacement / div;
                // Because the tick count is rounded up, the last point can lie up to one step
                // beyond the target; a zero distance gives empty lists.
                for (int i = 1; i <= nombreDeTours; i++)
                {
                    if (i == 1)
                    {
                        xprev = x1;
                        yprev = y1;
                    }
                    else
                    {
                        xprev = x;
                        yprev = y;
                    }


                    // The branch follows the sign of deltaX: x2 > x1 reaches the last branch, and
                    // x2 == x1 reaches the vertical one.
                    if (x2 < x1) // vers la gauche
                    {
                        x = xprev - div;
                        y = coef * x + constante;
                    }
                    else if (deltaX == 0) // alignés
                    {
                        x = xprev;
                        if (y2 > y1) // vers le haut
                        {
                            y = yprev + div;
                        }
                        else // vers le bas
                        {
                            y = yprev - div;
                        }
                    }
                    else // vers la droite
                    {
                        x = xprev + div;
                        y = coef * x + constante;
                    }


                    res[0].Add(x);
                    res[1].Add(y);
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return res;
        }

        /// <summary>
        /// Ticks needed at this speed, rounded up. Example: a distance of 5 with a norm of 0.5 per
        /// tick takes Ceiling(10) = 10 ticks, and 5.1 takes 11.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            double vitesseMS = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
            if (this.VitesseDeDeplacement == Systemes_CONSTANTES.DEPLACEMENT_LENT && this.IsMonteeDeBalle)
            {
                vitesseMS += augmentation_marche_montee_balle;
            }
            double normeDeplacement = Systemes_CONSTANTES.GetNormeDeplacement(vitesseMS);
            double x2 = PositionAAtteindre.X;
            double y2 = PositionAAtteindre.Y;
            double x1 = _positionInitiale.X;
            double y1 = _positionInitiale.Y;
            double powXs = (x2 - x1) * (x2 - x1);
            double powYs = (y2 - y1) * (y2 - y1);
            return Convert.ToInt32(Math.Ceiling(Math.Sqrt(powXs + powYs) / normeDeplacement));
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: value fields such as _isRightHanded are
        /// duplicated, but PositionAAtteindre stays the same object in both instances.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            DeplacementOffensifAvecBallon res = (DeplacementOffensifAvecBallon)this.MemberwiseClone();
            return res;
        }

        public override string GetCommentaire(ReqCommentaire req)
        {
            // Next(1, 21) picks a key suffix from 1 to 20, and each '#' in the text is replaced by
            // the player's name.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(1, 21)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }


        /// <summary>
        /// Si le joueur ne se trouve pas dans les temps impartis, il arrete ce qu'il fait et tente un tir dans ses pieds pour qu'on puisse quand même rejouer dans le temps imparti
        /// </summary>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
        {
            bool res = false;
            try
            {
                // Total time in ms of the ticks this element is expected to take.
                double dureeDeTousLesElementsEnActuAvantie = (Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel_en_ticks);

                // Example: Horloge24 5000, 1000 ms used before and 3000 ms planned give 1000 <
                // 1500 while 4000 > 400, so a shot is forced. With 400 ms or less left before the
                // element, nothing happens. The test applies only while time is running.
                if (req.Parent.Score.IsTempsDefileActuellement &&
                    ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - dureeDeTousLesElementsEnActuAvantie < 1500 && req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms > 400)
                    || (req.Parent.Score.Horloge24 - duree_action_avant_en_ms - dureeDeTousLesElementsEnActuAvantie < 1500 && req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 400)))
                {
                    // SupprimerTousLesObjectifsSuivants runs before the shot objective is added,
                    // so the new shot is not among what it removes.
                    req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);
                    Tir tirDeSecours = new Tir();
                    tirDeSecours.UnCommentaireEstIlPossible = true;
                    ObjectifARealiser oa_secours = new ObjectifARealiser();
                    oa_secours.ElementDESystemeAAccomplir = tirDeSecours;
                    oa_secours.EstAtteint = false;
                    req.JoueurConcerne.AjouterObjectifARealiser(oa_secours);


                    res = true;
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return res;

        }

        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails anim = null;
            float pourcentageMusculaire = 0;
            Position regard = new Position();
            try
            {
                // The default facing is the one stored for this tick; only the slow inside case
                // below overrides it.
                regard = new Position(humain.GetEtatFromTicks(match_en_cours).PositionQueJeRegarde);
                double vitesseMS = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                // Slow moves inside use a back-pivot dribble, where slow means up to 1 above the
                // slow speed, so the bring-up boost still counts. Since this branch is tested
                // first, the slow branches below apply only outside.
                if (vitesseMS <= Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT) + 1
                    && matchParent.EstCeQueLeJoueurEstALInterieur(humain.GetPositionFromTicks(match_en_cours), matchParent.Score.IsDroite))
                {
                   bool isDroite = matchParent.Score.IsDroite;
                    Position posCible = matchParent.GetPositionCible(isDroite);
                    Position posActuelle = humain.GetPositionFromTicks(match_en_cours);

                    double coef = 0.0;
                    // The slope is left at 0 when the two X values are equal, so a vertical line
                    // never divides by zero.
                    if (posCible.X != posActuelle.X)
                    {
                        coef = (posCible.Y - posActuelle.Y) / (posCible.X - posActuelle.X);
                    }
                    double constante = posActuelle.Y - (coef * posActuelle.X);

                    if (isDroite)
                    {
                        // The player looks 10 units along X on the line through his position and
                        // the target: toward lower X when isDroite, higher X otherwise. Example:
                        // at (20, 5) with the target at (25, 5) and isDroite false, the facing
                        // point is (30, 5).
                        regard = new Position(posActuelle.X - 10.0, ((posActuelle.X - 10.0) * coef) + constante);
                    }
                    else
                    {
                        regard = new Position(posActuelle.X + 10.0, ((posActuelle.X + 10.0) * coef) + constante);
                    }

                    // The dribbling hand depends on which side of the target's Y the destination
                    // lies, mirrored between the two court directions.
                    if (isDroite && this.PositionAAtteindre.Y > posCible.Y ||
                        !isDroite && this.PositionAAtteindre.Y < posCible.Y )
                    {
                        anim = Representations_CONSTANTES.DribbleArrierePivotMainGauche;
                    }
                    else
                    {
                        anim = Representations_CONSTANTES.DribbleArrierePivotMainDroite;
                    }
                    pourcentageMusculaire = 1;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT) && !this.IsMonteeDeBalle)
                {
                    // From here each branch matches one exact speed value. A speed that matches
                    // none leaves anim null and the intensity at 0. The intensity is the speed
                    // divided by a per-branch divisor.
                    anim = this._isRightHanded ? Representations_CONSTANTES.MarcheAvecBallon_R : Representations_CONSTANTES.MarcheAvecBallon_L;
                    pourcentageMusculaire = (float)vitesseMS / 1.5f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT) && this.IsMonteeDeBalle)
                {
                    anim = this._isRightHanded ? Representations_CONSTANTES.CourseLenteAvecBallon_R : Representations_CONSTANTES.CourseLenteAvecBallon_L;
                    // The bring-up boost is added before dividing, so it raises the intensity as
                    // well as switching to the slow-run animation.
                    pourcentageMusculaire = (float)(vitesseMS + augmentation_marche_montee_balle) / 2.0f;
                }

                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT_PLUS))
                {
                 
                    anim = this._isRightHanded ? Representations_CONSTANTES.CourseLenteAvecBallon_R : Representations_CONSTANTES.CourseLenteAvecBallon_L;
                    pourcentageMusculaire = (float)vitesseMS / 2.0f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL))
                {
                    anim = this._isRightHanded ? Representations_CONSTANTES.CourseNormaleAvecBallon_R : Representations_CONSTANTES.CourseNormaleAvecBallon_L;
                    pourcentageMusculaire = (float)vitesseMS / 3.2f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL_PLUS))
                {
                    anim = this._isRightHanded ? Representations_CONSTANTES.CourseNormaleAvecBallon_R : Representations_CONSTANTES.CourseNormaleAvecBallon_L;
                    pourcentageMusculaire = (float)vitesseMS / 4.8f;
                }

                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_RAPIDE))
                {
                    anim = this._isRightHanded ? Representations_CONSTANTES.CourseRapideAvecBallon_R : Representations_CONSTANTES.CourseRapideAvecBallon_L;
                    pourcentageMusculaire = (float)vitesseMS / 6.1f;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return new AnimationToDisplay(anim, pourcentageMusculaire, regard);
        }


    }
}
