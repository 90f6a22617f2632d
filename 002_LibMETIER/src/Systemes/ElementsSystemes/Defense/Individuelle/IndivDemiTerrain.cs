/*
 * Moves a man-to-man defender once per simulation tick, in either a detailed mode or a fast mode,
 * and returns the response built by the base class. The detailed path first lets the base class
 * try a foul and then an interception; only when neither happens does DeplaceMoiPourDefendre
 * compute a spot and pick an animation from the attacker's current action. Inside the attacking
 * half court the spot is a shifted point between the basket and the reference position. Outside
 * it, the defender heads for a point a safety distance short of where the attacker is going. The
 * fast path uses the same geometry but picks no animation and skips the foul and interception
 * checks.
 */
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Players;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Individuelle
{
    public class IndivDemiTerrain : DefenseIndividuelle
    {
        public IndivDemiTerrain() : base()
        {
        }

        /// <summary>
        /// Runs one detailed tick for the defender. The base response is built first so that the
        /// foul and interception checks can replace it.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(
            ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot((ReqFaitTonBoulot)req);

            try
            {
                Position positionInitialeDeLaPersonneConcernee =
                    req.JoueurConcerne.GetLastPosition();

                // The conditions short-circuit in order, so the interception check runs only when
                // neither a previous action nor a foul has set ActionPrecedente; rep is reassigned
                // by whichever check runs. In any of these cases the player just repeats their
                // last state this tick.
                if (
                    req.Parent.ActionPrecedente != null
                    || (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null
                    || (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(
                    req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // The base speed is jogging, raised to VITESSE_TROTTINE_VS when the defender's
                    // team is set to foul directly.
                    _vitesse = Systemes_CONSTANTES
                        .GetVitesseMs(
                        Players_CONSTANTES.JOGGING_HUMAIN);

                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne]
                        .FaireUneFauteDirectement == true)
                    {
                        _vitesse = Systemes_CONSTANTES
                            .GetVitesseMs(
                            Players_CONSTANTES.VITESSE_TROTTINE_VS);
                    }

                    Position position = DeplaceMoiPourDefendre(req);
                    // The movement target is the player's new spot, and the basket passed
                    // alongside is the one for the opposite side (!IsDroite) of the basket used in
                    // DeplaceMoiPourDefendre.
                    req.JoueurConcerne.AjouterPosition(position,
                        req.Parent.GetPositionCible(
                        !req.Parent.Score.IsDroite), this);

                    NombreIterations++;

                    // Fatigue is proportional to the straight-line distance between the position
                    // at the start of the tick and the new one.
                    FatiguerLeJoueur(
                        req,
                        Position.RetourneDistanceEntreDeuxPositions(
                        positionInitialeDeLaPersonneConcernee,
                        position));
                }

            }
            catch (Exception e)
            {
                // Exceptions are logged and rep is still returned, so the caller sees whatever
                // state the response reached before the failure.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Fast-mode tick: moves only when no previous action is pending. It does no foul or
        /// interception test and does not touch NombreIterations.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(
            ReqFaitTonBoulot reqFaitTonBoulot,
            int duree_action_avant,
            ref int duree_de_l_action_en_ticks) 
        {
            ReqFaitTonBoulotJoueur reqFaitTonBoulotJoueur = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur repFaitTonBoulotJoueur =
                (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(
                reqFaitTonBoulotJoueur, duree_action_avant,
                ref duree_de_l_action_en_ticks);

            try
            {
                Position positionInitialeDeLaPersonneConcernee =
                    reqFaitTonBoulotJoueur.JoueurConcerne.GetLastPosition();

                if (reqFaitTonBoulotJoueur.Parent.ActionPrecedente == null)
                {
                    Position position = DeplaceMoiPourDefendreRapidement(reqFaitTonBoulotJoueur);
                    // The same position is passed both as the new spot and as the second argument,
                    // unlike the detailed tick, which passes a basket there.
                    reqFaitTonBoulotJoueur.JoueurConcerne.AjouterPosition(position, position, this);
                    FatiguerLeJoueur(reqFaitTonBoulotJoueur,
                        Position.RetourneDistanceEntreDeuxPositions(
                        positionInitialeDeLaPersonneConcernee,
                        position));
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repFaitTonBoulotJoueur;
        }

        /// <summary>
        /// Returns the defender's new spot and, as a side effect, selects the animation to play; it
        /// returns null if an exception is logged.
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(
            ReqFaitTonBoulotJoueur req)
        {
            Position _position = null;

            try
            {
                #region condition faire une faute
                RapprocheMoiPourFaireFaute(req);
                #endregion

                #region condition jobject is null
                if (_position != null)
                {
                    _position = Position_Utils.GetPositionDeplacement(req, _position,
                        Systemes_CONSTANTES.GetVitesseMs(Players_CONSTANTES.VITESSE_TROTTINE_VS), true);
                }
                else
                {
                    // Every distance and shift below is measured from this reference position
                    // relative to the basket chosen by Score.IsDroite.
                    Position positionDeReference = GetPositionDeReference(req);

                    #region déclaration des variables
                    FondamentalBasket action = GetActionDeLAttaquant(req);

                    Position positionPersonneConcernee =
                        req.retournerPersonneConcernee().GetLastPosition();

                    // This defaults to the defender's current spot, so an attacker action that
                    // matches none of the branches below leaves the defender standing still.
                    Position calculPosition = positionPersonneConcernee;

                    bool isDroite = req.Parent.Score.IsDroite;
                    Position positionCible = req.Parent.GetPositionCible(isDroite);
                    double distanceDefensePanier = Position.RetourneDistanceEntreDeuxPositions(positionDeReference,
                        positionCible);
                    #endregion

                    // The defender plays tight only while the reference position is inside the
                    // opposing team's offensive half, tested with a margin of 2.
                    if (Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse,
                        positionDeReference, 2))
                    {
                        #region application des directions et du delta
                        // The shift length is the intensity norm scaled by a coefficient of the
                        // reference-to-basket distance, so the gap changes with how far the play
                        // is from the basket.
                        Position positionApresDelta = Position.DecalerPositionSelonNorme(positionCible,
                            positionDeReference, GetNormeSelonIntensite(req) *
                            GetCoefficientDistanceCercle(distanceDefensePanier), isDroite);
                        #endregion

                        #region choix de l'animation, etc... en fonction de l'action possédé par le joueur
                        // The attacker's action decides the reaction: if they are moving with the
                        // ball or driving, the defender always follows; if they hold the ball,
                        // receive it or shoot, the defender stays unless the target is out of
                        // tolerance.
                        if (action is FondamentalOffensif &&
                            ((FondamentalOffensif)action).DoitPossederLaBalle == true)
                        {
                            if (action is DeplacementOffensifAvecBallon ||
                                action is Penetration)
                            {
                                calculPosition = ChoisirAnimationDeDeplacement(
                                    positionPersonneConcernee, positionDeReference, action,
                                    positionApresDelta, positionCible, isDroite, req);
                            }
                            else if (action is AttendreAvecBallon ||
                                action is ReceptionPasse || action is ReceptionPasseArbitre ||
                                    action is Tir)
                            {
                                // A tolerance of 0.15 applies against a ball holder; if the
                                // shifted point is that close, the defender stays put and plays a
                                // waiting animation instead of making a tiny step.
                                if (Position_Utils.IsPositionAcceptable(
                                    positionApresDelta, positionPersonneConcernee, 0.15))
                                {
                                    calculPosition = new Position(positionPersonneConcernee);
                                    ChoisirAnimationDAttente(
                                        req.Parent, positionApresDelta, positionDeReference, isDroite);
                                }
                                else
                                {
                                    calculPosition = ChoisirAnimationDeDeplacement(
                                        positionPersonneConcernee, positionDeReference, action,
                                        positionApresDelta, positionCible, isDroite, req);
                                }
                            }
                        }
                        else if (action is DeplacementOffensifSansBallon)
                        {
                            calculPosition = ChoisirAnimationDeDeplacement(
                                positionPersonneConcernee, positionDeReference, action,
                                positionApresDelta, positionCible, isDroite, req);
                        }
                        else if (action is AttendreSansBallon ||
                            action is Passe || action is PasseAArbitre ||
                            action is FaireEcran)
                        {
                            // Off-ball actions use a looser tolerance of 0.2, so the defender
                            // stays still over a wider range than against a ball holder.
                            if (Position_Utils.IsPositionAcceptable(
                                positionApresDelta, positionPersonneConcernee, 0.2))
                            {
                                calculPosition = new Position(positionPersonneConcernee);
                                ChoisirAnimationDAttente(
                                    req.Parent, positionApresDelta, positionDeReference, isDroite);
                            }
                            else
                            {
                                calculPosition = ChoisirAnimationDeDeplacement(
                                    positionPersonneConcernee, positionDeReference, action,
                                    positionApresDelta, positionCible, isDroite, req);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // Outside the half court the defender keeps a safety gap from the
                        // destination point: 5.25, or 3.5 when JoueurSurLequelJeDefend is 4 or
                        // more.
                        double distanceSafetyCercle = 3.25 + 2;

                        if (JoueurSurLequelJeDefend >= 4)
                            distanceSafetyCercle = 2.5 + 1;

                        // The target is the attacker's movement destination and speed when they
                        // are moving, with or without the ball; otherwise it is the reference
                        // position at jogging speed.
                        Position positionAAtteindreSelonAction = positionDeReference;
                        byte vitesseDeDeplacement = Players_CONSTANTES.JOGGING_HUMAIN;

                        if (action is DeplacementOffensifAvecBallon)
                        {
                            vitesseDeDeplacement = ((DeplacementOffensifAvecBallon)action).VitesseDeDeplacement;
                            positionAAtteindreSelonAction = ((DeplacementOffensifAvecBallon)action).PositionAAtteindre;
                        }
                        else if (action is DeplacementOffensifSansBallon)
                        {
                            vitesseDeDeplacement = ((DeplacementOffensifSansBallon)action).VitesseDeDeplacement;
                            positionAAtteindreSelonAction = ((DeplacementOffensifSansBallon)action).PositionAAtteindre;
                        }

                        #region vitesse du joueur au minimum à la vitesse du joggleur
                        // The speed is floored at jogging, so a slower attacker never makes the
                        // defender move slower than that.
                        if (vitesseDeDeplacement < Players_CONSTANTES.JOGGING_HUMAIN)
                        {
                            vitesseDeDeplacement = Players_CONSTANTES.JOGGING_HUMAIN;
                        }
                        #endregion

                        double distanceDefense = distanceSafetyCercle;
                        // Example: if the destination is 20 from the basket and the gap is 5.25,
                        // the shift passed on is 14.75, which places the defender 5.25 short of
                        // the destination along the basket line.
                        double distanceDefensePanierAction = Position.RetourneDistanceEntreDeuxPositions(positionAAtteindreSelonAction,
                        positionCible) - distanceDefense;

                        Position positionAAdopter = Position.DecalerPositionSelonNorme(positionCible,
                            positionAAtteindreSelonAction, distanceDefensePanierAction, isDroite);
                        
                        // This steps from the current spot toward positionAAdopter at the chosen
                        // speed instead of jumping there.
                        calculPosition = Position_Utils.GetPositionDeplacement(req, positionAAdopter,
                            Systemes_CONSTANTES.GetVitesseMs(vitesseDeDeplacement), true);

                        // If the target is more than 0.2 away, the movement animation at the
                        // chosen speed toward the basket is played; otherwise the step just
                        // computed is discarded and the defender holds position facing the
                        // reference.
                        if (!Position_Utils.IsPositionAcceptable(positionAAdopter,
                            positionPersonneConcernee, 0.2))
                        {
                            ChoisirAnimationDeDeplacement(Systemes_CONSTANTES.GetVitesseMs(vitesseDeDeplacement), positionCible);
                        }
                        else
                        {
                            calculPosition = positionPersonneConcernee;
                            MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef,
                                positionDeReference, 1);
                        }
                    }

                    // A new Position is created so the returned value is not the same object as
                    // the attacker's action position or the defender's last position.
                    _position = new Position(calculPosition);
                }
                #endregion
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return _position;
        }

        /// <summary>
        /// Fast-mode version of the geometry above. It picks no animation, and outside the half
        /// court it keeps the safety gap from the reference position rather than from the
        /// attacker's destination.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position _position = null;

            try
            {
                #region condition faire une faute
                RapprocheMoiPourFaireFaute(req);
                #endregion

                #region condition jobject is null
                if (_position == null)
                {
                    Position positionDeReference = GetPositionDeReference(req);

                    #region déclaration des variables
                    Position positionApresDelta = null;
                    bool isDroite = req.Parent.Score.IsDroite;
                    Position positionCible = req.Parent.GetPositionCible(isDroite);
                    double distanceDefensePanier = Position.RetourneDistanceEntreDeuxPositions(positionDeReference,
                        positionCible);
                    #endregion

                    if (Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse,
                        positionDeReference, 2))
                    {
                        #region application des directions et du delta
                        positionApresDelta = Position.DecalerPositionSelonNorme(positionCible,
                            positionDeReference, GetNormeSelonIntensite(req) *
                            GetCoefficientDistanceCercle(distanceDefensePanier), isDroite);
                        #endregion
                    }
                    else
                    {
                        double distanceSafetyCercle = 3.25 + 2;

                        if (JoueurSurLequelJeDefend >= 4)
                            distanceSafetyCercle = 2.5 + 1;

                        double distanceDefense = distanceSafetyCercle;
                        // Example: with the reference 12 from the basket and a gap of 3.5, the
                        // shift passed on is 8.5.
                        double distanceDefensePanier2 = Position.RetourneDistanceEntreDeuxPositions(positionDeReference,
                        positionCible) - distanceDefense;

                        positionApresDelta = Position.DecalerPositionSelonNorme(positionCible,
                            positionDeReference, distanceDefensePanier2, isDroite);
                    }

                    _position = positionApresDelta;
                }
                #endregion
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return _position;
        }

        /// <summary>
        /// Identifies this defense style as 0; the full-court variant returns 1.
        /// </summary>
        public override int TypeDeDefense()
        {
            return 0;
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy, so reference-typed fields are shared with the
        /// original.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (IndivDemiTerrain)this.MemberwiseClone();
        }
    }
}
