/*
 * Works out where a zone defender moves on each simulation step and which waiting or running
 * animation goes with that move. Five rectangular zones are stored as static corner arrays, with
 * mirrored copies for the right side, and each defender is kept in the zone chosen by its
 * defensive post. FaisTonBoulot handles the detailed step: a foul or interception takes priority,
 * otherwise it sets running speed, asks DeplaceMoiPourDefendre for a speed-limited target, records
 * it and tires the player by the distance covered. FaisTonBoulotRapidement is the fast path and
 * jumps straight to the point chosen by DeplaceMoiPourDefendreRapidement.
 * CalculerLesLimitesDeZones must run before either path, because the zone lookup reads the static
 * arrays it fills.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    public class Zone23 : DefenseDeZone
    {

        #region Zones de jeu.

        /// <summary>
        /// Left-side zone corners, copied from GetZone1 to GetZone5 by CalculerLesLimitesDeZones.
        /// They stay null until that call and are shared by every instance.
        /// </summary>
        public static Position[] Zone1;
        public static Position[] Zone2;
        public static Position[] Zone3;
        public static Position[] Zone4;
        public static Position[] Zone5;

        /// <summary>
        /// Right-side zones, built by mirroring the left arrays. GetZoneDeDefensePourLeJoueur picks
        /// them when Score.IsDroite is true.
        /// </summary>
        public static Position[] Zone1Droite;
        public static Position[] Zone2Droite;
        public static Position[] Zone3Droite;
        public static Position[] Zone4Droite;
        public static Position[] Zone5Droite;

        #endregion

        public Zone23() : base() { }

        /// <summary>
        /// Runs one detailed step for the requested player and returns the base reply, or the reply
        /// replaced by a foul or interception check. Exceptions are logged, and the reply obtained
        /// so far is still returned.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;

            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;

            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                Position position_actuelle = req.JoueurConcerne.GetLastPosition();

                // The || operators short-circuit. The foul check runs only when the match has no
                // previous action, and the interception check runs only when no foul was found.
                // rep is reassigned only by the checks that actually run.
                if (req.Parent.ActionPrecedente != null
                || (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null
            || (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    // When an action is already under way, the last state is appended again, so
                    // the player still gets an entry for this tick without moving.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs(PERSO_CONSTANTES.Action.COURIR);

                    // A team flag for fouling straight away raises the speed from running to
                    // running fast. DeplaceMoiPourDefendre and the animation choice then use this
                    // faster value.
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                    {
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs(PERSO_CONSTANTES.Action.COURIR_VITE);
                    }

                    Position position_cible = DeplaceMoiPourDefendre(req);

                    // The look-at point is the match's target position for the side opposite
                    // Score.IsDroite, not the move target.
                    req.JoueurConcerne.AjouterPosition(position_cible, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);

                    NombreIterations++;

                    // Fatigue is based on the straight-line distance actually moved. For example,
                    // going from (3,4) to (3,5) costs the fatigue for 1 unit.
                    FatiguerLeJoueur(req, (Position.RetourneDistanceEntreDeuxPositions(position_actuelle, position_cible)));

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;

        }
        /// <summary>
        /// Fast-simulation step. It does no foul or interception checks and does not touch _vitesse
        /// or NombreIterations. The reply from the base call is returned unchanged.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;

            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref duree_de_l_action_en_ticks);

            try
            {
                Position position_actuelle = req.JoueurConcerne.GetLastPosition();

                if (req.Parent.ActionPrecedente == null)
                {
                    Position position_cible = DeplaceMoiPourDefendreRapidement(req);

                    // The target is also passed as the look-at point, so no separate facing
                    // direction is computed on this path.
                    req.JoueurConcerne.AjouterPosition(position_cible, position_cible, this);

                    FatiguerLeJoueur(req, (Position.RetourneDistanceEntreDeuxPositions(position_actuelle, position_cible)));

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return rep;
        }

        /// <summary>
        /// Builds the speed-limited target for this tick and picks the animation that goes with it.
        /// It returns null if an exception is caught before a target is set.
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            Position position_cible = null;

            try
            {
                RapprocheMoiPourFaireFaute(req);

                if (position_cible != null)
                {
                    position_cible = Position_Utils.GetPositionDeplacement(req, position_cible, Systemes_CONSTANTES.GetVitesseMs(PERSO_CONSTANTES.Action.COURIR_VITE));
                }
                else
                {
                    bool est_a_droite = req.Parent.Score.IsDroite;
                    Position pos_panier = GetPositionDeReference(req);
                    // The reference point the defender reacts to is the match's target position
                    // for the current side, shifted relative to pos_panier by the factor
                    // 0.7333333333333334.
                    Position position_decalee = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(est_a_droite), pos_panier, 0.7333333333333334, est_a_droite);

                    req.Parent.BallonDuMatch.GetLastEtat();

                    // If that shifted point is not in the opponents' offensive half, a fixed point
                    // is used instead: half-court width on x and half the court height on y.
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_decalee))
                    {
                        position_decalee = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }

                    Position position_joueur_actuelle = req.JoueurConcerne.GetLastPosition();

                    Position position_perso = req.JoueurConcerne.GetLastPosition();

                    // The zone comes from PosteDeDefense. Posts outside 1 to 5 get a four-slot
                    // array of nulls.
                    Position[] zone_a_surveiller = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                    if (Position.IsPositionDansLaZone(position_joueur_actuelle, zone_a_surveiller))//Si le joueur est dans sa zone.
                    {
                        Position position_perso_avant;

                        position_perso_avant = new Position(position_decalee);

                        Position centre_de_ma_zone = Position.GetPositionAuCentreDeLaZone(zone_a_surveiller);


                        // Inside its zone, the defender chooses by priority: first an opponent
                        // standing in the zone, then the zone centre when the reference point is
                        // more than 3 units from it, and otherwise a point inside the zone derived
                        // from the reference point.
                        Position position_adv_dans_ma_zone = GetPositionOffensePlayerInMyZone(zone_a_surveiller, req.RangEquipeAdverse, req.Parent);

                        if (position_adv_dans_ma_zone != null)
                        {
                            position_perso = position_adv_dans_ma_zone;
                        }
                        else if (Position.RetourneDistanceEntreDeuxPositions(position_decalee, centre_de_ma_zone) > 3)
                        {
                            position_perso = centre_de_ma_zone;
                        }
                        else
                        {
                            position_perso = new Position(GetPositionDansLaZone(req, position_perso_avant, zone_a_surveiller));
                        }

                        // Limits the move toward the desired point to what _vitesse allows in one
                        // tick.
                        position_cible = Position_Utils.GetPositionDeplacement(req, position_perso, _vitesse);

                        // If even this limited step would leave the zone, the defender stays where
                        // it is and plays a waiting animation, so it never walks out of its own
                        // zone.
                        if (!Position.IsPositionDansLaZone(position_cible, zone_a_surveiller))
                        {
                            position_cible = position_joueur_actuelle;
                            ChoisirAnimationDAttente(req.Parent, position_cible, pos_panier, est_a_droite);
                        }
                        else
                        {
                            // When the desired point is within the 0.15 tolerance of the current
                            // position, the defender snaps onto it and waits, which avoids
                            // jittering around it.
                            if (Position_Utils.IsPositionAcceptable(position_perso, position_joueur_actuelle, 0.15))
                            {
                                position_cible = position_perso;
                                ChoisirAnimationDAttente(req.Parent, position_cible, pos_panier, est_a_droite);

                            }
                            else if (Position_Utils.IsPositionAcceptable(position_cible, position_joueur_actuelle, 0.12))
                            {

                                // Reached when the step itself is within the 0.12 tolerance of the
                                // current position, meaning the movement is tiny. The ball
                                // carrier's current action then decides between holding still and
                                // a movement animation.
                                int rang_de_celui_qui_a_la_balle = req.Parent.GetRangDuJoueurQuiALaBalle();

                                IElementAction elem_act = null;

                                // A negative rank means no player holds the ball, so the movement
                                // animation is used.
                                if (rang_de_celui_qui_a_la_balle > -1)
                                {
                                    if ((elem_act = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle]
                                                        .Joueurs[rang_de_celui_qui_a_la_balle]
                                                        .GetLastEtat()
                                                        .ActionAssociee) != null)
                                    {
                                        // While the carrier is waiting with the ball or receiving
                                        // a pass, the defender keeps its current spot and plays a
                                        // waiting animation.
                                        if (elem_act is AttendreAvecBallon || elem_act is ReceptionPasse || elem_act is ReceptionPasseArbitre)
                                        {
                                            position_cible = position_joueur_actuelle;
                                            ChoisirAnimationDAttente(req.Parent, position_cible, pos_panier, est_a_droite);
                                        }
                                        else
                                        {
                                            // The movement animation takes pos_panier as its
                                            // second argument and true as its third, unlike the
                                            // out-of-zone case further down.
                                            ChoisirAnimationDeDeplacement(_vitesse, pos_panier, true, position_joueur_actuelle, position_perso, pos_panier, est_a_droite);
                                        }
                                    }
                                    else
                                    {
                                        ChoisirAnimationDeDeplacement(_vitesse, pos_panier, true, position_joueur_actuelle, position_perso, pos_panier, est_a_droite);
                                    }
                                }
                                else
                                {
                                    ChoisirAnimationDeDeplacement(_vitesse, pos_panier, true, position_joueur_actuelle, position_perso, pos_panier, est_a_droite);
                                }
                            }
                            else
                            {
                                ChoisirAnimationDeDeplacement(_vitesse, pos_panier, true, position_joueur_actuelle, position_perso, pos_panier, est_a_droite);
                            }
                        }

                    }
                    else
                    {
                        // Outside its zone, the defender heads to the zone centre at _vitesse, and
                        // the animation is given the centre instead of the basket and false
                        // instead of true.
                        position_perso = Position.GetPositionAuCentreDeLaZone(zone_a_surveiller);
                        position_cible = Position_Utils.GetPositionDeplacement(req, position_perso, _vitesse);
                        ChoisirAnimationDeDeplacement(_vitesse, position_perso, false, position_joueur_actuelle, position_perso, pos_panier, est_a_droite);
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return position_cible;
        }

        /// <summary>
        /// Fast counterpart of DeplaceMoiPourDefendre. It returns the final point directly, with no
        /// speed limit, no opponent marking and no animation choice.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position position_cible = null;

            try
            {
                RapprocheMoiPourFaireFaute(req);

                if (position_cible == null)
                {
                    bool est_a_droite = req.Parent.Score.IsDroite;
                    Position pos_panier = GetPositionDeReference(req);
                    Position position_decalee = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(est_a_droite), pos_panier, 0.7333333333333334, est_a_droite);

                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, position_decalee))
                    {
                        position_decalee = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }

                    // Uses CurrentPosition, whereas the detailed path reads GetLastPosition.
                    Position position_perso = req.JoueurConcerne.CurrentPosition;

                    Position[] zone_a_surveiller = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                    if (Position.IsPositionDansLaZone(position_perso, zone_a_surveiller))//Si le joueur est dans sa zone.
                    {
                        Position position_perso_avant = new Position(position_decalee);

                        // Inside the zone, the result is the zone point derived from the shifted
                        // reference point. Outside, the defender jumps straight to the zone
                        // centre.
                        position_cible = new Position(GetPositionDansLaZone(req, position_perso_avant, zone_a_surveiller));
                    }
                    else
                    {
                        position_cible = Position.GetPositionAuCentreDeLaZone(zone_a_surveiller);
                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return position_cible;
        }

        /// <summary>
        /// Each zone is a rectangle given as four corners in order: (minX,minY), (maxX,minY),
        /// (maxX,maxY), (minX,maxY). This one covers x 3.85 to 7.66 and y 2.95 to 7.6.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new Position[] {   new Position(3.85   ,2.95),
                                        new Position(7.66    ,2.95),
                                        new Position(7.66    ,7.6),
                                        new Position(3.85    ,7.6) };
        }

        /// <summary>
        /// Same x band as zone 1, continuing from y 7.6 up to 12.45, so zones 1 and 2 share the
        /// edge at y 7.6.
        /// </summary>
        public override Position[] GetZone2()
        {
            return new Position[] {   new Position(3.85    ,7.6),
                                        new Position(7.66    ,7.6),
                                        new Position(7.66    ,12.45),
                                        new Position(3.85    ,12.45) };
        }

        /// <summary>
        /// First of three zones stacked in the band x 1.04 to 4.1. It covers y 1 to 5.42. This band
        /// overlaps zones 1 and 2 between x 3.85 and 4.1.
        /// </summary>
        public override Position[] GetZone3()
        {
            return new Position[] {   new Position(1.04  ,1),
                                        new Position(4.1   ,1),
                                        new Position(4.1   ,5.42),
                                        new Position(1.04  ,5.42) };
        }

        /// <summary>
        /// Top zone of the x 1.04 to 4.1 band, covering y 9.6 to 13.9.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new Position[] {   new Position(1.04  ,9.6),
                                        new Position(4.1   ,9.6),
                                        new Position(4.1   ,13.9),
                                        new Position(1.04  ,13.9) };
        }

        /// <summary>
        /// Middle zone of that band, covering y 5.42 to 9.6, which fills the gap between zones 3
        /// and 4.
        /// </summary>
        public override Position[] GetZone5()
        {
            return new Position[] {   new Position(1.04  ,5.42),
                                        new Position(4.1   ,5.42),
                                        new Position(4.1   ,9.6),
                                        new Position(1.04  ,9.6) };
        }


        public override int TypeDeDefense()
        {
            return 2;
        }


        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference-type instance fields stay shared with
        /// the original. The static zone arrays are shared by all instances in any case.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (Zone23)MemberwiseClone();
        }



        /// <summary>
        /// Returns the animation, speed and look-at point currently stored on this instance. The
        /// three parameters are not used.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            // This empty four-slot array is what comes back for any post outside 1 to 5, because
            // the default cases leave it untouched.
            Position[] zone = new Position[4];

            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1:
                        zone = Zone1Droite;
                        break;
                    case 2:
                        zone = Zone2Droite;
                        break;
                    case 3:
                        zone = Zone3Droite;
                        break;
                    case 4:
                        zone = Zone4Droite;
                        break;
                    case 5:
                        zone = Zone5Droite;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1:
                        zone = Zone1;
                        break;
                    case 2:
                        zone = Zone2;
                        break;
                    case 3:
                        zone = Zone3;
                        break;
                    case 4:
                        zone = Zone4;
                        break;
                    case 5:
                        zone = Zone5;
                        break;
                    default:
                        break;
                }
            }

            return zone;

        }
        /// <summary>
        /// Fills the static left and right zone arrays. A temporary instance is created only so the
        /// overridable zone getters can be called. Calling the method again rebuilds every array.
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {
            Zone23 zone = new Zone23();

            Zone1 = zone.GetZone1();
            Zone2 = zone.GetZone2();
            Zone3 = zone.GetZone3();
            Zone4 = zone.GetZone4();
            Zone5 = zone.GetZone5();

            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];


            // These jagged arrays hold the same array references as the static fields, so writing
            // corners through toutesLesZonesDroite fills Zone1Droite to Zone5Droite directly.
            Position[][] toutesLesZones = new Position[][] { Zone1, Zone2, Zone3, Zone4, Zone5 };
            Position[][] toutesLesZonesDroite = new Position[][] { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };

            for (int i = 0; i < toutesLesZones.Length; i++)
            {
                // Each corner is mirrored with InverserCoordonnees, and indices 0 and 2, and 1 and
                // 3, are swapped. The right-side corner order is therefore rotated by two places
                // rather than copied index by index.
                toutesLesZonesDroite[i][2] = Match.InverserCoordonnees(toutesLesZones[i][0], false);
                toutesLesZonesDroite[i][3] = Match.InverserCoordonnees(toutesLesZones[i][1], false);
                toutesLesZonesDroite[i][0] = Match.InverserCoordonnees(toutesLesZones[i][2], false);
                toutesLesZonesDroite[i][1] = Match.InverserCoordonnees(toutesLesZones[i][3], false);
            }
        }

    }
}
