/*
 * Implements zone defence for a simulated match player: geometric helpers place the defender
 * inside a four-corner zone, random draws decide fouls and interceptions, and animation pickers
 * choose how a move or a wait is shown. A zone comes from one of GetZone1 to GetZone5, picked by
 * post number and mirrored through Match.InverserCoordonnees when the side flag is set.
 * GetPositionDansLaZone then walks along a line from a reference point and keeps the last step
 * still inside the zone. The foul and interception overrides read the request's match (clock,
 * teams, random source, CoefficientsPourBorner) and pass the chosen opponent's 1-based rank to
 * FaireUneFaute or FaireUneInterception. Several methods catch exceptions, log them through
 * Monitoring.Exception and return their default value.
 */
using System;
using LibTRANSVERSE.Classes;
using System.Xml.Serialization;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibBDD;
using LibLOCA;
using LibTRANSVERSE.Helper;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;


namespace LibMETIER.Systemes.ElementsSystemes.Defense
{
    /// <summary>
    /// Zone defence base class, serialized under the "Def2z" root; the XmlInclude entries let the
    /// serializer write and read the four derived zone layouts through this base type.
    /// </summary>
    [XmlRoot("Def2z", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    [XmlInclude(typeof(Zone.Zone131))]
    [XmlInclude(typeof(Zone.Zone23))]
    [XmlInclude(typeof(Zone.Zone32))]
    [XmlInclude(typeof(Zone.ZonePress))]
    public class DefenseDeZone : FondamentalDefensif
    {
        public int PosteDeDefense { get; set; }

        public DefenseDeZone() : base()
        {
        }

        
        /// <summary>
        /// Calcule la position à aller pour bloquer l'adversaire, selon son agressivité défensive
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        protected Position GetPositionMalusFromAgressivite(ReqFaitTonBoulotJoueur req, Position _posInitiale, Position _posFinale)
        {
            // The aggressiveness value is read once here and reused in the squared and cubed terms
            // below.
            double agressivite = req.JoueurConcerne.AgressiviteDefensive;
            // Cubic in AgressiviteDefensive giving the offset distance passed to
            // DecalerPositionSelonNorme; worked values: 0 gives about 20.13, 50 gives about 12.18
            // (1.02 - 4.21 - 4.77 + 20.13), and 100 gives about 1.92 (8.16 - 16.83 - 9.54 +
            // 20.13), so more aggressive defenders get a smaller offset.
            double valeurAgression = (0.0000081585081585081585 * agressivite * agressivite * agressivite
                                    - 0.001683316683316683 * agressivite * agressivite
                                    - 0.09537130637130636 * req.JoueurConcerne.AgressiviteDefensive
                                    + 20.131873916874);


            // The match's side flag is passed on so the offset is applied in the direction that
            // matches this side of the court.
            bool isDroite = req.Parent.Score.IsDroite;
            // The result comes from the Position helper alone; _posFinale is not changed here, and
            // the shifted point is returned.
            Position posFinale = Position.DecalerPositionSelonNorme(_posInitiale, _posFinale, valeurAgression, isDroite);

            return posFinale;
        }

        /// <summary>
        /// Recupere la position de reference du match
        /// </summary>
        /// <param name="req"></param>
        /// <returns></returns>
        protected Position GetPositionDeReference(ReqFaitTonBoulotJoueur req)
        {
            // The match ball's last recorded position is the reference point, with no correction
            // applied.
            Position posBalle = req.Parent.BallonDuMatch.GetLastPosition();
            return posBalle;
        }

        /// <summary>
        /// Recupere la position de l'attaquant le plus proche dans notre zone (si il y en a un)
        /// </summary>
        /// <param name="limiteZone"></param>
        /// <param name="rang_equipe_attaque"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        protected Position GetPositionOffensePlayerInMyZone(Position[] limiteZone, byte rang_equipe_attaque, MatchJoue parent)
        {
            // Only indices 0 to 4 are scanned, so the attacking team is assumed to have five
            // players in Joueurs.
            for (int i = 0; i <= 4; i++)
            {
                // rang_equipe_attaque indexes parent.Equipes directly; the caller picks which team
                // counts as attacking.
                Position posAttaquant = parent.Equipes[rang_equipe_attaque].Joueurs[i].GetLastPosition();
                if (Position.IsPositionDansLaZone(posAttaquant, limiteZone))
                {
                    return posAttaquant;
                }
            }
            // null means no attacker is inside the zone; when several are inside, the lowest index
            // wins, not the nearest one.
            return null;
        }

        /// <summary>
        /// Calcule la position qu'on devrait avoir dans la zone, pour garder le pied collé sur le porteur (si il vient en avant par exemple) après avoir calculé le malus d'agressivité
        /// </summary>
        /// <param name="req"></param>
        /// <param name="_positionMinimale"></param>
        /// <param name="limitesZone"></param>
        /// <returns></returns>
        protected Position GetPositionDansLaZone(ReqFaitTonBoulotJoueur req, Position _positionMinimale, Position[] limitesZone)
        {
            // The default result is a copy of the target point, so it is returned unchanged if the
            // first step already leaves the zone or if an exception is caught.
            Position retour = new Position(_positionMinimale);
            try
            {
                // This overload starts the walk from the defender's own last position and moves
                // toward _positionMinimale.
                Position _positionDeReference = req.JoueurConcerne.GetLastPosition();
                double pas_longueur = 1;
                double x_point_min = _positionMinimale.X;
                double y_point_min = _positionMinimale.Y;
                double x_point_ref = _positionDeReference.X;
                double y_point_ref = _positionDeReference.Y;

                // The straight-line distance from the reference point to the target sets the
                // number of unit steps; for reference (0,0) and target (3,4) it is 5.
                double longueur = Math.Sqrt(((x_point_min - x_point_ref) * (x_point_min - x_point_ref)) + ((y_point_min - y_point_ref) * (y_point_min - y_point_ref)));
                // Ceiling makes sure a partial last step is still taken, so a distance of 4.2
                // gives 5 iterations; equal points give 0 iterations and leave the default result.
                int nb_iteration = Convert.ToInt32(Math.Ceiling(longueur / pas_longueur));
                double numerateur = y_point_min - y_point_ref;
                double denominateur = x_point_min - x_point_ref;
                double coeff_direction = 0;
                // A zero numerator (horizontal line) or zero denominator (vertical line) both give
                // slope 0; the vertical case is then handled apart in the loop, because a slope-0
                // line would be wrong for it.
                if (denominateur == 0 || numerateur == 0)
                {
                    coeff_direction = 0;
                }
                else
                {
                    coeff_direction = numerateur / denominateur;
                }

                // y-intercept of the line y = slope * x + b through the reference point, used to
                // rebuild y from each new x.
                double pos_origine_y = y_point_ref - (coeff_direction * x_point_ref);

                double new_x = 0;
                double new_y = 0;
                double prev_x = 0;
                double prev_y = 0;
                // sqrt(1 + slope²) turns a unit length along the line into its x component; for
                // slope 4/3 this is 5/3.
                double dCoucou1 = 1 + coeff_direction * coeff_direction;
                dCoucou1 = Math.Sqrt(dCoucou1);
                // x advance per step, so each step is pas_longueur long along the line; for slope
                // 4/3 it is 0.6, and from (0,0) the steps go (0.6,0.8), (1.2,1.6)… up to (3,4).
                double dCoucou2 = pas_longueur / dCoucou1;

                bool dernier_point_valide = false;

                // The loop stops after nb_iteration steps or at the first step found outside the
                // zone, whichever comes first.
                for (int i = 1; i <= nb_iteration && !dernier_point_valide; i++)
                {
                    if (i == 1)
                    {
                        prev_x = x_point_ref;
                        prev_y = y_point_ref;
                    }
                    else
                    {
                        prev_x = new_x;
                        prev_y = new_y;
                    }
                    // A target left of the reference moves x down; otherwise x moves up, or in the
                    // vertical case x stays fixed.
                    if (x_point_min < x_point_ref)
                    {
                        new_x = prev_x - dCoucou2;
                        new_y = coeff_direction * new_x + pos_origine_y;
                    }
                    else
                    {
                        // Vertical case (same x): since the slope was forced to 0, y is stepped
                        // directly by the full step length, up or down toward the target.
                        if (denominateur == 0)
                        {
                            new_x = prev_x;
                            if (y_point_min > y_point_ref)
                            {
                                new_y = prev_y + dCoucou2;
                            }
                            else
                            {
                                new_y = prev_y - dCoucou2;
                            }
                        }
                        else
                        {
                            new_x = prev_x + dCoucou2;
                            new_y = coeff_direction * new_x + pos_origine_y;
                        }
                    }

                    Position newPosition = new Position(new_x, new_y);
                    // Each step still inside the zone becomes the new result; the walk never goes
                    // back into the zone once it has left it.
                    if (Position.IsPositionDansLaZone(newPosition, limitesZone))
                    {
                        retour = new Position(newPosition);
                    }
                    else
                    {
                        // The first step outside the zone ends the loop, so the result is the last
                        // inside point along the path.
                        dernier_point_valide = true;
                    }

                }

            }
            catch (Exception ex)
            {
                // On failure the result stays as far as the walk had reached, starting from the
                // copy of the target point.
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDansLaZone"));
            }



            return retour;
        }

        /// <summary>
        /// Same unit-step walk as the overload above, but it starts from the zone's centre instead
        /// of the defender, so no match request is needed.
        /// </summary>
        protected Position GetPositionDansLaZone(Position _positionMinimale, Position[] limitesZone)
        {
            Position retour = new Position(_positionMinimale);
            try
            {
                // Zone centre as computed by GetPositionAuCentreDeLaZone; the walk goes from it
                // toward _positionMinimale and stops at the zone's edge.
                Position _positionDeReference = Position.GetPositionAuCentreDeLaZone(limitesZone);
                double pas_longueur = 1;
                double x_point_min = _positionMinimale.X;
                double y_point_min = _positionMinimale.Y;
                double x_point_ref = _positionDeReference.X;
                double y_point_ref = _positionDeReference.Y;

                double longueur = Math.Sqrt(((x_point_min - x_point_ref) * (x_point_min - x_point_ref)) + ((y_point_min - y_point_ref) * (y_point_min - y_point_ref)));
                int nb_iteration = Convert.ToInt32(Math.Ceiling(longueur / pas_longueur));
                double numerateur = y_point_min - y_point_ref;
                double denominateur = x_point_min - x_point_ref;
                double coeff_direction = 0;
                if (denominateur == 0 || numerateur == 0)
                {
                    coeff_direction = 0;
                }
                else
                {
                    coeff_direction = numerateur / denominateur;
                }

                double pos_origine_y = y_point_ref - (coeff_direction * x_point_ref);

                double new_x = 0;
                double new_y = 0;
                double prev_x = 0;
                double prev_y = 0;
                double dCoucou1 = 1 + coeff_direction * coeff_direction;
                dCoucou1 = Math.Sqrt(dCoucou1);
                double dCoucou2 = pas_longueur / dCoucou1;

                bool dernier_point_valide = false;

                for (int i = 1; i <= nb_iteration && !dernier_point_valide; i++)
                {
                    if (i == 1)
                    {
                        prev_x = x_point_ref;
                        prev_y = y_point_ref;
                    }
                    else
                    {
                        prev_x = new_x;
                        prev_y = new_y;
                    }
                    if (x_point_min < x_point_ref)
                    {
                        new_x = prev_x - dCoucou2;
                        new_y = coeff_direction * new_x + pos_origine_y;
                    }
                    else
                    {
                        if (denominateur == 0)
                        {
                            new_x = prev_x;
                            if (y_point_min > y_point_ref)
                            {
                                new_y = prev_y + dCoucou2;
                            }
                            else
                            {
                                new_y = prev_y - dCoucou2;
                            }
                        }
                        else
                        {
                            new_x = prev_x + dCoucou2;
                            new_y = coeff_direction * new_x + pos_origine_y;
                        }
                    }

                    Position newPosition = new Position(new_x, new_y);
                    if (Position.IsPositionDansLaZone(newPosition, limitesZone))
                    {
                        retour = new Position(newPosition);
                    }
                    else
                    {
                        dernier_point_valide = true;
                    }

                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionDansLaZone"));
            }



            return retour;
        }

        /// <summary>
        /// Calcule ma position dans la zone, preferentiellement dans le coin que mon agresseur est en train de viser
        /// </summary>
        /// <param name="balle"></param>
        /// <param name="poste"></param>
        /// <returns></returns>
        public Position PositionEstimee(Position balle, int poste, bool droite)
        {
            // Stays null when an exception is caught, so callers get null rather than a position
            // on failure.
            Position posEst = null;
            try
            {
                Position posBalle = balle;
                // The zone for the post, already mirrored when droite is set; an unknown post
                // gives four null corners.
                Position[] zoneDefenseur = GetZoneDeDefensePourLeJoueur(poste, droite);

                Position centreZoneDefenseur = Position.GetPositionAuCentreDeLaZone(zoneDefenseur);

                // This result replaces the centre computed just above: the point reached walking
                // from the zone centre toward the ball, clipped at the zone's edge.
                centreZoneDefenseur = new Position(GetPositionDansLaZone(new Position(posBalle), zoneDefenseur));


                // Fixed nudge of 0.55 on each axis: X goes up on the right side and down on the
                // left, while Y always goes down.
                if (droite)
                {
                    centreZoneDefenseur.X += 0.55;
                    centreZoneDefenseur.Y -= 0.55;
                }
                else
                {
                    centreZoneDefenseur.X -= 0.55;
                    centreZoneDefenseur.Y -= 0.55;
                }
                posEst = new Position(centreZoneDefenseur.X, centreZoneDefenseur.Y);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionEstimee"));
            }
            // A fresh Position is returned, not the object the helpers produced.
            return posEst;
        }


        /// <summary>
        /// Méthode virtuelle abstraite représentant la zone 5
        /// </summary>
        /// <returns></returns>
        public virtual Position[] GetZone5()
        {
            // Base version gives four null slots; each derived layout listed in the XmlInclude
            // attributes can override the GetZone methods to return its own corners.
            return new Position[4];
        }

        /// <summary>
        /// Méthode virtuelle abstraite représentant la zone 4
        /// </summary>
        /// <returns></returns>
        public virtual Position[] GetZone4()
        {
            return new Position[4];
        }

        /// <summary>
        /// Méthode virtuelle abstraite représentant la zone 3
        /// </summary>
        /// <returns></returns>
        public virtual Position[] GetZone3()
        {
            return new Position[4];
        }

        /// <summary>
        /// Méthode virtuelle abstraite représentant la zone 2
        /// </summary>
        /// <returns></returns>
        public virtual Position[] GetZone2()
        {
            return new Position[4];
        }

        /// <summary>
        /// Méthode virtuelle abstraite représentant la zone 1
        /// </summary>
        /// <returns></returns>
        public virtual Position[] GetZone1()
        {
            return new Position[4];
        }


        /// <summary>
        /// Récupérer la zone de mon joueur
        /// </summary>
        /// <param name="req"></param>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected virtual Position[] GetZoneDeDefensePourLeJoueur(ReqFaitTonBoulotJoueur req, int joueur)
        {
            // Four null slots are returned if the post is not 1 to 5 or if an exception is caught
            // before the mirroring is done.
            Position[] retour = new Position[4];
            try
            {
                Position[] zoneBaseDuJoueur = new Position[4];
                // joueur is a 1-based post number: 1 maps to GetZone1 and so on to 5.
                switch (joueur)
                {
                    case 1: zoneBaseDuJoueur = GetZone1(); break;
                    case 2: zoneBaseDuJoueur = GetZone2(); break;
                    case 3: zoneBaseDuJoueur = GetZone3(); break;
                    case 4: zoneBaseDuJoueur = GetZone4(); break;
                    case 5: zoneBaseDuJoueur = GetZone5(); break;
                }

                // On the right side each corner is mirrored, and slots 0 and 2 and slots 1 and 3
                // are swapped, so the corner order is rotated by two.
                if (req.Parent.Score.IsDroite)
                {
                    retour[2] = Match.InverserCoordonnees(zoneBaseDuJoueur[0]);
                    retour[3] = Match.InverserCoordonnees(zoneBaseDuJoueur[1]);
                    retour[0] = Match.InverserCoordonnees(zoneBaseDuJoueur[2]);
                    retour[1] = Match.InverserCoordonnees(zoneBaseDuJoueur[3]);
                }
                else
                {
                    // Left side returns the same array object GetZoneN gave, not a copy, so
                    // changes made by a caller reach that array.
                    retour = zoneBaseDuJoueur;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + "PosDef :" + joueur + " > " + MethodInfoHelper.GetCurrentMethod("GetZoneDeDefensePourLeJoueur"));
            }
            return retour;
        }

        /// <summary>
        /// Récupérer la zone de mon joueur
        /// </summary>
        /// <param name="poste"></param>
        /// <param name="droite"></param>
        /// <returns></returns>
        protected Position[] GetZoneDeDefensePourLeJoueur(int poste, bool droite)
        {
            // Same as the request-based overload, but the side comes from the droite argument
            // instead of req.Parent.Score.IsDroite.
            Position[] retour = new Position[4];
            try
            {
                Position[] zoneBaseDuJoueur = new Position[4];
                switch (poste)
                {
                    case 1: zoneBaseDuJoueur = GetZone1(); break;
                    case 2: zoneBaseDuJoueur = GetZone2(); break;
                    case 3: zoneBaseDuJoueur = GetZone3(); break;
                    case 4: zoneBaseDuJoueur = GetZone4(); break;
                    case 5: zoneBaseDuJoueur = GetZone5(); break;
                }

                // Same mirroring and 0↔2, 1↔3 slot swap as the request-based overload.
                if (droite)
                {
                    retour[2] = Match.InverserCoordonnees(zoneBaseDuJoueur[0]);
                    retour[3] = Match.InverserCoordonnees(zoneBaseDuJoueur[1]);
                    retour[0] = Match.InverserCoordonnees(zoneBaseDuJoueur[2]);
                    retour[1] = Match.InverserCoordonnees(zoneBaseDuJoueur[3]);
                }
                else
                {
                    retour = zoneBaseDuJoueur;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetZoneDeDefensePourLeJoueur"));
            }
            return retour;
        }

        /// <summary>
        /// Choisir l'animation à jouer en fonction de pas mal de parametres
        /// </summary>
        /// <param name="_vitesse"></param>
        /// <param name="_pointRegarde"></param>
        /// <param name="isDansSaZone"></param>
        protected void ChoisirAnimationDeDeplacement(Double _vitesse, Position _pointRegarde, bool isDansSaZone, Position _posInitiale, Position _posAAtteindre, Position _posDeLaBalle, bool AttaqueADroite)
        {
            // Defaults used when a long simulation skips the choice or when an exception is
            // caught: normal run, null look point, animation speed 0, still sent by the call at
            // the end.
            AnimationDetails anim_courante = Representations_CONSTANTES.CourseNormaleSansBallon;
            float vit_anim_courante = 0;
            Position posReg = null;
            try
            {
                // In a long simulation no animation is worked out; only the defaults above are
                // sent.
                if(!IsSimulationLongue)
                {
                    posReg = new Position(_pointRegarde);
                    if (isDansSaZone)
                    {

                        // Inside the zone the defender faces the ball, whatever _pointRegarde
                        // says.
                        posReg = _posDeLaBalle;

                        // Vector from the target point back to the start; its angle with the ball
                        // vector below decides forward, backward or sideways shuffling.
                        Position vect_position_initiale_defense = new Position(_posInitiale.X - _posAAtteindre.X,
                                                                                 _posInitiale.Y - _posAAtteindre.Y,
                                                                                 _posInitiale.Z - _posAAtteindre.Z);


                        Position vect_position_actuelle_defense = new Position(_posInitiale.X - _posDeLaBalle.X,
                                                                                 _posInitiale.Y - _posDeLaBalle.Y,
                                                                                 _posInitiale.Z - _posDeLaBalle.Z);



                        // Dot product of the two vectors on X and Y only, over the product of
                        // their norms as given by RetourneNormeDUnVecteur, giving the cosine of
                        // the angle between them.
                        double numerateur = (vect_position_initiale_defense.X * vect_position_actuelle_defense.X) + (vect_position_initiale_defense.Y * vect_position_actuelle_defense.Y); double denominateur = Position.RetourneNormeDUnVecteur(vect_position_initiale_defense) * Position.RetourneNormeDUnVecteur(vect_position_actuelle_defense);
                        double cos_angle_vect = (numerateur / denominateur);
                        // Angle in degrees; with vectors (1,0) and (0,1) the cosine is 0, giving
                        // 90° and a sideways shuffle.
                        double angle_vect = Math.Acos(cos_angle_vect) * 180 / Math.PI;

                        // Between 30° and 150° the move is sideways to the ball line and
                        // ChoisirAnimationDePasChasses picks the side; under 30° the backward
                        // shuffle is used and over 150° the forward one, all at speed 1.2.
                        if (angle_vect > 30 && angle_vect < 150)
                        {
                            vit_anim_courante = 1.2f;
                            anim_courante = ChoisirAnimationDePasChasses(_posInitiale, _posDeLaBalle, vect_position_initiale_defense, AttaqueADroite);
                        }
                        else if (angle_vect < 30)
                        {
                            vit_anim_courante = 1.2f;
                            anim_courante = Representations_CONSTANTES.PasChassesArriereSansBallon;

                        }
                        else if (angle_vect > 150)
                        {
                            vit_anim_courante = 1.2f;
                            anim_courante = Representations_CONSTANTES.PasChassesAvanceSansBallon;

                        }
                        else
                        {
                            ChoisirAnimationDePasChasses(_posInitiale, _posDeLaBalle, vect_position_initiale_defense, AttaqueADroite);
                        }

                    }
                    else
                    {
                        // Outside the zone the gait comes from the speed bands in
                        // Systemes_CONSTANTES, each widened by a small margin (0.2, 0.5, 0.5, 0.3)
                        // and checked from slowest to fastest.
                        if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT) + 0.2)
                        {
                            anim_courante = Representations_CONSTANTES.MarcheSansBallon;
                            // Animation speed is the move speed divided by a per-gait factor; a
                            // speed of 4 in the normal band plays at 4 / 3.2 = 1.25.
                            vit_anim_courante = ((float)_vitesse) / 1.5f;
                        }
                        else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_LENT_PLUS) + 0.5)
                        {
                            anim_courante = Representations_CONSTANTES.CourseLenteSansBallon;
                            vit_anim_courante = ((float)_vitesse) / 2;
                        }
                        else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL) + 0.5)
                        {
                            anim_courante = Representations_CONSTANTES.CourseNormaleSansBallon;
                            vit_anim_courante = ((float)_vitesse) / 3.2f;
                        }
                        else if (_vitesse <= Systemes_CONSTANTES.GetVitesseMs(Systemes_CONSTANTES.DEPLACEMENT_NORMAL_PLUS) + 0.3)
                        {
                            anim_courante = Representations_CONSTANTES.CourseNormaleSansBallon;
                            vit_anim_courante = ((float)_vitesse) / 4.8f;
                        }
                        else
                        {
                            anim_courante = Representations_CONSTANTES.CourseRapideSansBallon;
                            vit_anim_courante = ((float)_vitesse) / 6.1f;
                        }
                    }
                    
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimationDeDeplacement"));
            }
                // The float speed is widened to double for MettreAJourLAnimationChoisie, which is
                // reached even after a caught exception.
                double r= (double)vit_anim_courante;
                this.MettreAJourLAnimationChoisie(anim_courante, posReg, r);
        }

