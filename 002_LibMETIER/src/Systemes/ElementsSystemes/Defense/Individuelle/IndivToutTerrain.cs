/*
 * Moves a man-to-man defender who follows the attacker over the whole court, once per tick, in a
 * detailed or a fast mode. The tick methods follow the same path as the half-court defender: the
 * previous action, a foul and an interception are checked in that order, and then the defender
 * moves and gets tired by the distance covered. The difference is in DeplaceMoiPourDefendre and
 * its fast version, which shift from the basket toward the reference position wherever the play
 * is, with no half-court test and no safety-gap branch. The attacker's action still decides
 * whether the defender moves with a movement animation or holds still.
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
    public class IndivToutTerrain : DefenseIndividuelle
    {
        public IndivToutTerrain() : base()
        {
        }

        /// <summary>
        /// Detailed tick; rep starts as the base response and is replaced by the foul or
        /// interception result when one of those checks runs.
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
                
                // Interception is tested only if there is no previous action and no foul; any hit
                // makes the player repeat their last state.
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
                    _vitesse = Systemes_CONSTANTES
                        .GetVitesseMs(
                        Players_CONSTANTES.JOGGING_HUMAIN);

                    // A team set to foul directly raises the defender from jogging to
                    // VITESSE_TROTTINE_VS.
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne]
                        .FaireUneFauteDirectement == true)
                    {
                        _vitesse = Systemes_CONSTANTES
                            .GetVitesseMs(
                            Players_CONSTANTES.VITESSE_TROTTINE_VS);
                    }

                    Position position = DeplaceMoiPourDefendre(req);
                    // The basket passed with the new spot is the one opposite to the side used to
                    // compute that spot.
                    req.JoueurConcerne.AjouterPosition(position,
                        req.Parent.GetPositionCible(
                        !req.Parent.Score.IsDroite), this);

                    NombreIterations++;

                    // Fatigue comes from the distance between the start-of-tick position and the
                    // new spot.
                    FatiguerLeJoueur(
                        req,
                        Position.RetourneDistanceEntreDeuxPositions(
                        positionInitialeDeLaPersonneConcernee,
                        position));
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Fast tick: moves only when no previous action is pending, skips foul and interception
        /// tests and does not count an iteration.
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
                    // The new spot is passed twice, with no separate basket argument.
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
        /// Returns the new spot and selects the animation as a side effect; it returns null if an
        /// exception is logged.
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
                    Position positionDeReference = GetPositionDeReference(req);

                    #region déclaration des variables
                    FondamentalBasket action = GetActionDeLAttaquant(req);

                    Position positionPersonneConcernee =
                        req.retournerPersonneConcernee().GetLastPosition();

                    // This starting value is overwritten by the shift below, so on the full court
                    // an unmatched action leaves the defender on the shifted point, not at their
                    // current spot.
                    Position calculPosition = positionPersonneConcernee;

                    bool isDroite = req.Parent.Score.IsDroite;
                    Position positionCible = req.Parent.GetPositionCible(isDroite);
                    double distanceDefensePanier = Position.RetourneDistanceEntreDeuxPositions(positionDeReference,
                        positionCible);
                    #endregion

                    #region application des directions et du delta
                    // The shift from the basket toward the reference uses the intensity norm times
                    // a coefficient of the reference-to-basket distance, and it applies anywhere
                    // on the court.
                    calculPosition = Position.DecalerPositionSelonNorme(positionCible,
                        positionDeReference, GetNormeSelonIntensite(req) *
                        GetCoefficientDistanceCercle(distanceDefensePanier), isDroite);
                    #endregion
                    
                    #region choix de l'animation, etc... en fonction de l'action possédé par le joueur
                    // If the attacker is moving with the ball or driving, the defender follows; if
                    // they hold the ball, receive it or shoot, the defender holds unless the point
                    // is farther than the tolerance.
                    if (action is FondamentalOffensif &&
                        ((FondamentalOffensif)action).DoitPossederLaBalle == true)
                    {
                        if (action is DeplacementOffensifAvecBallon ||
                            action is Penetration)
                        {
                            calculPosition = ChoisirAnimationDeDeplacement(
                                positionPersonneConcernee, positionDeReference, action,
                                calculPosition, positionCible, isDroite, req);
                        }
                        else if (action is AttendreAvecBallon ||
                            action is ReceptionPasse || action is ReceptionPasseArbitre ||
                                action is Tir)
                        {
                            // The tolerance is 0.1, tighter than the half-court defender's 0.15
                            // and 0.2, so the defender moves for smaller differences.
                            if (Position_Utils.IsPositionAcceptable(calculPosition,
                                positionPersonneConcernee, 0.1))
                            {
                                // Once the defender stays put, calculPosition is reset to their
                                // current spot, and that spot is what the waiting animation
                                // receives.
                                calculPosition = new Position(positionPersonneConcernee);
                                ChoisirAnimationDAttente(
                                    req.Parent, calculPosition, positionDeReference, isDroite);
                            }
                            else
                            {
                                calculPosition = ChoisirAnimationDeDeplacement(
                                    positionPersonneConcernee, positionDeReference, action,
                                    calculPosition, positionCible, isDroite, req);
                            }
                        }
                    }
                    else if (action is DeplacementOffensifSansBallon)
                    {
                        calculPosition = ChoisirAnimationDeDeplacement(
                            positionPersonneConcernee, positionDeReference, action,
                            calculPosition, positionCible, isDroite, req);
                    }
                    else if (action is AttendreSansBallon ||
                        action is Passe || action is PasseAArbitre ||
                        action is FaireEcran)
                    {
                        // Off-ball actions use the same 0.1 tolerance as on-ball ones here.
                        if (Position_Utils.IsPositionAcceptable(calculPosition,
                            positionPersonneConcernee, 0.1))
                        {
                            calculPosition = new Position(positionPersonneConcernee);
                            ChoisirAnimationDAttente(
                                req.Parent, calculPosition, positionDeReference, isDroite);
                        }
                        else
                        {
                            calculPosition = ChoisirAnimationDeDeplacement(
                                positionPersonneConcernee, positionDeReference, action,
                                calculPosition, positionCible, isDroite, req);
                        }
                    }
                    #endregion

                    // A copy is returned so later changes to calculPosition's source objects do
                    // not affect the stored position.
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
        /// Fast-mode geometry: the same shift from the basket toward the reference, with no
        /// animation choice.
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

                    #region application des directions et du delta
                    positionApresDelta = Position.DecalerPositionSelonNorme(positionCible,
                        positionDeReference, GetNormeSelonIntensite(req) *
                        GetCoefficientDistanceCercle(distanceDefensePanier), isDroite);
                    #endregion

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
        /// Identifies this defense style as 1; the half-court variant returns 0.
        /// </summary>
        public override int TypeDeDefense()
        {
            return 1;
        }

        /// <summary>
        /// This is a shallow copy, so reference-typed fields are shared with the original.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (IndivToutTerrain)this.MemberwiseClone();
        }
    }
}
