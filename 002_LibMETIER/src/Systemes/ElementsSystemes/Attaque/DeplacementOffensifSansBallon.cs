/*
 * Moves a player without the ball toward PositionAAtteindre, one step per FaisTonBoulot call or in
 * a single jump through FaisTonBoulotRapidement. Apart from an action already pending on the
 * parent, the only interruption checked is injury. There is no ball placement, no ball-loss check
 * and no time-limit shot. Each completed step records position and facing, charges fatigue for the
 * distance, and ends the element once the target is within 0.2. PositionsEstimees and
 * DureeElementEnTicks derive the per-tick path and its tick count from VitesseDeDeplacement.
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
    [XmlRoot("DeplacementOffensifSansBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class DeplacementOffensifSansBallon : FondamentalOffensif
    {

        /// <summary>
        /// SERVICE
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Both casts sit before the try block, so a request of another type throws to the
            // caller.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            // Injury is checked only when no earlier action exists; the call reassigns rep, whose
            // ActionPrecedente then selects the branch.
            try
            {

                /// AVANT
                /// ------
                Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                /// PENDANT
                /// -------
                if (req.Parent.ActionPrecedente != null
                    || (rep = EstCeQueJeMeBlesse(req, rep, VitesseDeDeplacement, 0.0, 1)).ActionPrecedente != null)
                {
                    // An interrupted tick re-adds the last state, so the player stays in place.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // VitesseDeDeplacement itself is passed here, where the ball-carrier move
                    // passes its converted speed with any bring-up boost.
                    Position prochainePosition = Position_Utils.GetPositionDeplacement(req, PositionAAtteindre, VitesseDeDeplacement, false, this.PuisJeAllerDehors);

                    Position DirectionDuJoueur = null;
                    // Facing follows the cell at index Count - 2 when the path has more than one
                    // point, with the list also checked for null; otherwise it is the target.
                    if (req.JoueurConcerne.PathFinderObjet != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 1)
                    {
                        DirectionDuJoueur = Position_Utils.RetournerLeCentreDUneCase(req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].X, req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 2].Y);
                    }
                    else
                    {
                        DirectionDuJoueur = new Position(PositionAAtteindre);
                    }

                    req.JoueurConcerne.AjouterPosition(prochainePosition, DirectionDuJoueur, this);
                    // Fatigue uses the distance from the position held before this tick.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, prochainePosition));
                    // Counts moving ticks only; interrupted ticks leave it unchanged.
                    this.NombreIterations++;

                    // The element ends only on distance, within 0.2 and with no earlier action;
                    // this class never forces a change of objective.
                    if (Position_Utils.IsPositionAcceptable(PositionAAtteindre, prochainePosition, 0.2)
                    && req.Parent.ActionPrecedente == null)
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
        /// Either the move is interrupted and the duration shrinks to a random value, or the player
        /// is placed on the target at once and the element ends. No clock limit is applied on this
        /// path.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // The ticks used before are converted to ms and rounded to an int before the
                // injury check, which uses a window of 3.
                if (req.Parent.ActionPrecedente != null
                    || (rep = EstCeQueJeMeBlesse(req, rep, VitesseDeDeplacement, Convert.ToInt32((double)duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK), 3)).ActionPrecedente != null)
                {
                    if (rep.ActionPrecedente != null && duree_de_l_action_en_ticks > 1)
                    {
                        // With Random-style bounds, n = 5 yields 1 to 5 ticks, so an interrupted
                        // element still lasts at least one tick.
                        duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(1, duree_de_l_action_en_ticks + 1);
                    }
                }
                else
                {
                    Position positionActuelle = req.JoueurConcerne.GetLastPosition();

                    Position prochainePosition = PositionAAtteindre;
                    // The target serves as both position and facing point, and the fatigue below
                    // is charged on the full straight-line distance.
                    req.JoueurConcerne.AjouterPosition(PositionAAtteindre, prochainePosition, this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, PositionAAtteindre));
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
                return false;



            }
        }

        public override int ValeurInteger
        {
            get { return 11; }
        }

        /// <summary>
        /// A speed code converted by GetVitesseMs and GetNormeDeplacement and compared with the
        /// DEPLACEMENT_* constants in GetAnimationAssociee.
        /// </summary>
        [XmlElement("vd4537")]
        public byte VitesseDeDeplacement
        {
            get;
            set;
        }

        [XmlElement("paa453")]
        public Position PositionAAtteindre
        {
            get;
            set;
        }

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
            // Parallel X and Y lists with one point per tick on the straight line to the target.
            // They are empty for a zero distance and partial if an exception is logged.
            List<double>[] res = new List<double>[2];
            res[0] = new List<double>();
            res[1] = new List<double>();

            try
            {
                int nombreDeTours = DureeElementEnTicks(_positionInitiale);
                double x2 = PositionAAtteindre.X;
                double y2 = PositionAAtteindre.Y;
                double x1 = _positionInitiale.X;
                double y1 = _positionInitiale.Y;


                double normeDeplacement = Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement);
                double deltaY = y2 - y1;
                double deltaX = x2 - x1;
                double coef = 0.0;
                // coef stays 0 when the move is vertical or horizontal. The deltaX == 0 branch
                // below handles vertical moves, and horizontal ones keep y at y1.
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
                div = Math.Sqrt(div);
                // div is the X step giving a step of normeDeplacement along the line. Example:
                // from (0,0) to (-6,8) with a norm of 1, coef is -4/3 and sqrt(1 + 16/9) = 5/3, so
                // div is 0.6. The left branch then moves X by -0.6 and Y by +0.8 each tick.
                div = normeDeplacement / div;
                // The rounded-up tick count can put the final point up to one step past the
                // target.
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
        /// Distance divided by the per-tick norm, rounded up, with no bring-up boost. Example: a
        /// distance of 3 with a norm of 0.4 gives Ceiling(7.5) = 8 ticks.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            double normeDeplacement = Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement);
            double x2 = PositionAAtteindre.X;
            double y2 = PositionAAtteindre.Y;
            double x1 = _positionInitiale.X;
            double y1 = _positionInitiale.Y;
            double powXs = (x2 - x1) * (x2 - x1);
            double powYs = (y2 - y1) * (y2 - y1);
            return Convert.ToInt32(Math.Ceiling(Math.Sqrt(powXs + powYs) / normeDeplacement));
        }

        public override FondamentalBasket Clone()
        {
            // Shallow copy: PositionAAtteindre remains the same object in the original and the
            // clone.
            DeplacementOffensifSansBallon res = (DeplacementOffensifSansBallon)this.MemberwiseClone();
            return res;
        }

        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails anim = null;
            float pourcentageMusculaire = 0;
            Position regard = new Position();
            try
            {
                // Facing stays the one stored for the tick; only the animation and its intensity
                // depend on speed.
                regard = new Position(humain.GetEtatFromTicks(match_en_cours).PositionQueJeRegarde);
                double vitesseMS = Systemes_CONSTANTES.GetVitesseMs(this.VitesseDeDeplacement);
                // Each branch matches one exact speed. NORMAL and NORMAL_PLUS share the run
                // animation and differ only by divisor, and a speed matching none leaves anim null
                // with intensity 0.
                if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT))
                {
                    anim = Representations_CONSTANTES.MarcheSansBallon;
                    pourcentageMusculaire = (float)vitesseMS / 1.5f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT_PLUS))
                {
                    anim = Representations_CONSTANTES.CourseLenteSansBallon;
                    pourcentageMusculaire = (float)vitesseMS / 2.0f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL))
                {
                    anim = Representations_CONSTANTES.CourseNormaleSansBallon;
                    pourcentageMusculaire = (float)vitesseMS / 3.2f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL_PLUS))
                {
                    anim = Representations_CONSTANTES.CourseNormaleSansBallon;
                    pourcentageMusculaire = (float)vitesseMS / 4.8f;
                }
                else if (vitesseMS == Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_RAPIDE))
                {
                    anim = Representations_CONSTANTES.CourseRapideSansBallon;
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