        private AnimationDetails ChoisirAnimationDePasChasses(Position _posActuelleDuDefenseur, Position _positionDeLaBalle, Position VecteurDeplacementDefenseur, bool AttaqueADroite)
        {
            // The waiting animation is only a starting value, since every branch below replaces it
            // with a left or right shuffle.
            AnimationDetails pas_chasses_souhaite = Representations_CONSTANTES.AttendreSansBallonDef;
            double coeff_dir = 0;
            // Ratio X/Y of the move vector; when Y is 0 the ratio stays 0, so the right shuffle is
            // chosen.
            if (VecteurDeplacementDefenseur.Y != 0)
                coeff_dir = (VecteurDeplacementDefenseur.X / VecteurDeplacementDefenseur.Y);

            // A positive ratio picks the left shuffle and zero or negative picks the right one.
            if (AttaqueADroite)
            {
                if (coeff_dir > 0)
                {
                    pas_chasses_souhaite = Representations_CONSTANTES.PasChassesGaucheSansBallon;
                }
                else
                {
                    pas_chasses_souhaite = Representations_CONSTANTES.PasChassesDroiteSansBallon;
                }
            }
            else
            {
                if (coeff_dir > 0)
                {
                    pas_chasses_souhaite = Representations_CONSTANTES.PasChassesGaucheSansBallon;
                }
                else
                {
                    pas_chasses_souhaite = Representations_CONSTANTES.PasChassesDroiteSansBallon;
                }
            }

            return pas_chasses_souhaite;
        }

