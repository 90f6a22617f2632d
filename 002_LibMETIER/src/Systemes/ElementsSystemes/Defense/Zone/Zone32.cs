using System;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Systemes.ElementsSystemes.Attaque;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    /// <summary>
    /// Défense de zones
    /// </summary>
    public class Zone32 : DefenseDeZone
    {
        #region ZONES


        /// <summary>
        /// zone numéro 1
        /// </summary>
        public static Position[] Zone1 = null;
        /// <summary>
        /// Zone numéro 2
        /// </summary>
        public static Position[] Zone2 = null;
        /// <summary>
        /// Zone numéro 3
        /// </summary>
        public static Position[] Zone3 = null;
        /// <summary>
        /// Zone numéro 4
        /// </summary>
        public static Position[] Zone4 = null;
        /// <summary>
        /// Zone numéro 5
        /// </summary>
        public static Position[] Zone5 = null;
        /// <summary>
        /// Zone numéro 1 droite
        /// </summary>
        public static Position[] Zone1Droite = null;
        /// <summary>
        /// Zone numéro 2 à droite
        /// </summary>
        public static Position[] Zone2Droite = null;
        /// <summary>
        /// Zone numéro 3 à droite
        /// </summary>
        public static Position[] Zone3Droite = null;
        /// <summary>
        /// Zone numéro 4 à droite
        /// </summary>
        public static Position[] Zone4Droite = null;
        /// <summary>
        /// Zone numéro 5 à droite
        /// </summary>
        public static Position[] Zone5Droite = null;



        #endregion

        #region Constructeur

        public Zone32()
        { }

        #endregion

        public override LibMETIER.Matchs.RepFaitTonBoulot FaisTonBoulot(LibMETIER.Matchs.Reqs.ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;

            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            // IsSimulationLongue is set before the base call so the base logic sees the current
            // match mode.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);



            try
            {
                Position position_a_l_action = req.JoueurConcerne.GetLastPosition();
                //ACTION
                if (req.Parent.ActionPrecedente != null ||
                    (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null ||
                    (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    //Quand on est reste sur place, on reset la vitesse à Marcher
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs(3);

                    //A l'impulsion du choix du plaquage avec réussite (Si je suis en situationd e tacle, je vais plus vite)
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                    {
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs(4);
                    }

                    //Je bouge
                    Position ici = DeplaceMoiPourDefendre(req);
                    req.JoueurConcerne.AjouterPosition(ici, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);


                    // The iteration count only advances on a turn where the player actually moves.
                    NombreIterations++;

                    // Fatigue is based on the distance between the position at the start of the
                    // action and the new one, so a turn where the player stays still costs
                    // nothing.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_a_l_action, ici));
                }



            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }


        public override LibMETIER.Matchs.RepFaitTonBoulot FaisTonBoulotRapidement(LibMETIER.Matchs.Reqs.ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulotRapidement(req, duree_action_avant, ref duree_de_l_action_en_ticks);



            try
            {

                Position position_a_l_action = req.JoueurConcerne.GetLastPosition();
                //ACTION
                if (req.Parent.ActionPrecedente == null)
                {
                    //Je bouge
                    Position ici = DeplaceMoiPourDefendreRapidement(req);
                    // The fast simulation records the new position as its own target as well,
                    // unlike the full simulation, which targets the side's goal position.
                    req.JoueurConcerne.AjouterPosition(ici, ici, this);

                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_a_l_action, ici));
                }



            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }


        protected override Position DeplaceMoiPourDefendre(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            Position positioncible = null;

            try
            {



                //On crée une zone pour chaque joueur en zone. Le but sera que les joueurs de même numéro ne soient pas dans la même zone
                //L'ordre des numero sera>  zone numero 1> L4
                //                          zone numero 2> L3
                //                          zone numero 3> L5
                //                          zone numero 4> S1
                //                          zone numero 5> S2

                //S'il y a une attaque juste à côté de moi et que je peux le faire tombé avec réussite, je le plaque
                RapprocheMoiPourFaireFaute(req);


                //Si j'ai une fauute directe, je fonce sur l'attaquant
                if (positioncible != null)
                {
                    positioncible = Position_Utils.GetPositionDeplacement(req, positioncible, Systemes_CONSTANTES.GetVitesseMs(4), true);
                }
                else
                {
                    //Je replace en fonction de où est la ligne de faute / pas la position du ballon
                    bool isdroite = req.Parent.Score.IsDroite;
                    Position positionreference = GetPositionDeReference(req);
                    // The target is moved 0.7333333333333334 of the way from the side's target
                    // position toward the reference position. If the result falls outside the
                    // opposing team's offensive half, it is replaced below by a fixed point at
                    // half-court width and mid-height.
                    Position positionencore = Position.DecalerPositionSelonNorme(
                        req.Parent.GetPositionCible(isdroite),
                        GetPositionDeReference(req), 0.7333333333333334, isdroite);
                    Position positionballon = req.Parent.BallonDuMatch.GetLastPosition();

                    if (!Match.IsPositionDansDemiTerrainOffensif(req,
                     req.RangEquipeAdverse, positionencore, 0))
                    {
                        positionencore = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }




                    Position positionvrai = req.JoueurConcerne.GetLastPosition();
                    Position posnew2;


                    Position[] zonedefense = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);







                    //Je vérifie que je suis dans ma zone

                    if (Position.IsPositionDansLaZone(positionvrai, zonedefense))
                    {

                        //Nouvelle position

                        Position posnew = new Position(positionencore);
                        //Je me recupere la position au centre de ma zone au cas où
                        Position poscentredelazone = Position.GetPositionAuCentreDeLaZone(zonedefense);


                        //Je regarde la position du joueur OFFENSIF de l'autre équipe

                        Position posattaquantDansMaZone = GetPositionOffensePlayerInMyZone(zonedefense, req.RangEquipeAdverse, req.Parent);
                        // An attacker standing in this defender's zone takes priority over both
                        // the centre and the shifted target, so the defender follows him.
                        if (posattaquantDansMaZone != null)
                        {
                            posnew2 = posattaquantDansMaZone;
                        }
                        else
                        {
                            //Si l'écart entre la posnew et le cente de la zone est suffisant, je mets la centre de la zone
                            if (Position.RetourneDistanceEntreDeuxPositions(posnew, poscentredelazone) > 3)
                            {
                                posnew2 = poscentredelazone;
                            }
                            else
                            {
                                posnew2 = new Position(GetPositionDansLaZone(req, posnew, zonedefense));
                            }
                        }


                        //screech sur ma position vrai pour verif que je suis bien à cet endroit
                        positioncible = Position_Utils.GetPositionDeplacement(req, posnew2, _vitesse, true);

                        //J'arrête de jouer si cette position vient de me faire sortir de ma zone
                        if (!Position.IsPositionDansLaZone(positioncible, zonedefense))
                        {

                            positioncible = positionvrai;
                            ChoisirAnimationDAttente(req.Parent, positioncible, positionreference, isdroite);
                        }


                        //Si c'est la même position que là où je suis, je rebouge
                        else if (Position_Utils.IsPositionAcceptable(posnew2, positionvrai, 0.15))
                        {
                            positioncible = posnew2;

                            ChoisirAnimationDAttente(req.Parent, positioncible, positionreference, isdroite);
                        }
                        else if (Position_Utils.IsPositionAcceptable(positioncible, positionvrai, 0.12))
                        {
                            //Je verifie quand même si le joueur qui est en jeu n'a pas le ballon ou attrape un ballon.
                            //Dans ce cas, je suis plus interessant de l'attendre près de lui au lieu d'aller au point prévu
                            int rangjoueurbal = req.Parent.GetRangDuJoueurQuiALaBalle();
                            // A rank of -1 means no player holds the ball, so the action check is
                            // skipped.
                            if (rangjoueurbal > -1)
                            {
                                IElementAction elementjoueurquiaballe = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rangjoueurbal].GetLastEtat().ActionAssociee;
                                if (elementjoueurquiaballe != null)
                                {
                                    if (elementjoueurquiaballe is AttendreAvecBallon || elementjoueurquiaballe is ReceptionPasse || elementjoueurquiaballe is ReceptionPasseArbitre)
                                    {
                                        //Je v attendre avec lui
                                        positioncible = positionvrai;
                                        ChoisirAnimationDAttente(req.Parent, positioncible, positionreference, isdroite);
                                        return positioncible;
                                    }
                                }
                            }


                            ChoisirAnimationDeDeplacement(_vitesse,
                                positionreference, true, positionvrai, posnew2, positionreference, isdroite);
                        }
                        else
                        {
                            ChoisirAnimationDeDeplacement(_vitesse,
                                positionreference, true, positionvrai, posnew2, positionreference, isdroite);
                        }
                    }
                    else
                    {
                        // A defender found outside his zone heads back toward its centre, using
                        // the moving animation aimed at that centre.
                        posnew2 = Position.GetPositionAuCentreDeLaZone(zonedefense);


                        //screech sur ma position vrai pour verif que je suis bien à cet endroit
                        positioncible = Position_Utils.GetPositionDeplacement(req, posnew2, _vitesse, true);
                        ChoisirAnimationDeDeplacement(_vitesse, posnew2, false, positionvrai, posnew2, positionreference, isdroite);

                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendre"));
            }
            return positioncible;
        }


        protected override Position DeplaceMoiPourDefendreRapidement(LibMETIER.Matchs.Reqs.ReqFaitTonBoulotJoueur req)
        {
            Position positioncible = null;

            try
            {



                //On crée une zone pour chaque joueur en zone. Le but sera que les joueurs de même numéro ne soient pas dans la même zone
                //L'ordre des numero sera>  zone numero 1> L4
                //                          zone numero 2> L3
                //                          zone numero 3> L5
                //                          zone numero 4> S1
                //                          zone numero 5> S2

                //S'il y a une attaque juste à côté de moi et que je peux le faire tombé avec réussite, je le plaque
                RapprocheMoiPourFaireFaute(req);


                //Si j'ai une fauute directe, je fonce sur l'attaquant
                if (positioncible == null)
                {
                    //Je replace en fonction de où est la ligne de faute / pas la position du ballon
                    bool isdroite = req.Parent.Score.IsDroite;
                    Position positionencore = Position.DecalerPositionSelonNorme(
                        req.Parent.GetPositionCible(isdroite),
                        GetPositionDeReference(req), 0.7333333333333334, isdroite);

                    if (!Match.IsPositionDansDemiTerrainOffensif(req,
                     req.RangEquipeAdverse, positionencore, 0))
                    {
                        positionencore = new Position(Terrain_CONSTANTES.DimensionDemiTerrainLargeur, Terrain_CONSTANTES.DimensionTerrainHauteur / 2);
                    }




                    // The fast path reads CurrentPosition, while the full path uses
                    // GetLastPosition.
                    Position positionvrai = req.JoueurConcerne.CurrentPosition;
                    Position[] zonedefense = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);


                    // The fast path only clamps the target into the zone or returns its centre. It
                    // skips attacker following, step limiting and animation choice.
                    if (Position.IsPositionDansLaZone(positionvrai, zonedefense))
                    {
                        //Nouvelle position
                        Position posnew = new Position(positionencore);

                        //screech sur ma position vrai pour verif que je suis bien à cet endroit
                        positioncible = new Position(GetPositionDansLaZone(req, posnew, zonedefense));
                    }
                    else
                    {
                        positioncible = Position.GetPositionAuCentreDeLaZone(zonedefense);
                    }
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendreRapidement"));
            }
            return positioncible;
        }


        /// <summary>
        /// The zone corners are listed in order around each rectangle, as (x1,y1), (x2,y1),
        /// (x2,y2), (x1,y2). The mirroring in CalculerLesLimitesDeZones depends on exactly four
        /// corners in this order.
        /// </summary>
        public override Position[] GetZone1()
        {
            return new[]{new Position(3.50,5.3),
                        new Position(8, 5.3),
                        new Position(8, 9.7),
                        new Position(3.50, 9.7)};
        }
        public override Position[] GetZone2()
        {
            return new[]{new Position(3.50,1.05),
                        new Position(7,1.05),
                        new Position(7,5.3),
                        new Position(3.50,5.3)};
        }
        public override Position[] GetZone3()
        {
            return new[]{new Position(3.50,9.7),
                        new Position(7,9.7),
                        new Position(7,14),
                        new Position(3.50,14)};
        }
        /// <summary>
        /// Zones 4 and 5 share the edge y = 7.5 and both sit between x = 0.8 and 3.50. Zones 1, 2
        /// and 3 sit beyond x = 3.50 and are stacked along y.
        /// </summary>
        public override Position[] GetZone4()
        {
            return new[]{new Position(0.8,4),
                        new Position(3.50,4),
                        new Position(3.50,7.5),
                        new Position(0.8,7.5)};
        }
        public override Position[] GetZone5()
        {
            return new[]{new Position(0.8,7.5),
                        new Position(3.50,7.5),
                        new Position(3.50,11),
                        new Position(0.8,11)};
        }



        #region TYPE



        /// <summary>
        /// HAck pour description et coloration
        /// </summary>
        /// <returns></returns>
        public override int TypeDeDefense()
        {
            return 3;
        }


        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so reference fields are shared with the copy. The static
            // zone arrays are shared by every instance anyway.
            return (Zone32)MemberwiseClone();
        }


        #endregion


        #region PRENDRE L'ANIM

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // This returns the animation, speed and look-at point last chosen by the move logic,
            // so it reflects the previous DeplaceMoiPourDefendre call.
            AnimationToDisplay animrep = new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
            return animrep;
        }

        #endregion


        #region UTILE


        /// <summary>
        /// Picks the mirrored zones when Score.IsDroite is true and the left zones otherwise. A
        /// post outside 1–5 returns null rather than the four-slot array, because the switch has no
        /// default and the initial array is never filled.
        /// </summary>
        protected  override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] posrep = new Position[4];
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1:
                        posrep = Zone1Droite;
                        break;
                    case 2:
                        posrep = Zone2Droite;
                        break;
                    case 3:
                        posrep = Zone3Droite;
                        break;
                    case 4:
                        posrep = Zone4Droite;
                        break;
                    case 5:
                        posrep = Zone5Droite;
                        break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1:
                        posrep = Zone1;
                        break;
                    case 2:
                        posrep = Zone2;
                        break;
                    case 3:
                        posrep = Zone3;
                        break;
                    case 4:
                        posrep = Zone4;
                        break;
                    case 5:
                        posrep = Zone5;
                        break;
                }
            }
            return posrep;
        }




        /// <summary>
        /// Must run before any defender calls GetZoneDeDefensePourLeJoueur, because all ten static
        /// zone arrays start null. It builds the left zones from GetZone1–5 and mirrors each one
        /// into the matching Droite array.
        /// </summary>
        public  static void CalculerLesLimitesDeZones()
        {
            Zone32 zoneunit = new Zone32();

                Zone1 = zoneunit.GetZone1();
                Zone2 = zoneunit.GetZone2();
                Zone3 = zoneunit.GetZone3();
                Zone4 = zoneunit.GetZone4();
                Zone5 = zoneunit.GetZone5();
                // The Droite arrays are allocated before being filled, because the loop below
                // writes into them through the bidon2 references.
                Zone1Droite = new Position[4];
                Zone2Droite = new Position[4];
                Zone3Droite = new Position[4];
                Zone4Droite = new Position[4];
                Zone5Droite = new Position[4];

                Position[][] bidon = new[] { Zone1, Zone2, Zone3, Zone4, Zone5 };
                Position[][] bidon2 = new[] { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };

                for (int i = 0; i < bidon.Length; i++)
                {
                    // Each mirrored zone takes its corners from the left zone shifted by two (0→2,
                    // 1→3, 2→0, 3→1), so after flipping the coordinates the corners stay in the
                    // same winding order. For Zone1 the corner (3.50, 5.3) ends up as corner 2 of
                    // Zone1Droite.
                    bidon2[i][2] = Match.InverserCoordonnees(bidon[i][0]);
                    bidon2[i][3] = Match.InverserCoordonnees(bidon[i][1]);
                    bidon2[i][0] = Match.InverserCoordonnees(bidon[i][2]);
                    bidon2[i][1] = Match.InverserCoordonnees(bidon[i][3]);
                }
        }







        #endregion
    }

}
