/*
 * Moves a defender in a zone defence built from five rectangular areas, one per defensive post,
 * with a mirrored set used when the score object reports the right side. FaisTonBoulot first lets
 * the base class and the foul and interception checks act; only when none of them produces an
 * action does it pick a speed, compute one step through DeplaceMoiPourDefendre, record the
 * position and tire the player by the distance covered. FaisTonBoulotRapidement does the same
 * without those checks and jumps straight to the final spot. CalculerLesLimitesDeZones must fill
 * the static arrays before any zone lookup. Until then GetZoneDeDefensePourLeJoueur hands back
 * null.
 */
using System;

using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    public class Zone131 : DefenseDeZone
    {
        /// <summary>
        /// Left-side corners of each post's area, filled by CalculerLesLimitesDeZones from GetZone1
        /// to GetZone5 and shared by every instance.
        /// </summary>
        public static Position[] Zone1;
        public static Position[] Zone2;
        public static Position[] Zone3;
        public static Position[] Zone4;
        public static Position[] Zone5;
        /// <summary>
        /// Right-side counterparts of Zone1 to Zone5, built by mirroring each corner; they stay
        /// null until CalculerLesLimitesDeZones runs.
        /// </summary>
        public static Position[] Zone1Droite;
        public static Position[] Zone2Droite;
        public static Position[] Zone3Droite;
        public static Position[] Zone4Droite;
        public static Position[] Zone5Droite;
        public Zone131()
        {

        }
        /// <summary>
        /// Per-tick step: the returned response carries any action triggered by a foul or
        /// interception; otherwise the player is moved and the response from the base call is
        /// returned.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;

            // Refreshed from the match on every call, before delegating to the base
            // implementation.
            this.IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                Position pos = req.JoueurConcerne.GetLastPosition();


                // Short-circuit order matters: an existing previous action skips both checks, and
                // a foul is tested before an interception. Each check reassigns rep, so the
                // response returned is the one from the last check evaluated.
                if (req.Parent.ActionPrecedente != null
                    || (rep = this.EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null
                    || (rep = this.EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    // When an action already happened, the player's last state is re-added so its
                    // position history still grows by one entry this tick.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {

                    // Speed level 3 is the default; a team set to foul directly switches to level
                    // 4. DeplaceMoiPourDefendre reads _vitesse, so it must be set first.
                    this._vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)3);
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                        this._vitesse = Systemes_CONSTANTES.GetVitesseMs((byte)4);

                    Position positionDestination = this.DeplaceMoiPourDefendre(req);
                    // The second argument is the target for the side opposite the current one.
                    req.JoueurConcerne.AjouterPosition(positionDestination, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);

                    this.NombreIterations++;
                    // Fatigue is proportional to the distance between the position before the move
                    // and the new one; a step that stays in place costs nothing.
                    this.FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(pos, positionDestination));
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Fast variant: no foul or interception check, no iteration count and no speed setting;
        /// the player is placed directly on the spot DeplaceMoiPourDefendreRapidement returns.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            this.IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref duree_de_l_action_en_ticks);
            try
            {
                Position pos = req.JoueurConcerne.GetLastPosition();
                if (req.Parent.ActionPrecedente == null)
                {
                    Position positionDestination = this.DeplaceMoiPourDefendreRapidement(req);
                    // The destination doubles as the looked-at point.
                    req.JoueurConcerne.AjouterPosition(positionDestination, positionDestination, this);

                    this.FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(pos, positionDestination));
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// Computes one step: inside the assigned area it aims at an opponent in the area, the area
        /// centre or a point clamped to the area, and limits the move to _vitesse. Outside the area
        /// it heads for the centre.
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            Position positionDeplacement = null;
            try
            {
                this.RapprocheMoiPourFaireFaute(req);
                if (positionDeplacement != null)
                {
                    positionDeplacement = Position_Utils.GetPositionDeplacement(req, positionDeplacement, Systemes_CONSTANTES.GetVitesseMs(4), true, false);
                }
                else
                {
                    bool useDroite = req.Parent.Score.IsDroite;
                    Position ppRef = this.GetPositionDeReference(req);
                    // The aim point is the side's target shifted relative to the reference
                    // position by the factor 1.1 / 1.5, about 0.733.
                    Position posAller = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(useDroite), ppRef, 1.1 / 1.5, useDroite);
                    Position posPossession = req.Parent.BallonDuMatch.GetLastPosition();
                    // An aim point outside the opponent's offensive half falls back to half-court
                    // width and mid-height, so the defender never chases into the far half.
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, posAller))
                    {
                        posAller = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0);
                    }
                    Position newPo = req.JoueurConcerne.GetLastPosition();
                    Position lastPos = req.JoueurConcerne.GetLastPosition();
                    // The area depends on PosteDeDefense and on the side; a post outside 1 to 5
                    // yields an array of four nulls.
                    Position[] zone = this.GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);
                    // Priority inside the area: a visible opponent first, then the centre when the
                    // aim point is more than 3 units away, else a point of the area derived from
                    // the aim point. For example, an aim point 5 units from the centre sends the
                    // player to the centre.
                    if (Position.IsPositionDansLaZone(newPo, zone))
                    {
                        Position goToMe = new Position(posAller);
                        Position posCentre = Position.GetPositionAuCentreDeLaZone(zone);
                        Position posInTarget = this.GetPositionOffensePlayerInMyZone(zone, req.RangEquipeAdverse, req.Parent);
                        if (posInTarget != null)
                        {
                            newPo = posInTarget;
                        }
                        else if (Position.RetourneDistanceEntreDeuxPositions(posAller, posCentre) > 3)
                        {
                            newPo = posCentre;
                        }
                        else
                        {
                            newPo = new Position(this.GetPositionDansLaZone(req, goToMe, zone));
                        }
                        // newPo is only the goal; the actual step toward it is capped by _vitesse.
                        positionDeplacement = Position_Utils.GetPositionDeplacement(req, newPo, this._vitesse, true, false);
                        // A step that would leave the area is cancelled: the player stays on
                        // lastPos and plays a waiting animation instead.
                        if (!Position.IsPositionDansLaZone(positionDeplacement, zone))
                        {
                            positionDeplacement = lastPos;
                            this.ChoisirAnimationDAttente(req.Parent, positionDeplacement, ppRef, useDroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(newPo, lastPos, 0.15))
                        {
                            positionDeplacement = newPo;
                            this.ChoisirAnimationDAttente(req.Parent, positionDeplacement, ppRef, useDroite);
                        }
                        else
                        {
                            // A step within 0.12 of lastPos is a small shuffle: the player holds
                            // still if the ball carrier is waiting or receiving a pass, and
                            // otherwise animates the move.
                            if (Position_Utils.IsPositionAcceptable(positionDeplacement, lastPos, 0.12))
                            {

                                int rangPosJoueurQuiALaBalle = req.Parent.GetRangDuJoueurQuiALaBalle();
                                IElementAction lastAction = null;
                                // The rank check guards the array index, since -1 means nobody
                                // holds the ball; the assignment inside the condition keeps the
                                // carrier's last action for the type tests.
                                if (rangPosJoueurQuiALaBalle >-1 && (lastAction = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rangPosJoueurQuiALaBalle].GetLastEtat().ActionAssociee) != null && (lastAction is LibMETIER.Systemes.ElementsSystemes.Attaque.AttendreAvecBallon || lastAction is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasse || lastAction is LibMETIER.Systemes.ElementsSystemes.Attaque.ReceptionPasseArbitre))
                                {
                                    positionDeplacement = lastPos;
                                    this.ChoisirAnimationDAttente(req.Parent, positionDeplacement, ppRef, useDroite);
                                }
                                else
                                {
                                    this.ChoisirAnimationDeDeplacement(this._vitesse, ppRef, true, lastPos, newPo, ppRef, useDroite);
                                }
                            }
                            else
                                this.ChoisirAnimationDeDeplacement(this._vitesse, ppRef, true, lastPos, newPo, ppRef, useDroite);
                        }
                    }
                    else
                    {

                        // Outside the area the defender always returns toward its centre at
                        // _vitesse, with a moving animation facing that centre.
                        newPo = Position.GetPositionAuCentreDeLaZone(zone);
                        positionDeplacement = Position_Utils.GetPositionDeplacement(req, newPo, _vitesse, true, false);
                        this.ChoisirAnimationDeDeplacement(this._vitesse, newPo, false, lastPos, newPo, ppRef, useDroite);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendre"));
            }
            return positionDeplacement;
        }

        /// <summary>
        /// Same goal selection as DeplaceMoiPourDefendre without the opponent or distance rules and
        /// without a speed cap; it uses CurrentPosition rather than the last stored position.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            Position positionDeplacement = null;
            try
            {
                this.RapprocheMoiPourFaireFaute(req);
                if (positionDeplacement == null)
                {
                    bool useDroite = req.Parent.Score.IsDroite;
                    Position posAller = Position.DecalerPositionSelonNorme(req.Parent.GetPositionCible(useDroite), this.GetPositionDeReference(req), 1.1 / 1.5, useDroite);
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, req.RangEquipeAdverse, posAller))
                    {
                        posAller = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0);
                    }
                    Position newPo = req.JoueurConcerne.CurrentPosition;
                    Position[] zone = this.GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);
                    if (Position.IsPositionDansLaZone(newPo, zone))
                    {
                        Position goToMe = new Position(posAller);
                        positionDeplacement = new Position(this.GetPositionDansLaZone(req, goToMe, zone));
                    }
                    else
                    {
                        positionDeplacement = Position.GetPositionAuCentreDeLaZone(zone);
                    }
                }
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, GetType().ToString() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendreRapidement"));
            }
            return positionDeplacement;
        }

        /// <summary>
        /// Corners run (xmin,ymin), (xmax,ymin), (xmax,ymax), (xmin,ymax); this area spans x 5.72
        /// to 8.56 and y 4.58 to 10.4.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new Position[] {
                    new Position(5.72,4.58),
                    new Position(8.56,4.58),
                    new Position(8.56,10.4),
                    new Position(5.72,10.4)
                };
        }

        /// <summary>
        /// Spans x 2 to 6.9 and y 1 to 4.58, sharing the y 4.58 edge with the first area.
        /// </summary>
        public override Position[] GetZone2()
        {
            return new Position[] {
                        new Position(2,1),
                        new Position(6.9,1),
                        new Position(6.9,4.58),
                        new Position(2,4.58)
                    };
        }

        /// <summary>
        /// Spans x 2 to 6.9 and y 10.4 to 14, sharing the y 10.4 edge with the first area.
        /// </summary>
        public override Position[] GetZone3()
        {
            return new Position[] {
                                new Position(2,10.4),
                                new Position(6.9,10.4),
                                new Position(6.9,14),
                                new Position(2,14)
                            };
        }

        /// <summary>
        /// Narrow strip spanning x 1 to 3 and y 4.58 to 10.4.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new Position[] {
                                        new Position(1,4.58),
                                        new Position(3,4.58),
                                        new Position(3,10.4),
                                        new Position(1,10.4)
                                    };
        }

        /// <summary>
        /// Spans x 5 to 5.9 over the same y range as the first area, overlapping it between x 5.72
        /// and 5.9.
        /// </summary>
        public override Position[] GetZone5()
        {
            return new Position[] {
                                                new Position(5,4.58),
                                                new Position(5.9,4.58),
                                                new Position(5.9,10.4),
                                                new Position(5,10.4)
                                            };
        }
        public override int TypeDeDefense()
        {
            return 4;
        }
        /// <summary>
        /// MemberwiseClone is shallow: reference-typed instance fields are shared with the copy,
        /// and the static zone arrays are shared by all instances anyway.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (Zone131)MemberwiseClone();
        }

        /// <summary>
        /// Returns the stored _AnimationChoisie with VitesseDAnimation and PointRegarde; none of
        /// the parameters are used.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            return new AnimationToDisplay(this._AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

        /// <summary>
        /// Returns the shared static array itself, not a copy, so callers must not modify it.
        /// </summary>
        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] res = new Position[4];
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1:
                        res = Zone1Droite;
                        break;
                    case 2:
                        res = Zone2Droite;
                        break;
                    case 3:
                        res = Zone3Droite;
                        break;
                    case 4:
                        res = Zone4Droite;
                        break;
                    case 5:
                        res = Zone5Droite;
                        break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1:
                        res = Zone1;
                        break;
                    case 2:
                        res = Zone2;
                        break;
                    case 3:
                        res = Zone3;
                        break;
                    case 4:
                        res = Zone4;
                        break;
                    case 5:
                        res = Zone5;
                        break;
                }
            }
            return res;
        }


        /// <summary>
        /// Builds both sides' areas from a throwaway instance; each right-side array is filled in
        /// place through laZoneDroiteTab, which holds the same array references as the static
        /// fields.
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {
            Zone131 zc = new Zone131();
            Zone1 = zc.GetZone1();
            Zone2 = zc.GetZone2();
            Zone3 = zc.GetZone3();
            Zone4 = zc.GetZone4();
            Zone5 = zc.GetZone5();
            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];
            Position[][] laZoneTab = new Position[][] { Zone1, Zone2, Zone3, Zone4, Zone5 };
            Position[][] laZoneDroiteTab = new Position[][] { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };
            for (int i = 0; i < laZoneTab.Length; i++)
            {
                // Each mirrored corner is stored two slots away from its source (0 to 2, 1 to 3, 2
                // to 0, 3 to 1), which keeps the four corners in the same sequence as the
                // left-side array.
                laZoneDroiteTab[i][2] = Match.InverserCoordonnees(laZoneTab[i][0]);
                laZoneDroiteTab[i][3] = Match.InverserCoordonnees(laZoneTab[i][1]);
                laZoneDroiteTab[i][0] = Match.InverserCoordonnees(laZoneTab[i][2]);
                laZoneDroiteTab[i][1] = Match.InverserCoordonnees(laZoneTab[i][3]);
            }
        }
    }
}