        /// <summary>
        /// Choisir l'animation à jouer en fonction de pas mal de parametres, met l'animation d'attente
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="_posActuelleDuDefenseur"></param>
        /// <param name="_positionDeLAttaquant"></param>
        /// <param name="droite"></param>
        protected void ChoisirAnimationDAttente(MatchJoue parent, Position _posActuelleDuDefenseur, Position _positionDeLAttaquant, bool droite)
        {
            // The match decides whether the defender counts as inside for this side; that picks
            // the inside or outside set of waiting animations.
            bool jEstALInterieur = parent.EstCeQueLeJoueurEstALInterieur(_posActuelleDuDefenseur, droite);


            if (jEstALInterieur)
            {
                // With droite set, the upper half of the court (Y above half the height) maps to
                // the Gauche animation and the lower half to Droite; without droite the mapping is
                // reversed, so the stance mirrors with the side.
                if (droite && _posActuelleDuDefenseur.Y > (Terrain_CONSTANTES.DimensionTerrainHauteur / 2))
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant);
                }
                else if (droite)
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant);
                }
                else if (_posActuelleDuDefenseur.Y > (Terrain_CONSTANTES.DimensionTerrainHauteur / 2))
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureDroite, _positionDeLAttaquant);
                }
                else
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseInterieureGauche, _positionDeLAttaquant);
                }
            }
            else
            {
                // Same half-court and side mapping as the inside case, using the outside waiting
                // animations, while facing the attacker's position.
                if (droite && _posActuelleDuDefenseur.Y > (Terrain_CONSTANTES.DimensionTerrainHauteur / 2))
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant);
                }
                else if (droite)
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant);
                }
                else if (_posActuelleDuDefenseur.Y > (Terrain_CONSTANTES.DimensionTerrainHauteur / 2))
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureDroite, _positionDeLAttaquant);
                }
                else
                {
                    this.MettreAJourLAnimationChoisie(Representations_CONSTANTES.AttendreSansBallonDefenseExterieureGauche, _positionDeLAttaquant);
                }
            }

        }


        /// <summary>
        /// Décider si le joueur fait une faute sur l'adversaire le plus proche
        /// </summary>
        /// <param name="req"></param>
        /// <param name="rep"></param>
        /// <returns></returns>
        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneFaute(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            try
            {
                // No foul is considered while the match clock is stopped.
                if (req.Parent.Score.IsTempsDefileActuellement)
                {
                   

                        // A foul is tried when the team asks for direct fouls, or otherwise only
                        // while Horloge24 is strictly between 2000 and 18000.
                        if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement || (req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 18000) )
                        {
                            int cpt = 0;
                            double distanceMin = 500;
                            // In direct-foul mode the target is not the nearest opponent but the
                            // opponent whose current objective requires holding the ball.
                            bool autoriserFauteATrois = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement;
                            byte rangEquipeAdverse = req.RangEquipeAdverse;
                            Position posJDefenseur = req.JoueurConcerne.GetLastPosition();
                            JoueurMatchJoue joueurJEnCours = null;
                            // Walks the five opponents; in normal mode cpt ends as the index of
                            // the nearest, starting from a 500 ceiling.
                            for (int i = 0; i < 5; i++)//ON RECUPERE LE PLUS PROCHE DU JOUEUR QUI FAUTE
                            {
                                joueurJEnCours = req.Parent.Equipes[rangEquipeAdverse].Joueurs[i];
                                double distIJ = Position.RetourneDistanceEntreDeuxPositions(posJDefenseur, joueurJEnCours.GetLastPosition());

                                // In direct-foul mode this branch is skipped and the else-if below
                                // sets distanceMin to the ball-seeking opponent's distance,
                                // whatever its size; if several match, the last one in order wins.
                                if (distIJ < distanceMin && !autoriserFauteATrois)
                                {

                                    distanceMin = distIJ;
                                    cpt = i;
                                }
                                else if (autoriserFauteATrois && joueurJEnCours.GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
                                {
                                    distanceMin = distIJ;
                                    cpt = i;
                                }
                            }
                            // A foul is possible only within 1.7 of the target; in direct-foul
                            // mode with no ball-seeking opponent distanceMin stays 500 and nothing
                            // happens.
                            if (distanceMin < 1.7)
                            {

                                // Three quartic polynomials follow: fatigue feeds valeur_fatigue,
                                // ExperienceMatch (held in interceptionJoueur) feeds valeur_agr,
                                // and AgressiviteDefensive (agress) feeds valeur_intert.
                                int agress = req.JoueurConcerne.AgressiviteDefensive;
                                int interceptionJoueur = req.JoueurConcerne.ObjetJoueur.Attributs.ExperienceMatch;
                                double fatigue = req.JoueurConcerne.Fatigue;


                                double valeur_base = 40;

                                // Fatigue factor; at fatigue 0 it equals its constant, about 2.82,
                                // and the linear term lowers it as fatigue grows at first.
                                double valeur_fatigue = (0.0000000215418377 * Math.Pow(fatigue, 4)) - (0.0000033953684211 * Math.Pow(fatigue, 3))
                                    + (0.0001783694368084 * Math.Pow(fatigue, 2)) - (0.0236014374065484 * fatigue) + 2.8227990398057942d;

                                double valeur_agr = (-0.0000260540949004 * Math.Pow(interceptionJoueur, 4)) + (0.0011298886165272 * Math.Pow(interceptionJoueur, 3))
                                    - (0.0128308778766946 * Math.Pow(interceptionJoueur, 2)) - (0.0517658268503831 * interceptionJoueur) + 2.0532881842755275d;

                                double valeur_intert = (0.0000000662218169 * Math.Pow(agress, 4)) - (0.0000150984001 * Math.Pow(agress, 3))
                                    + (0.0011066645 * Math.Pow(agress, 2)) - (0.0120164327 * agress) + 0.1145515487810494d;


                                double facteurApproche = 1;
                                // The foul chance is halved 4 times in 5 when the target is not
                                // the player holding the ball, comparing that rank with the
                                // 0-based cpt.
                                int rangQuiAcqui = req.Parent.GetRangDuJoueurQuiALaBalle();
                                if (rangQuiAcqui != cpt)
                                {
                                    // Next(0, 5) returns 0 to 4, so only a draw of 1 in five keeps
                                    // the full factor.
                                    if (req.Parent.Aleatoire.Next(0, 5) != 1)
                                    {
                                            facteurApproche = 0.5;
                                    }
                                }


                                // Product of base 40, the three polynomial factors and the
                                // proximity factor; this value, scaled by 0.96, is the success
                                // input.
                                double valeur_finale = valeur_base * valeur_intert * valeur_agr * valeur_fatigue * facteurApproche;

                                // 0.96 × valeur_finale is passed to
                                // GetReussiteFromPourcentage100000, which returns whether the foul
                                // happens.
                                bool autoriser = req.Parent.GetReussiteFromPourcentage100000((0.96 * valeur_finale));

                                // Bounding coefficients override the draw: a required foul wins
                                // first, and only if none is required can a forbidden one cancel
                                // it.
                                if (req.Parent.CoefficientsPourBorner.UneFauteEstElleNecessaire(req))
                                {
                                    autoriser = true;
                                }
                                else if (req.Parent.CoefficientsPourBorner.UneFauteEstElleInterdite(req))
                                {
                                    autoriser = false;
                                }
                                // In direct-foul mode the foul is made whatever the draw or the
                                // bounds gave.
                                if (autoriser || autoriserFauteATrois)
                                {

                                    // FaireUneFaute takes a 1-based opponent rank, hence cpt + 1,
                                    // and may replace the response returned.
                                    rep = this.FaireUneFaute(cpt + 1, req, rep);
                                }
                            }
                        }
                    

                    
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJeFaisUneFaute"));
            }
            return rep;
        }


        /// <summary>
        /// Placer le joueur sur une interception (ou part il va intercepter)
        /// </summary>
        /// <param name="req"></param>
        /// <param name="rep"></param>
        /// <returns></returns>
        protected override RepFaitTonBoulotJoueur EstCeQueJeFaisUneInterception(ReqFaitTonBoulotJoueur req, RepFaitTonBoulotJoueur rep)
        {
            // Interceptions need the clock running and Horloge24 strictly between 2000 and 21000;
            // no try/catch here, so exceptions reach the caller.
            if (req.Parent.Score.IsTempsDefileActuellement && (req.Parent.Score.Horloge24 > 2000 && req.Parent.Score.Horloge24 < 21000))
            {
                
                
                        // -1 means no holder to intercept from; the check below tests it before
                        // indexing, so that index is only used when valid.
                        int rangJQuiALaBalle = req.Parent.GetRangDuJoueurQuiALaBallePourInterception();
                        int rangequipQuiALaBalle = req.Parent.GetRangEquipeQuiALaBalle();
                        // The defender must be within 1.8 of the ball holder on the team that has
                        // the ball.
                        if (rangJQuiALaBalle > -1 && Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.Equipes[rangequipQuiALaBalle].Joueurs[rangJQuiALaBalle].GetLastPosition()) < 1.8)
                        {

                            int agress = req.JoueurConcerne.AgressiviteDefensive;
                            int attInterception = req.JoueurConcerne.ObjetJoueur.Attributs.InterceptionMatch;

                            double valeur_base = 50;

                            // Quartic in InterceptionMatch; at 0 it gives about 0.27, and the
                            // positive linear term raises it with the attribute.
                            double valeur_att = (0.0000119151962103 * Math.Pow(attInterception, 4)) - (0.0002199717091202 * Math.Pow(attInterception, 3))
                                + (0.001104295540697 * Math.Pow(attInterception, 2)) + (0.0600307128695988 * attInterception) + 0.2732133640244234d;

                            double valeur_agr = (0.0000000434089119 * Math.Pow(agress, 4)) - (0.0000022489536522 * Math.Pow(agress, 3))
                                + (0.0000542976349838 * Math.Pow(agress, 2)) + (0.00790557679930841 * agress) + 0.18553161439244821d;

                            // A press defence gets a 2% higher interception value than the other
                            // zone layouts.
                            bool isPressing = this is LibMETIER.Systemes.ElementsSystemes.Defense.Zone.ZonePress;
                            double coeff_press = 1;
                            if (isPressing)
                            {
                                coeff_press = 1.02;
                            }

                            double valeur_finale2 = valeur_base * valeur_agr * valeur_att * coeff_press;

                            // The product of base 50, both polynomial factors and the press
                            // coefficient is passed as is to GetReussiteFromPourcentage100000.
                            bool autorise = req.Parent.GetReussiteFromPourcentage100000(valeur_finale2);

                            // As with fouls, a required interception forces success and a
                            // forbidden one, checked only otherwise, forces failure.
                            if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleNecessaire(req))
                            {
                                autorise = true;
                            }
                            else if (req.Parent.CoefficientsPourBorner.UneInterceptionEstElleInterdite(req))
                            {
                                autorise = false;
                            }


                            if (autorise)
                            {
                                // FaireUneInterception takes a 1-based rank; with rangJQuiALaBalle
                                // at least 0 here, cpt is at least 1.
                                int cpt = rangJQuiALaBalle + 1;
                                if (cpt > 0)
                                {
                                    rep = this.FaireUneInterception(cpt, req, rep);
                                }

                            }
                        }
                    
                
            }
            return rep;
        }

        /// <summary>
        /// Se rapprocher de mon joueur si on me demande de faire une faute
        /// </summary>
        /// <param name="req"></param>
        protected override void RapprocheMoiPourFaireFaute(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Only acts in direct-foul mode with the clock running; it queues a foul objective
                // instead of making the foul.
                if (req.Parent.Score.IsTempsDefileActuellement && req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].FaireUneFauteDirectement)
                {
                    // Next(0, 50) gives 0 to 49, and only 41 to 49 pass, so this runs on about 9
                    // draws in 50 (18%).
                    if (req.Parent.Aleatoire.Next(0, 50) > 40)
                    {

                        int rangJoueurAdverseLePlusProche = -1;
                        int rangjDef = 0;

                        byte rangEquipeAdverse = req.RangEquipeAdverse;
                        int rangJoueurAdverse = -1;

                        // The target is the first opponent whose current objective requires
                        // holding the ball; if none does, opponent 0 is used.
                        for (int i = 0; i < 5 && rangJoueurAdverse == -1; i++)
                        {
                            if (req.Parent.Equipes[rangEquipeAdverse].Joueurs[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir.DoitPossederLaBalle)
                            {
                                rangJoueurAdverse = i;
                            }
                        }
                        double distanceMin = 500;
                        if (rangJoueurAdverse == -1)
                        {
                            rangJoueurAdverse = 0;
                        }
                        Position posJoueurAdverse = req.Parent.Equipes[rangEquipeAdverse].Joueurs[rangJoueurAdverse].GetLastPosition();

                        // Over the defending team, finds which teammate is nearest the target and
                        // which index holds this player, matched by IdJoueur.
                        for (int i = 0; i < 5; i++)
                        {
                            double distIJ = Position.RetourneDistanceEntreDeuxPositions(req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].GetLastPosition(), posJoueurAdverse);
                            if (distIJ < distanceMin)
                            {
                                distanceMin = distIJ;
                                rangJoueurAdverseLePlusProche = i;
                            }
                            if (req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[i].ObjetJoueur.EtatCivil.IdJoueur == req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur)
                            {
                                rangjDef = i;
                            }
                        }

                        // Only the nearest teammate queues the foul, so a single defender goes
                        // after the target.
                        if (rangJoueurAdverseLePlusProche == rangjDef)
                        {
                            FaireUneFaute fauteDemande = new FaireUneFaute(
                                req.Parent.Equipes[rangEquipeAdverse].RechercherIdJoueurAPartirDuRang(rangJoueurAdverse),
                                rangEquipeAdverse);

                            ObjectifARealiser objFaute = new ObjectifARealiser() { ElementDESystemeAAccomplir = fauteDemande };
                            // Index 0 puts the foul objective ahead of the player's other
                            // objectives.
                            req.JoueurConcerne.InsererUnObjectif(objFaute, 0);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("RapprocheMoiPourFaireFaute"));
            }
        }



        /// <summary>
        /// Pour trouver celui qui est supposé le plus proche du porteur de balle, pour savoir si c'est sur lui qu'il faut faire faute ou pas
        /// </summary>
        /// <param name="position_reference"></param>
        /// <returns></returns>
        public int JoueurSupposeLePlusProche(Position position_reference)
        {
            int retour = 0;

            try
            {
                // A zone only counts when its centre is closer than 2 to the reference; the 1000
                // start just loses to the first such zone.
                double distanceMin = 1000;
                // Zones are checked in post order 1 to 5, so the result is a 1-based post number.
                Position[][] listeZone = new Position[][] { GetZone1(), GetZone2(), GetZone3(), GetZone4(), GetZone5() };
                for (int i = 0; i < listeZone.Length; i++)
                {
                    double dist = Position.RetourneDistanceEntreDeuxPositions(Position.GetPositionAuCentreDeLaZone(listeZone[i]), position_reference);
                    // Strict less-than keeps the earlier post on a tie; a centre at 1.5 beats one
                    // at 1.8, and one at 2.5 never counts.
                    if (dist < distanceMin && dist < 2)
                    {
                        distanceMin = dist;
                        retour = i + 1;

                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, GetType() + " > " + MethodInfoHelper.GetCurrentMethod("JoueurSupposeLePlusProche"));
            }



            // 0 means no zone centre lies within 2 of the reference, or that an exception was
            // caught.
            return retour;
        }
    }
}
