using System;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Joueurs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Defense.Zone
{
    /// <summary>
    /// Zone press defender. Each tick it either shadows its assigned opponent in the back court or
    /// holds its own zone near the basket. The static zone bounds are shared by every instance and
    /// must be filled by CalculerLesLimitesDeZones before any defender asks for its zone.
    /// </summary>
    public class ZonePress : DefenseDeZone
    {
#region ZONE

        /// <summary>
        /// Left-side bounds. Each is four corners taken from GetZone1 to GetZone5. They stay null
        /// until CalculerLesLimitesDeZones runs.
        /// </summary>
        public static Position[] Zone1;
        public static Position[] Zone2;
        public static Position[] Zone3;
        public static Position[] Zone4;
        public static Position[] Zone5;
        /// <summary>
        /// Right-side bounds, built by mirroring the left-side corners in
        /// CalculerLesLimitesDeZones. They are read when Score.IsDroite is true.
        /// </summary>
        public static Position[] Zone1Droite;
        public static Position[] Zone2Droite;
        public static Position[] Zone3Droite;
        public static Position[] Zone4Droite;
        public static Position[] Zone5Droite;

#endregion ZONE



#region CONSTRUCTEUR

        public ZonePress()
        {
        }

#endregion CONSTRUCTEUR



#region METHODES_PUBLIQUES

        /// <summary>
        /// Normal-mode tick. It checks set pieces and fouls first, then moves the defender with
        /// animations and applies fatigue for the distance covered.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // On fait le cast
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;

            // This must be set before base.FaisTonBoulot runs, so the base logic sees the current
            // simulation length.
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            // Any exception is logged, and the response built so far is still returned. In that
            // case no new position may have been added for this tick.
            try
            {
                // Par défaut, si il n'y pas d'action à entreprendre, le joueur reste sur place
                Position position_precedente = req.JoueurConcerne.GetLastPosition();

                // on regarde si on est sur une action particulière (remise en jeu, faute, interception)
                if (req.Parent.ActionPrecedente != null || (rep = EstCeQueJeFaisUneFaute(req, rep)).ActionPrecedente != null || (rep = EstCeQueJeFaisUneInterception(req, rep)).ActionPrecedente != null)
                {
                    // On ajoute un état sur place
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // la vitesse de déplacement par défaut
                    _vitesse = Systemes_CONSTANTES.GetVitesseMs(3);
                    // The default speed is level 3. It rises to level 4 when the team is set to
                    // foul directly, so the defender closes in faster.
                    if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                    {
                        // Si on doit faire une faute alors on accélère le rythme
                        _vitesse = Systemes_CONSTANTES.GetVitesseMs(4);
                    }

                    // Null is returned if the movement logic throws. That null is then passed to
                    // AjouterPosition and the distance computation.
                    Position nouvelle_position = DeplaceMoiPourDefendre(req);

                    // The target passed here is the basket on the side opposite Score.IsDroite,
                    // which is the reverse of the side used for the defensive computations.
                    req.JoueurConcerne.AjouterPosition(nouvelle_position, req.Parent.GetPositionCible(!req.Parent.Score.IsDroite), this);
                    // Counts only the ticks where the defender actually computed a move, not the
                    // set-piece ticks.
                    NombreIterations++;

                    // Fatigue is proportional to the distance between the previous and new
                    // positions. Staying in place adds no movement cost through this call.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_precedente, nouvelle_position));
                }
            }
            catch (Exception err)
            {
                // Gestion des erreurs
                Monitoring.Exception(err, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        /// <summary>
        /// Fast mode: the defender is placed directly, without animations and without the foul or
        /// interception checks. The duration parameters are not used here.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            // On fait le cast
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;

            // Set before the base call, as in normal mode.
            IsSimulationLongue = req.Parent.EstCeUneSimulationLongue;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // Par défaut, si il n'y pas d'action à entreprendre, le joueur reste sur place
                Position position_precedente = req.JoueurConcerne.GetLastPosition();
                // on défini la nouvelle position du joueur de façon à lui faire attendre d'autres actions

                // on peut y aller
                if (req.Parent.ActionPrecedente == null)
                {
                    // Placement only happens when there is no previous action. Otherwise no
                    // position is added this tick.
                    Position nouvelle_position = DeplaceMoiPourDefendreRapidement(req);

                    // The new position also serves as the target, because fast mode has no
                    // separate goal to orient toward.
                    req.JoueurConcerne.AjouterPosition(nouvelle_position, nouvelle_position, this);

                    // Fatigue here uses the jump distance, which can be larger than one
                    // normal-mode step.
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(position_precedente, nouvelle_position));
                }
            }
            catch (Exception err)
            {
                // Gestion des erreurs
                Monitoring.Exception(err, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
        }

#endregion METHODES_PUBLIQUES



#region METHODES_PRIVEES

        /// <summary>
        /// Chooses the defender's next position and animation for one normal-mode tick. Two cases
        /// apply: the reference position is outside the offensive half (shadow the assigned
        /// opponent), or inside it (hold the zone).
        /// </summary>
        protected override Position DeplaceMoiPourDefendre(ReqFaitTonBoulotJoueur req)
        {
            // Par défaut, si il n'y pas d'action à entreprendre, le joueur reste sur place
            Position nouvelle_position = null;

            // on défini la nouvelle position du joueur de façon à lui faire attendre d'autres actions
            try
            {
                // ON défini la position de défense par défaut !!!
                RapprocheMoiPourFaireFaute(req);

                // nouvelle_position is still null at this point, so this block always runs.
                if (nouvelle_position == null)
                {
                    // Position à Défendre
                    bool le_terrain_est_a_droite = req.Parent.Score.IsDroite;
                    // The basket being defended depends on which side the score says is on the
                    // right.
                    Position position_cible = req.Parent.GetPositionCible(le_terrain_est_a_droite);

                    // Position la plus proche du panier cible
                    Position position_defense = GetPositionDeReference(req);

                    // Position
                    Position position_decalee_pour_defendre = Position.DecalerPositionSelonNorme(position_cible, GetPositionDeReference(req), 0.7333333333333334, le_terrain_est_a_droite);

                    // From here on, everything about the opponent is read from the other team's
                    // rank.
                    byte rang_equipe_adverse = req.RangEquipeAdverse;

                    // Le joueur adverse est il sur le demi terrain offensif ou pas
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, rang_equipe_adverse, position_decalee_pour_defendre, (double)0))
                    {
                        // Moi et le Ballon
                        int jc = req.JoueurConcerne.DefenseurPosteIndex;

                        // Joueur à défendre
                        JoueurMatchJoue joueur_a_surveiller_adverse = req.Parent.Equipes[rang_equipe_adverse].Joueurs[jc];
                        Position position_joueur_a_defendre = joueur_a_surveiller_adverse.GetLastPosition();
                        // The opponent's current objective drives both the guard distance and the
                        // choice between waiting and moving. Later code casts it to
                        // FondamentalOffensif, so it must derive from that type.
                        FondamentalBasket action_joueur_a_defendre = joueur_a_surveiller_adverse.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;

                        Position position_actuelle_defenseur = req.JoueurConcerne.GetLastPosition();

                        // Position décalée à trouver
                        Position position_decalee = position_actuelle_defenseur;
                        double norme = Position.RetourneDistanceEntreDeuxPositions(position_joueur_a_defendre, position_cible);
                        // The guard spot is on the line from the basket through the opponent, at a
                        // factor of 1.1. That places the defender just beyond the opponent
                        // relative to the basket, between them and the back court.
                        position_decalee = Position.DecalerPositionSelonNorme(position_cible, position_joueur_a_defendre, 1.1, le_terrain_est_a_droite);

                        // Les données du joueur qui bouge
                        Position position_a_atteindre = new Position(position_joueur_a_defendre);

                        // Default speed level 2. It is overridden by the opponent's own speed for
                        // moves with or without the ball, and set to 3 for a penetration.
                        byte vitesse = 2;
                        if (action_joueur_a_defendre is DeplacementOffensifAvecBallon)
                        {
                            vitesse = ((DeplacementOffensifAvecBallon)action_joueur_a_defendre).VitesseDeDeplacement;
                        }
                        else if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                        {
                            vitesse = ((DeplacementOffensifSansBallon)action_joueur_a_defendre).VitesseDeDeplacement;
                        }
                        else if (action_joueur_a_defendre is Penetration)
                        {
                            vitesse = 3;
                        }

                        if (action_joueur_a_defendre is DeplacementOffensifAvecBallon)
                        {
                            position_a_atteindre = ((DeplacementOffensifAvecBallon)action_joueur_a_defendre).PositionAAtteindre;
                        }
                        else if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                        {
                            position_a_atteindre = ((DeplacementOffensifSansBallon)action_joueur_a_defendre).PositionAAtteindre;
                        }
                        else if (action_joueur_a_defendre is Penetration)
                        {
                            position_a_atteindre = ((Penetration)action_joueur_a_defendre).PositionAAtteindre;
                        }

                        // A move without a destination is treated as standing still: the trip
                        // length becomes zero.
                        if (position_a_atteindre == null)
                        {
                            position_a_atteindre = new Position(position_joueur_a_defendre);
                        }

                        double norme_trajet_a_realiser_vers_position = Position.RetourneNormeDUnVecteur(new Position(position_joueur_a_defendre.X - position_a_atteindre.X,
                                                                                                                     position_joueur_a_defendre.Y - position_a_atteindre.Y,
                                                                                                                     position_joueur_a_defendre.Z - position_a_atteindre.Z));

                        double norme_defense = Position.RetourneDistanceEntreDeuxPositions(position_actuelle_defenseur, position_cible);
                        double norme_attaque = Position.RetourneDistanceEntreDeuxPositions(position_joueur_a_defendre, position_cible);

                        // Example: defender 6 from the basket, opponent 8 away, trip 4. The result
                        // is 6 / 8 × 4 = 3. A zero opponent distance gives infinity or NaN.
                        double norme_effective_defense = (norme_defense / norme_attaque) * norme_trajet_a_realiser_vers_position;

                        double temps_attaquant = norme_trajet_a_realiser_vers_position / Systemes_CONSTANTES.GetVitesseMs(vitesse);

                        double temps = 0;
                        // A zero trip or zero speed would divide by zero, so the value stays 0 in
                        // that case.
                        if (temps_attaquant != 0)
                        {
                            temps = norme_effective_defense / temps_attaquant;
                        }

                        // Ball-handling actions and off-ball actions are handled in separate
                        // branches. Any action type not listed in a branch leaves
                        // nouvelle_position null.
                        if (((FondamentalOffensif)action_joueur_a_defendre).DoitPossederLaBalle)
                        {
                            // Against a dribble or penetration the defender always moves toward
                            // the guard spot.
                            if (action_joueur_a_defendre is DeplacementOffensifAvecBallon || action_joueur_a_defendre is Penetration)
                            {
                                // Le joueur attaquant est sur la phase de dribble
                                nouvelle_position = Position_Utils.GetPositionDeplacement(req, position_decalee, _vitesse);

                                // Un déplacement en dribble a déjà fait son animation
                                MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, position_joueur_a_defendre);
                            }
                            else if (action_joueur_a_defendre is AttendreAvecBallon || action_joueur_a_defendre is ReceptionPasse || action_joueur_a_defendre is ReceptionPasseArbitre || action_joueur_a_defendre is Tir)
                            {
                                // Le joueur attaquant est sur une phase de réception
                                if (Position_Utils.IsPositionAcceptable(position_decalee, position_actuelle_defenseur, 0.12))
                                {
                                    // Je reste sur place
                                    nouvelle_position = new Position(position_actuelle_defenseur);

                                    ChoisirAnimationDAttente(req.Parent, nouvelle_position, position_joueur_a_defendre, le_terrain_est_a_droite);
                                }
                                else
                                {
                                    // sinon on se déplace
                                    nouvelle_position = Position_Utils.GetPositionDeplacement(req, position_decalee, _vitesse);

                                    // Un déplacement type défenseur vers position à defendre
                                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, position_joueur_a_defendre);
                                }
                            }
                        }
                        else
                        {
                            // An off-ball move is always followed.
                            if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                            {
                                // Le joueur attaquant est sur la phase de dribble
                                nouvelle_position = Position_Utils.GetPositionDeplacement(req, position_decalee, _vitesse);

                                // Un déplacement type défenseur vers position à defendre
                                MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, position_joueur_a_defendre);
                            }
                            else if (action_joueur_a_defendre is AttendreSansBallon || action_joueur_a_defendre is Passe || action_joueur_a_defendre is PasseAArbitre || action_joueur_a_defendre is FaireEcran)
                            {
                                // Le joueur attaquant est sur une phase de réception
                                if (Position_Utils.IsPositionAcceptable(position_decalee, position_actuelle_defenseur, 0.12))
                                {
                                    // Je reste sur place
                                    nouvelle_position = new Position(position_actuelle_defenseur);

                                    ChoisirAnimationDAttente(req.Parent, nouvelle_position, position_joueur_a_defendre, le_terrain_est_a_droite);
                                }
                                else
                                {
                                    // sinon on se déplace
                                    nouvelle_position = nouvelle_position = Position_Utils.GetPositionDeplacement(req, position_decalee, _vitesse);

                                    // Un déplacement type défenseur vers position à defendre
                                    MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDef, position_joueur_a_defendre);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Le joueur est sur le demi terrain qui m'est attribué
                        Position la_ou_je_veux_me_placer = req.JoueurConcerne.GetLastPosition();
                        // Kept separately because la_ou_je_veux_me_placer is reassigned below,
                        // while this value stays the fallback position.
                        Position last_position = req.JoueurConcerne.GetLastPosition();

                        // Je récupère le tableau des limites de ma zone
                        Position[] ma_zone = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                        // The zone test uses the defender's current position, not the target
                        // position.
                        if (Position.IsPositionDansLaZone(la_ou_je_veux_me_placer, ma_zone))
                        {
                            // Je suis dans la zone je mets à jour ma position en reduisant legerement mon X afin de ne pas me coller au joueur défendu
                            Position position_defense_decalee = new Position(position_decalee_pour_defendre);
                            // The target is the shifted reference position brought into the zone's
                            // bounds by GetPositionDansLaZone.
                            la_ou_je_veux_me_placer = new Position(GetPositionDansLaZone(req, position_defense_decalee, ma_zone));
                            nouvelle_position = Position_Utils.GetPositionDeplacement(req, la_ou_je_veux_me_placer, _vitesse);

                            // If one step would leave the zone, the defender keeps its last
                            // position for this tick rather than crossing the boundary.
                            if (!Position.IsPositionDansLaZone(nouvelle_position, ma_zone))
                            {
                                // Je suis sorti de ma zone, je reste sur place
                                nouvelle_position = last_position;

                                ChoisirAnimationDAttente(req.Parent, nouvelle_position, position_defense, le_terrain_est_a_droite);
                            }
                            else if (Position_Utils.IsPositionAcceptable(nouvelle_position, last_position, 0.12))
                            {
                                // Si je n'ai pas de raison de bouger, je reste sur place
                                int rang_porteur = req.Parent.GetRangDuJoueurQuiALaBalle();

                                IElementAction action_joueur_porteur = null;

                                // The defender only stays put when a ball carrier exists (rank
                                // above -1) and that carrier is waiting with the ball or receiving
                                // a pass. Otherwise it keeps the moving animation, so it stays
                                // ready.
                                if (rang_porteur > -1 && (action_joueur_porteur = req.Parent.Equipes[req.Parent.Score.EquipeQuiPossedeLaBalle].Joueurs[rang_porteur].GetLastEtat().ActionAssociee) != null && (action_joueur_porteur is AttendreAvecBallon || action_joueur_porteur is ReceptionPasse))
                                {
                                    nouvelle_position = last_position;

                                    ChoisirAnimationDAttente(req.Parent, nouvelle_position, position_defense, le_terrain_est_a_droite);
                                }
                                else
                                {
                                    ChoisirAnimationDeDeplacement(_vitesse, position_defense, true, last_position, la_ou_je_veux_me_placer, position_defense, le_terrain_est_a_droite);
                                }
                            }
                            else
                            {
                                // Je me déplace
                                ChoisirAnimationDeDeplacement(_vitesse, position_defense, true, last_position, la_ou_je_veux_me_placer, position_defense, le_terrain_est_a_droite);
                            }
                        }
                        else
                        {
                            // Je suis sorti de ma zone, je me dirige vers le milieu de ma zone
                            la_ou_je_veux_me_placer = Position.GetPositionAuCentreDeLaZone(ma_zone);
                            // A defender outside its zone heads for the zone centre at the current
                            // speed. It may take several ticks to get back in.
                            nouvelle_position = Position_Utils.GetPositionDeplacement(req, la_ou_je_veux_me_placer, _vitesse);

                            // false is passed here, unlike the in-zone calls, and the look-at
                            // point is the zone centre instead of the defensive reference.
                            ChoisirAnimationDeDeplacement(_vitesse, la_ou_je_veux_me_placer, false, last_position, la_ou_je_veux_me_placer, position_defense, le_terrain_est_a_droite);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Gestion des erreurs
                Monitoring.Exception(err, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendre"));
            }

            return nouvelle_position;
        }

        /// <summary>
        /// Fast-mode version of the same decision. Positions are assigned directly with no step
        /// limit and no animation choice, so one call can move the defender any distance.
        /// </summary>
        protected override Position DeplaceMoiPourDefendreRapidement(ReqFaitTonBoulotJoueur req)
        {
            // Par défaut, si il n'y pas d'action à entreprendre, le joueur reste sur place
            Position nouvelle_position = null;

            // on défini la nouvelle position du joueur de façon à lui faire attendre d'autres actions
            try
            {
                // ON défini la position de défense par défaut !!!
                RapprocheMoiPourFaireFaute(req);

                // Always true at this point, as in normal mode.
                if (nouvelle_position == null)
                {
                    // Position à Défendre
                    bool le_terrain_est_a_droite = req.Parent.Score.IsDroite;
                    Position position_cible = req.Parent.GetPositionCible(le_terrain_est_a_droite);

                    // Position
                    Position position_decalee_pour_defendre = Position.DecalerPositionSelonNorme(position_cible, GetPositionDeReference(req), 0.7333333333333334, le_terrain_est_a_droite);

                    byte rang_equipe_adverse = req.RangEquipeAdverse;

                    // Le joueur adverse est il sur le demi terrain offensif ou pas
                    if (!Match.IsPositionDansDemiTerrainOffensif(req, rang_equipe_adverse, position_decalee_pour_defendre, (double)0))
                    {
                        // Moi et le Ballon
                        int jc = req.JoueurConcerne.DefenseurPosteIndex;

                        // Joueur à défendre
                        JoueurMatchJoue joueur_a_surveiller_adverse = req.Parent.Equipes[rang_equipe_adverse].Joueurs[jc];
                        Position position_joueur_a_defendre = joueur_a_surveiller_adverse.GetLastPosition();
                        FondamentalBasket action_joueur_a_defendre = joueur_a_surveiller_adverse.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;

                        Position position_actuelle_defenseur = req.JoueurConcerne.GetLastPosition();

                        // Position décalée à trouver
                        Position position_decalee = position_actuelle_defenseur;
                        double norme = Position.RetourneDistanceEntreDeuxPositions(position_joueur_a_defendre, position_cible);
                        position_decalee = Position.DecalerPositionSelonNorme(position_cible, position_joueur_a_defendre, 1.1, le_terrain_est_a_droite);

                        // Les données du joueur qui bouge
                        Position position_a_atteindre = new Position(position_joueur_a_defendre);

                        byte vitesse = 2;
                        if (action_joueur_a_defendre is DeplacementOffensifAvecBallon)
                        {
                            vitesse = ((DeplacementOffensifAvecBallon)action_joueur_a_defendre).VitesseDeDeplacement;
                        }
                        else if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                        {
                            vitesse = ((DeplacementOffensifSansBallon)action_joueur_a_defendre).VitesseDeDeplacement;
                        }
                        else if (action_joueur_a_defendre is Penetration)
                        {
                            vitesse = 3;
                        }

                        if (action_joueur_a_defendre is DeplacementOffensifAvecBallon)
                        {
                            position_a_atteindre = ((DeplacementOffensifAvecBallon)action_joueur_a_defendre).PositionAAtteindre;
                        }
                        else if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                        {
                            position_a_atteindre = ((DeplacementOffensifSansBallon)action_joueur_a_defendre).PositionAAtteindre;
                        }
                        else if (action_joueur_a_defendre is Penetration)
                        {
                            position_a_atteindre = ((Penetration)action_joueur_a_defendre).PositionAAtteindre;
                        }

                        if (position_a_atteindre == null)
                        {
                            position_a_atteindre = new Position(position_joueur_a_defendre);
                        }

                        double norme_trajet_a_realiser_vers_position = Position.RetourneNormeDUnVecteur(new Position(position_joueur_a_defendre.X - position_a_atteindre.X,
                                                                                                                     position_joueur_a_defendre.Y - position_a_atteindre.Y,
                                                                                                                     position_joueur_a_defendre.Z - position_a_atteindre.Z));

                        double norme_defense = Position.RetourneDistanceEntreDeuxPositions(position_actuelle_defenseur, position_cible);
                        double norme_attaque = Position.RetourneDistanceEntreDeuxPositions(position_joueur_a_defendre, position_cible);

                        double norme_effective_defense = (norme_defense / norme_attaque) * norme_trajet_a_realiser_vers_position;

                        double temps_attaquant = norme_trajet_a_realiser_vers_position / Systemes_CONSTANTES.GetVitesseMs(vitesse);

                        double temps = 0;
                        if (temps_attaquant != 0)
                        {
                            temps = norme_effective_defense / temps_attaquant;
                        }

                        if (((FondamentalOffensif)action_joueur_a_defendre).DoitPossederLaBalle)
                        {
                            // Jumps straight onto the guard spot, with no speed limit.
                            if (action_joueur_a_defendre is DeplacementOffensifAvecBallon || action_joueur_a_defendre is Penetration)
                            {
                                // Le joueur attaquant est sur la phase de dribble
                                nouvelle_position = position_decalee;

                                // Un déplacement en dribble a déjà fait son animation
                            }
                            else if (action_joueur_a_defendre is AttendreAvecBallon || action_joueur_a_defendre is ReceptionPasse || action_joueur_a_defendre is ReceptionPasseArbitre || action_joueur_a_defendre is Tir)
                            {
                                // Le joueur attaquant est sur une phase de réception
                                if (Position_Utils.IsPositionAcceptable(position_decalee, position_actuelle_defenseur, 0.12))
                                {
                                    // Je reste sur place
                                    nouvelle_position = new Position(position_actuelle_defenseur);
                                }
                                else
                                {
                                    // sinon on se déplace
                                    nouvelle_position = position_decalee;

                                    // Un déplacement type défenseur vers position à defendre 
                                }
                            }
                        }
                        else
                        {
                            if (action_joueur_a_defendre is DeplacementOffensifSansBallon)
                            {
                                // Le joueur attaquant est sur la phase de dribble
                                nouvelle_position = position_decalee;

                                // Un déplacement type défenseur vers position à defendre 
                            }
                            else if (action_joueur_a_defendre is AttendreSansBallon || action_joueur_a_defendre is Passe || action_joueur_a_defendre is PasseAArbitre || action_joueur_a_defendre is FaireEcran)
                            {
                                // Le joueur attaquant est sur une phase de réception
                                if (Position_Utils.IsPositionAcceptable(position_decalee, position_actuelle_defenseur, 0.12))
                                {
                                    // Je reste sur place
                                    nouvelle_position = new Position(position_actuelle_defenseur);
                                }
                                else
                                {
                                    // sinon on se déplace
                                    nouvelle_position = position_decalee;

                                    // Un déplacement type défenseur vers position à defendre
                                }
                            }
                        }
                    }
                    else
                    {
                        // Le joueur est sur le demi terrain qui m'est attribué
                        Position la_ou_je_veux_me_placer = req.JoueurConcerne.GetLastPosition();
                        Position last_position = req.JoueurConcerne.GetLastPosition();

                        // Je récupère le tableau des limites de ma zone
                        Position[] ma_zone = GetZoneDeDefensePourLeJoueur(req, PosteDeDefense);

                        // Inside the zone, the defender is placed on the clamped target without
                        // the one-step boundary check that normal mode performs.
                        if (Position.IsPositionDansLaZone(la_ou_je_veux_me_placer, ma_zone))
                        {
                            // Je suis dans la zone je mets à jour ma position en reduisant legerement mon X afin de ne pas me coller au joueur défendu
                            Position position_defense_decalee = new Position(position_decalee_pour_defendre);
                            nouvelle_position = new Position(GetPositionDansLaZone(req, position_defense_decalee, ma_zone));
                        }
                        else
                        {
                            // Je suis en dehors de ma zone, je me place au centre de ma zone
                            nouvelle_position = Position.GetPositionAuCentreDeLaZone(ma_zone);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Gestion des erreurs
                Monitoring.Exception(err, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("DeplaceMoiPourDefendreRapidement"));
            }

            return nouvelle_position;
        }

        /// <summary>
        /// Retourne les positions des limites de ma zone press
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone1()
        {
            // Zone rectangle with corners in order. Zone1 spans X 6.72 to 9.56 and Y 4.58 to 10.4.
            // Zones 4, 5 and 1 share this Y band and sit side by side along X.
            return new Position[]
            {
                new Position(6.72, 4.58),
                new Position(9.56, 4.58),
                new Position(9.56, 10.4),
                new Position(6.72, 10.4)
            };
        }

        /// <summary>
        /// Retourne les positions des limites de ma zone press
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone2()
        {
            // Zone2 spans X 3 to 7.9 and Y 1 to 4.58. It sits below the central band, so its top
            // edge meets their lower edge at Y 4.58.
            return new Position[]
            {
                new Position(3, 1),
                new Position(7.9, 1),
                new Position(7.9, 4.58),
                new Position(3, 4.58)
            };
        }

        /// <summary>
        /// Retourne les positions des limites de ma zone press
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone3()
        {
            // Zone3 spans X 3 to 7.9 and Y 10.4 to 14, mirroring Zone2 across the central band.
            return new Position[]
            {
                new Position(3, 10.4),
                new Position(7.9, 10.4),
                new Position(7.9, 14),
                new Position(3, 14)
            };
        }

        /// <summary>
        /// Retourne les positions des limites de ma zone press
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone4()
        {
            // Zone4 spans X 1 to 3.8 in the central band. Its right edge is Zone5's left edge.
            return new Position[]
            {
                new Position(1, 4.58),
                new Position(3.8, 4.58),
                new Position(3.8, 10.4),
                new Position(1, 10.4)
            };
        }

        /// <summary>
        /// Retourne les positions des limites de ma zone press
        /// </summary>
        /// <returns></returns>
        public override Position[] GetZone5()
        {
            // Zone5 spans X 3.8 to 6.7 in the central band, between Zone4 and Zone1.
            return new Position[]
            {
                new Position(3.8, 4.58),
                new Position(6.7, 4.58),
                new Position(6.7, 10.4),
                new Position(3.8, 10.4)
            };
        }

        /// <summary>
        /// Identifier returned for this defence type.
        /// </summary>
        public override int TypeDeDefense()
        {
            return 5;
        }

#endregion METHODES_PRIVEES



#region METHODES_PUBLICS

        public override FondamentalBasket Clone()
        {
            // This is a shallow copy. Reference-type fields are shared with the clone, and the
            // static zone arrays are shared by every instance anyway.
            ZonePress eb = (ZonePress)MemberwiseClone();

            return eb;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // The animation returned is the one chosen during the last movement. Fast mode never
            // chooses one, so whatever was stored earlier is returned. The arguments are not used.
            return new AnimationToDisplay(_AnimationChoisie, VitesseDAnimation, PointRegarde);
        }

#endregion METHODES_PUBLICS



#region METHODES_STATIQUES

        /// <summary>
        /// Defensive posts 1 to 5 map to their zone on the current court side. Any other post
        /// returns an array of four nulls.
        /// </summary>
        protected override Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            Position[] endroit_ou_defendre = new Position[4];

            // The right-side arrays are the mirrored ones, so they must already be filled.
            if (req.Parent.Score.IsDroite)
            {
                switch (joueur)
                {
                    case 1:
                        endroit_ou_defendre = Zone1Droite;
                        break;

                    case 2:
                        endroit_ou_defendre = Zone2Droite;
                        break;

                    case 3:
                        endroit_ou_defendre = Zone3Droite;
                        break;

                    case 4:
                        endroit_ou_defendre = Zone4Droite;
                        break;

                    case 5:
                        endroit_ou_defendre = Zone5Droite;
                        break;
                }
            }
            else
            {
                switch (joueur)
                {
                    case 1:
                        endroit_ou_defendre = Zone1;
                        break;

                    case 2:
                        endroit_ou_defendre = Zone2;
                        break;

                    case 3:
                        endroit_ou_defendre = Zone3;
                        break;

                    case 4:
                        endroit_ou_defendre = Zone4;
                        break;

                    case 5:
                        endroit_ou_defendre = Zone5;
                        break;
                }
            }

            return endroit_ou_defendre;
        }

        /// <summary>
        /// Fills all static zone bounds. It must run once before any ZonePress defends. Running it
        /// again rebuilds the arrays, and any array references held elsewhere keep the old values.
        /// </summary>
        public static void CalculerLesLimitesDeZones()
        {
            ZonePress zp = new ZonePress();

            Zone1 = zp.GetZone1();
            Zone2 = zp.GetZone2();
            Zone3 = zp.GetZone3();
            Zone4 = zp.GetZone4();
            Zone5 = zp.GetZone5();

            Zone1Droite = new Position[4];
            Zone2Droite = new Position[4];
            Zone3Droite = new Position[4];
            Zone4Droite = new Position[4];
            Zone5Droite = new Position[4];

            Position[][] zones = { Zone1, Zone2, Zone3, Zone4, Zone5 };
            Position[][] zones_droite = { Zone1Droite, Zone2Droite, Zone3Droite, Zone4Droite, Zone5Droite };

            for (int i = 0; i < zones.Length; i++)
            {
                // Each corner is mirrored and the pairs are swapped (0↔2, 1↔3). The mirrored
                // rectangle keeps its corners in a consistent order for the in-zone test and the
                // centre computation.
                zones_droite[i][2] = Match.InverserCoordonnees(zones[i][0], false);
                zones_droite[i][3] = Match.InverserCoordonnees(zones[i][1], false);
                zones_droite[i][0] = Match.InverserCoordonnees(zones[i][2], false);
                zones_droite[i][1] = Match.InverserCoordonnees(zones[i][3], false);
            }
        }

#endregion METHODES_STATIQUES
    }
}
