/*
 * Works out where players, referees and coaches stand on the next tick, and maps field positions
 * to and from path-finder grid cells. Each movement call starts from the person's last recorded
 * position and returns it unchanged if the target is already within 0.2 on both axes. Otherwise it
 * advances at most one tick's distance at the given speed, either in a straight line or toward the
 * last node of the person's path-finder point list, which it removes nodes from as they are
 * reached. Grid helpers fill byte grids with cell values for field limits, the half-field rule and
 * referee zones. Other helpers test occupancy, steer around an obstacle, or repeat each person's
 * last state for a number of ticks.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.PathFinder;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using LibTRANSVERSE.Classes;
using LibCONSTANTES.Systemes;
using LibCONSTANTES.Matchs;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Joue.Reqs;

namespace LibMETIER.Systemes.ElementsSystemes
{
    /// <summary>
    /// Description résumée de Position
    /// </summary>
    [System.Serializable()]
    [System.Xml.Serialization.XmlRoot("Position", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Position_Utils
    {
        /// <summary>
        /// Prefix for the context string passed to Monitoring.Exception by every catch block in
        /// this class, followed by the current method name.
        /// </summary>
        private const string nomClasse = "Position_Utils";

        /// <summary>
        /// Shared across all callers: only GetPositionDeplacementDeprecated appends to it, one
        /// "milliseconds;" entry per call that actually moves, and nothing in this class clears it,
        /// so it keeps growing.
        /// </summary>
        public static string temps_path_finding = "";
        #region Informations
        /// <summary>
        /// True only when the person is a JoueurMatchJoue whose current objective element is a
        /// FaireEcran; any other kind of person gives false.
        /// </summary>
        private static bool IsHumainDoingScreen(ReqFaitTonBoulot req, HumainMatch humainAContourner)
        {
            bool retour = false;
            if (humainAContourner is JoueurMatchJoue)
            {
                retour = ((JoueurMatchJoue)humainAContourner).GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is FaireEcran;
            }
            return retour;
        }

        /// <summary>
        /// True only for a JoueurMatchJoue whose team rank equals the team in possession recorded
        /// in the match score; referees and coaches give false.
        /// </summary>
        private static bool IsJoueurAttaquant(ReqFaitTonBoulot req, HumainMatch humainAContourner)
        {
            bool retour = false;
            if (humainAContourner is JoueurMatchJoue)
            {
                retour = ((JoueurMatchJoue)humainAContourner).EquipeAssociee.RangEquipe == req.Parent.Score.EquipeQuiPossedeLaBalle;
            }
            return retour;
        }
        #endregion
        #region Contourner
        /// <summary>
        /// Retourne la position contournant l'obstacle
        /// </summary>
        public static Position ContournerUnObstacle(HumainMatch humainAContourner, ReqFaitTonBoulot req, Position _posActuelle, bool gauche, bool ecran)
        {
            // Finds a free spot beside the obstacle by trying points at a growing distance, 0.5,
            // then 0.6, 0.7 and so on, until IsPositionOccupee finds nobody there. Example:
            // obstacle at (5,5) and mover at (3,5) give equal Y, so the first try is (5, 5.5), or
            // (5, 4.5) when gauche is true. If an exception is logged, the starting position is
            // returned.
            Position retour = _posActuelle;
            try
            {
                #region Infos
                Position posActuelle = _posActuelle;
                double m = 0;

                Position posHumain = humainAContourner.GetLastPosition();

                // A vertical line would divide by zero, so m stays 0 in that case; the equal-X
                // branch below then handles it.
                if (posHumain.X != posActuelle.X)
                {
                    m = ((posHumain.Y - posActuelle.Y) / (posHumain.X - posActuelle.X));
                }
                // p is the intercept of the line through the obstacle and the mover. pPerp is the
                // intercept of the perpendicular through the obstacle: b = Y − mPerp·X = X·(m −
                // mPerp) + p, because the obstacle lies on the first line.
                double p = posHumain.Y - m * posHumain.X;
                double mPerp = 0;
                if (m != 0)
                {
                    mPerp = -1 / m;
                }
                double pPerp = posHumain.X * (m - mPerp) + p;

                // coefLR picks the side of the obstacle: +1 offsets toward increasing coordinates,
                // −1 when gauche is requested.
                double coefLR = 1;//Right of X
                if (gauche)
                {
                    coefLR = -1;
                }

                Position posFinal = null;
                double coefRayon = 0.5;
                while (posFinal == null)
                {
                    Position objetif = null;
                    // The branches are tested in order. Equal X means a vertical line, so the
                    // offset is along X. Equal Y means m is 0, so the offset is along Y. The last
                    // branch is reached only when both coordinates differ, so m and mPerp are both
                    // nonzero there.
                    if (posHumain.X == posActuelle.X)
                    {
                        // On est pile pogné en face du mec qui bouge déjà plus
                        objetif = new Position(posHumain.X + (coefLR * coefRayon), posHumain.Y);
                    }
                    else if (posHumain.Y == posActuelle.Y)
                    {
                        // On passe sous (ou au dessus) du mec qui bouge déjà plus
                        objetif = new Position(posHumain.X, posHumain.Y + coefLR * coefRayon);
                    }
                    else
                    {
                        // When pPerp is nonzero, the quotient (−pPerp/mPerp)/pPerp reduces to
                        // −1/mPerp, which equals m. The angle is therefore the direction of the
                        // mover-obstacle line, and the new point is taken on the perpendicular
                        // through the obstacle.
                        double xModifie = pPerp;

                        //On calcul l'angle entre les deux
                        double angle = Math.Atan((-pPerp / mPerp) / xModifie);

                        double nvxPos = posHumain.X + coefLR * coefRayon * Math.Sin(angle);
                        double nvyPos = mPerp * nvxPos + pPerp;

                        objetif = new Position(nvxPos, nvyPos);
                    }

                    //On vérifie que personne n'est deja autour du personnage 
                    if (IsPositionOccupee(req, objetif, req.retournerPersonneConcernee()) == null)
                    {
                        // S'il n'y a personne on affecte la variable de sortie
                        posFinal = objetif;
                    }


                    // The radius grows after every pass, but the loop only ends once a tried point
                    // is free.
                    coefRayon = coefRayon + 0.1;
                }
                retour = posFinal;
                #endregion
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }
        #endregion
        #region Recherche position
        /// <summary>
        /// Retourne la position d'un joueur à un instant T
        /// </summary>
        public static Position GetPositionDeplacementDeprecated(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, double vitesse, bool defenseur, bool PuisJeAllerDehors)
        {
            // Older straight-line mover, timed with a Stopwatch. It tries the direct step, and
            // while the step would leave the field, it tries up to 128 alternative directions. If
            // every try fails, the last recorded position is returned unchanged.
            Position retour = req.JoueurConcerne.GetLastPosition();
            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    #region Calcul Mathématique

                    #region Norme de deplacement
                    System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
                    watch.Start();
                    int refresh = 0;

                    // Full distance to the target; only used as the length of the probe vectors
                    // when a rotated direction is tried.
                    double distanceMax = Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre);
                    #endregion
                    #region Contournement

                    double m = 0;

                    if (_positionAAtteindre.X != retour.X)
                    {
                        m = (_positionAAtteindre.Y - retour.Y) / (_positionAAtteindre.X - retour.X);
                    }


                    double p = _positionAAtteindre.Y - m * _positionAAtteindre.X;

                    // Step length is the metres covered in one tick at this speed, cut to the
                    // remaining distance so the target is never overshot.
                    double normeProjete = Systemes_CONSTANTES.GetMetresParTicks(vitesse);

                    if (Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre) < normeProjete)
                    {
                        normeProjete = Position.RetourneDistanceEntreDeuxPositions(retour, _positionAAtteindre);
                    }

                    // xModifie = norm / sqrt(1 + m²) is the X part of a step of length norm along
                    // slope m. Example: m = 1 and norm 1 give about 0.707 in X and 0.707 in Y.
                    double xModifie = 1 + m * m;
                    xModifie = Math.Sqrt(xModifie);
                    xModifie = normeProjete / xModifie;

                    bool directionTrouvee = false;
                    int coef = 1;
                    while (directionTrouvee == false && refresh < 128)
                    {
                        double posX = 0;
                        double posY = 0;
                        // If the target is within 0.05 in X, the slope is unreliable, so the step
                        // goes straight along Y by the full step length.
                        if (Math.Abs(_positionAAtteindre.X - retour.X) < 0.05)
                        {
                            posX = retour.X;
                            if (_positionAAtteindre.Y > retour.Y)
                            {

                                posY = retour.Y + normeProjete;
                            }
                            else
                            {
                                posY = retour.Y - normeProjete;
                            }
                        }
                        else if (_positionAAtteindre.X < retour.X)
                        {
                            posX = retour.X - xModifie;
                            posY = m * posX + p;
                        }
                        else
                        {
                            posX = retour.X + xModifie;
                            posY = m * posX + p;
                        }

                        Position positionTampon = new Position(posX, posY);

                        // With PuisJeAllerDehors the first candidate is always taken; otherwise
                        // the candidate must pass IsPositionSurLeTerrain.
                        directionTrouvee = PuisJeAllerDehors || IsPositionSurLeTerrain(positionTampon);

                        if (!directionTrouvee)
                        {
                            // Probe angles alternate around the X axis in steps of π/64. Pass 0
                            // tries +π/64, pass 1 tries −π/64 and then raises coef, pass 2 tries
                            // +2π/64, pass 3 tries −2π/64, and so on.
                            double angle = Math.PI * coef / 64;

                            if (refresh % 2 != 0)
                            {
                                angle = angle * -1;
                                coef++;
                            }


                            // The probe is measured from the X axis, not from the original
                            // heading. Only the slope and intercept are taken from it. Whether the
                            // next step goes left or right still depends on the target's X
                            // compared with the current X.
                            double newX = distanceMax * Math.Cos(angle);
                            double newY = distanceMax * Math.Sin(angle);

                            Position newPos = new Position(retour.X + newX, retour.Y + newY);


                            m = 0;

                            if (newPos.X != retour.X)
                            {
                                m = Convert.ToDouble(newPos.Y - retour.Y) / (newPos.X - retour.X);
                            }


                            p = newPos.Y - m * newPos.X;


                            xModifie = 1 + m * m;
                            xModifie = Math.Sqrt(xModifie);
                            xModifie = normeProjete / xModifie;

                        }
                        else
                        {
                            retour = positionTampon;
                        }

                        refresh++;
                    }
                    #endregion
                    watch.Stop();
                    // The elapsed time is appended to the shared static string, whichever way the
                    // loop ended.
                    temps_path_finding = temps_path_finding + watch.Elapsed.TotalMilliseconds + ";";
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Stock les points de passage d'un humain à partir d'une vitesse en attribut
        /// </summary>
        public static Position GetPositionDeplacement(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, byte vitesse, bool defenseur, bool PuisJeAllerDehors)
        {
            // Converts the byte speed attribute to metres per second through
            // Systemes_CONSTANTES.GetVitesseMs, then forwards to the double overload.
            return GetPositionDeplacement(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), defenseur, PuisJeAllerDehors);
        }

        /// <summary>
        /// Stock les points de passage de l'arbitre à partir d'une vitesse en attribut
        /// </summary>
        public static Position GetPositionDeplacementArbitre(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, byte vitesse, bool PuisJeAllerDansLeTerrain)
        {
            // Same conversion as for players, then forwards to the double overload for referees.
            return GetPositionDeplacementArbitre(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), PuisJeAllerDansLeTerrain);
        }

        /// <summary>
        /// Retourne la position d'un coach à partir d'une vitesse en attribut
        /// </summary>
        public static Position GetPositionDeplacementCoach(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, byte vitesse, bool PuisJeAllerDansLeTerrain)
        {
            // Same conversion, then forwards to the double overload for coaches, which always
            // moves in a straight line.
            return GetPositionDeplacementCoach(req, _positionAAtteindre, Systemes_CONSTANTES.GetVitesseMs(vitesse), PuisJeAllerDansLeTerrain);
        }

        /// <summary>
        /// Indique si la position actuelle est assez proche de la position souhaitée
        /// </summary>
        public static bool IsPositionAcceptable(Position _positionSouhaitee, Position _positionActuelle, double tolerance = 0.2)
        {
            // This is a square test, not a circle, and both bounds are inclusive. Example: desired
            // (10,10) and actual (10.2, 9.85) is acceptable; actual (10.25, 10) is not.
            bool retour = false;
            if (Math.Abs(_positionActuelle.X - _positionSouhaitee.X) <= tolerance && Math.Abs(_positionActuelle.Y - _positionSouhaitee.Y) <= tolerance)
            {
                retour = true;
            }
            return retour;
        }

        /// <summary>
        /// Retourne le joueur qui occupe déjà la position (null si personne)
        /// </summary>
        public static HumainMatch IsPositionOccupee(ReqFaitTonBoulot req, Position _positionJoueur, HumainMatch humainQuiBouge)
        {
            // Checks exactly two teams of five players, tested against a square of half-width 0.5
            // around each player with strict bounds. The loop does not stop at a match, so when
            // several players overlap, the last one in team-then-index order is returned. If an
            // exception is logged, whatever was found before it is returned.
            HumainMatch retour = null;
            try
            {
                Position posTestee = _positionJoueur;
                double rayon = 0.5;
                bool estUnJoueur = humainQuiBouge is JoueurMatchJoue;
                // The id is only read when the mover is a player. For referees or coaches,
                // estUnJoueur is false and all ten players are compared.
                int idJoueurQuiBouge = estUnJoueur ? ((JoueurMatchJoue)humainQuiBouge).ObjetJoueur.EtatCivil.IdJoueur : 0;
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        if (!estUnJoueur || idJoueurQuiBouge != req.Parent.Equipes[j].Joueurs[k].ObjetJoueur.EtatCivil.IdJoueur)
                        {
                            Position posAutre = req.Parent.Equipes[j].Joueurs[k].GetLastPosition();
                            if (posTestee.X > posAutre.X - rayon && posTestee.X < posAutre.X + rayon
                                && posTestee.Y > posAutre.Y - rayon && posTestee.Y < posAutre.Y + rayon)
                            {
                                retour = req.Parent.Equipes[j].Joueurs[k];
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Retourne le coin haut gauche d'un joueur
        /// </summary>
        public static Position GetPositionCoinJoueur(Position position)
        {
            // Moves the point up and left by GetValeurEnMetres(16.5) on both axes, so a centre
            // point becomes the corner used for drawing.
            Position retour = new Position(position);
            retour.X = retour.X - Systemes_CONSTANTES.GetValeurEnMetres(16.5);
            retour.Y = retour.Y - Systemes_CONSTANTES.GetValeurEnMetres(16.5);
            return retour;
        }

        /// <summary>
        /// Retourne le coin haut gauche de la balle
        /// </summary>
        public static Position GetPositionCoinBalle(Position position, double largeur_balle)
        {
            // Moves up and left by half the given width. Example: centre (4,6) with width 0.3
            // gives (3.85, 5.85).
            Position retour = new Position(position);
            retour.X = retour.X - largeur_balle / 2;
            retour.Y = retour.Y - largeur_balle / 2;
            return retour;
        }

        /// <summary>
        /// Indique si la position est à l'intérieur du terrain
        /// </summary>
        public static bool IsPositionSurLeTerrain(Position _position)
        {
            // All bounds are strict. X is accepted in (marge, DimensionTerrainLargeur + marge) and
            // Y in (marge, DimensionTerrainHauteur + marge).
            double marge = 0.3666666666666667;
            return _position.X > marge && _position.X - marge < Terrain_CONSTANTES.DimensionTerrainLargeur
                && _position.Y > marge && _position.Y - marge < Terrain_CONSTANTES.DimensionTerrainHauteur;
        }

        /// <summary>
        /// La personne garde son dernier état
        /// </summary>
        public static void RemettreALaMemePosition(HumainMatch personne)
        {
            // Appending the last state again adds one tick in which the person does not move.
            personne.AjouterPosition(personne.GetLastEtat());
        }

        /// <summary>
        /// La personne garde sa dernière position en réalisant l'action donnée
        /// </summary>
        public static void RemettreALaMemePosition(HumainMatch personne, IElementAction action)
        {
            // Keeps both the position and the direction the person is looking, but records the
            // given action for the new tick.
            EtatHumain dernierEtat = personne.GetLastEtat();
            personne.AjouterPosition(dernierEtat.PositionOuJeSuis, dernierEtat.PositionQueJeRegarde, action);
        }

        /// <summary>
        /// Tout le monde garde sa position pendant le nombre de ticks donné
        /// </summary>
        public static void RemettreToutLeMondeALaMemePosition(int NbTicksAAttendre, bool balle, MatchJoue Parent, bool arbitres = true, bool coaches = true)
        {
            try
            {
                // Nothing is recorded for simulated games. Each loop runs t from 0 to
                // NbTicksAAttendre inclusive, so NbTicksAAttendre = 3 appends 4 identical states
                // per person.
                if (!Parent.IsGameSimulated)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        for (int k = 0; k < Parent.Equipes[j].NbJoueur; k++)
                        {
                            for (int t = 0; t <= NbTicksAAttendre; t++)
                            {
                                RemettreALaMemePosition(Parent.Equipes[j].Joueurs[k]);
                            }
                        }
                    }

                    for (int t = 0; t <= NbTicksAAttendre; t++)
                    {
                        if (balle)
                        {
                            // The ball is repeated only when balle is true. The score state is
                            // appended the same number of times either way, so the score history
                            // grows in step with the players.
                            Parent.BallonDuMatch.AjouterPosition(Parent.BallonDuMatch.GetLastEtat());
                        }
                        Parent.Score.AjouterEtatScoreActuel();
                    }

                    if (arbitres)
                    {
                        for (int l = 0; l < Parent.Arbitres.Count; l++)
                        {
                            for (int t = 0; t <= NbTicksAAttendre; t++)
                            {
                                RemettreALaMemePosition(Parent.Arbitres[l]);
                            }
                        }
                    }

                    if (coaches)
                    {
                        // One coach per entry in Equipes, each repeated NbTicksAAttendre + 1
                        // times.
                        for (int e = 0; e < Parent.Equipes.Length; e++)
                        {
                            for (int t = 0; t <= NbTicksAAttendre; t++)
                            {
                                RemettreALaMemePosition(Parent.Equipes[e].Coach);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }


        /// <summary>
        /// Stock les points de passage d'un humain
        /// </summary>
        public static Position GetPositionDeplacement(ReqFaitTonBoulotJoueur req, Position _positionAAtteindre, double vitesse, bool defenseur = true, bool PuisJeAllerDehors = false)
        {
            // Main player mover, limited to one tick's distance. Outside-allowed moves go
            // straight. Otherwise the path finder gets a chance to update its point list, which is
            // then followed from its end. After moving, VerifierSiLaCaseAChange is given the
            // resulting position in both cases.
            Position retour = req.JoueurConcerne.GetLastPosition();
            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    #region Calcul Mathématique

                    #region Norme de deplacement
                    double distanceMax = Systemes_CONSTANTES.GetMetresParTicks(vitesse);
                    #endregion

                    #region Bordure du terrain
                    // Outside the field is allowed, so there is no path finding: a direct,
                    // uncapped step toward the target.
                    if (PuisJeAllerDehors)
                    {
                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, PuisJeAllerDehors);
                    }
                    #endregion

                    #region Path finding
                    else
                    {
                        // The path finder may rebuild ListeDesPointsASuivre here. The list is read
                        // from its last element, which is the next waypoint.
                        req.JoueurConcerne.SOCCuperDuPathFinder(req, _positionAAtteindre, defenseur, PuisJeAllerDehors);
                        if (req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre != null && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                        {
                            bool deplacmentFait = false;
                            while (!deplacmentFait && req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                            {
                                int indexNode = req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 1;
                                PathFinderFast.PathFinderNode node = req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre[indexNode];
                                Position posCaseDestination = RetournerLeCentreDUneCase(node.X, node.Y);

                                // A node is dropped without any movement if the player is already
                                // inside its cell, or if its centre is closer than one tick's
                                // distance. The loop then moves on to the next node. If the list
                                // empties this way, the step goes straight to the final target.
                                if (EstCeQueLaPositionEstDansLaCase(retour, node) || distanceMax > Position.RetourneDistanceEntreDeuxPositions(retour, posCaseDestination))
                                {
                                    if (req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                                    {
                                        req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(indexNode);
                                    }
                                    else
                                    {
                                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, PuisJeAllerDehors);
                                    }
                                }
                                else
                                {
                                    // Otherwise the player moves one tick toward the node's centre
                                    // and this tick's movement is finished. The node is dropped
                                    // only if that step lands inside its cell.
                                    retour = AllerDirectementALaPosition(retour, posCaseDestination, distanceMax, PuisJeAllerDehors);
                                    deplacmentFait = true;

                                    if (EstCeQueLaPositionEstDansLaCase(retour, node))
                                    {
                                        req.JoueurConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(indexNode);
                                    }
                                }
                            }

                            if (!deplacmentFait)
                            {
                                retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, PuisJeAllerDehors);
                            }
                        }
                        else
                        {
                            // If no usable point list is available, the fallback is a direct step
                            // to the target, still blocked at the field edge.
                            retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, PuisJeAllerDehors);
                        }
                    }

                    // On actualise
                    req.JoueurConcerne.VerifierSiLaCaseAChange(req.Parent, retour);
                    #endregion

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }


        /// <summary>
        /// Stock les points de passage de l'arbitre
        /// </summary>
        public static Position GetPositionDeplacementArbitre(ReqFaitTonBoulotArbitre req, Position _positionAAtteindre, double vitesse, bool PuisJeAllerDansLeTerrain)
        {
            // Same waypoint logic as the player mover, except that every step is taken with
            // outside allowed, so the field edge never stops a referee. The path finder is fed the
            // referee-specific flag.
            Position retour = req.ArbitreConcerne.GetLastPosition();
            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    double distanceMax = Systemes_CONSTANTES.GetMetresParTicks(vitesse);

                    #region Bordure du terrain
                    // When the referee may enter the field, the path finder is skipped and the
                    // referee walks straight to the target.
                    if (PuisJeAllerDansLeTerrain)
                    {
                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, true);
                    }
                    #endregion

                    #region Path finding
                    else
                    {
                        req.ArbitreConcerne.SOCCuperDuPathFinder(req, _positionAAtteindre, PuisJeAllerDansLeTerrain);
                        if (req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre != null && req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                        {
                            bool deplacmentFait = false;
                            while (!deplacmentFait && req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                            {
                                int indexNode = req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count - 1;
                                PathFinderFast.PathFinderNode node = req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre[indexNode];
                                Position posCaseDestination = RetournerLeCentreDUneCase(node.X, node.Y);

                                if (EstCeQueLaPositionEstDansLaCase(retour, node) || distanceMax > Position.RetourneDistanceEntreDeuxPositions(retour, posCaseDestination))
                                {
                                    if (req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.Count > 0)
                                    {
                                        req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(indexNode);
                                    }
                                    else
                                    {
                                        retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, true);
                                    }
                                }
                                else
                                {
                                    // The referee steps toward the centre of the next cell and
                                    // stops for this tick. The node is removed once the referee is
                                    // inside it.
                                    retour = AllerDirectementALaPosition(retour, posCaseDestination, distanceMax, true);
                                    deplacmentFait = true;

                                    if (EstCeQueLaPositionEstDansLaCase(retour, node))
                                    {
                                        req.ArbitreConcerne.PathFinderObjet.ListeDesPointsASuivre.RemoveAt(indexNode);
                                    }
                                }
                            }

                            if (!deplacmentFait)
                            {
                                retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, true);
                            }
                        }
                        else
                        {
                            retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, true);
                        }
                    }

                    // On actualise
                    req.ArbitreConcerne.VerifierSiLaCaseAChange(req.Parent, retour);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Retourne la position d'un coach à un instant T
        /// </summary>
        public static Position GetPositionDeplacementCoach(ReqFaitTonBoulotCoach req, Position _positionAAtteindre, double vitesse, bool PuisJeAllerDansLeTerrain)
        {
            Position retour = req.CoachConcerne.GetLastPosition();
            try
            {
                if (!IsPositionAcceptable(_positionAAtteindre, retour))
                {
                    #region Calcul Mathématique
                    #region Norme de deplacement
                    double distanceMax = Systemes_CONSTANTES.GetMetresParTicks(vitesse);
                    #endregion
                    #region Bordure du terrain
                    // Coaches never use the path finder: each tick is a straight capped step, and
                    // outside the field is allowed.
                    retour = AllerDirectementALaPosition(retour, _positionAAtteindre, distanceMax, true);
                    #endregion
                    #endregion
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return retour;
        }

        /// <summary>
        /// Redéfinit le PathFinder du match (pour forcer la recaclu)
        /// </summary>
        private static void ForcerToutLeMondeARafraichirSonPathFinder(MatchJoue matchJoue)
        {
            // Marks every existing path finder of the ten players and of all referees as needing a
            // refresh. Persons with no path finder object are skipped, and coaches are not
            // touched.
            try
            {
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0; k < 5; k++)
                    {
                        if (matchJoue.Equipes[j].Joueurs[k].PathFinderObjet != null)
                        {
                            matchJoue.Equipes[j].Joueurs[k].PathFinderObjet.RafraichissementAFaire = true;
                        }
                    }
                }

                for (int l = 0; l < matchJoue.Arbitres.Count; l++)
                {
                    if (matchJoue.Arbitres[l].PathFinderObjet != null)
                    {
                        matchJoue.Arbitres[l].PathFinderObjet.RafraichissementAFaire = true;
                    }
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Confirme que la position souhaité est dans la case souhaitée
        /// </summary>
        private static bool EstCeQueLaPositionEstDansLaCase(Position retour, PathFinderFast.PathFinderNode pathFinderNode)
        {
            // Membership uses a fixed half-width of 0.5 around the cell centre with inclusive
            // bounds, whatever LARGEUR_CASE is.
            Position pos = RetournerLeCentreDUneCase(pathFinderNode.X, pathFinderNode.Y);
            return (pos.X - 0.5 <= retour.X && pos.X + 0.5 >= retour.X
                            && pos.Y + 0.5 >= retour.Y && pos.Y - 0.5 <= retour.Y);
        }

        /// <summary>
        /// Takes one step of at most Norme along the line to the target. There is no try/catch, so
        /// exceptions reach the caller's catch block. Example: from (2,3) toward (6,6) with Norme
        /// 1, m = 0.75 and p = 1.5; x moves 1/1.25 = 0.8 to 2.8, and y = 0.75·2.8 + 1.5 = 3.6, a
        /// step of exactly 1.
        /// </summary>
        private static Position AllerDirectementALaPosition(Position position_actuelle, Position _positionAAtteindre, double Norme, bool PuisJeAllerDehors)
        {
            double m = 0;

            // For a vertical line m stays 0; the near-vertical branch below handles that case
            // without using m.
            if (_positionAAtteindre.X != position_actuelle.X)
            {
                m = (_positionAAtteindre.Y - position_actuelle.Y) / (_positionAAtteindre.X - position_actuelle.X);
            }
            double p = _positionAAtteindre.Y - m * _positionAAtteindre.X;

            //Norme de ce qu'on peut jouer pendant le temps donné
            if (Position.RetourneDistanceEntreDeuxPositions(position_actuelle, _positionAAtteindre) < Norme)
            {
                // The step is cut to the remaining distance so the target is reached exactly
                // rather than passed.
                Norme = Position.RetourneDistanceEntreDeuxPositions(position_actuelle, _positionAAtteindre);
            }

            //On modifie la norme en fonction de sa direction à l'écran
            double xModifie = 1 + m * m;
            // Dividing by sqrt(1 + m²) turns the step length into its X component along slope m.
            xModifie = Math.Sqrt(xModifie);
            xModifie = Norme / xModifie;


            double posX = 0;
            double posY = 0;
            // Within 0.05 in X, the step is taken purely along Y by the full Norme, avoiding steep
            // slopes.
            if (Math.Abs(_positionAAtteindre.X - position_actuelle.X) < 0.05)
            {
                posX = position_actuelle.X;
                if (_positionAAtteindre.Y > position_actuelle.Y)
                {

                    posY = position_actuelle.Y + Norme;
                }
                else
                {
                    posY = position_actuelle.Y - Norme;
                }
            }
            else if (_positionAAtteindre.X < position_actuelle.X)
            {
                posX = position_actuelle.X - xModifie;
                posY = m * posX + p;
            }
            else
            {
                posX = position_actuelle.X + xModifie;
                posY = m * posX + p;
            }

            Position positionTampon = new Position(posX, posY);

            // The step is kept if going outside is allowed, or the new point is on the field, or
            // the current point is already off the field, so someone outside can still move.
            // Otherwise the person stays where they are this tick.
            if (PuisJeAllerDehors || IsPositionSurLeTerrain(positionTampon) || !IsPositionSurLeTerrain(position_actuelle))
            {
                return positionTampon;
            }
            else
            {
                return position_actuelle;
            }
        }

        /// <summary>
        /// On remet la grille dans son état d'origine
        /// </summary>
        public static byte[,] ResetLesValeursDeLaGrille(byte[,] retour)
        {
            // GetUpperBound returns the last valid index of each dimension. The grid is filled in
            // place, and the same array is returned.
            int taille_grille_x = retour.GetUpperBound(0);
            int taille_grille_y = retour.GetUpperBound(1);

            #region Positionnement de la grille de travail
            for (int x = 0; x < taille_grille_x; x++)
            {
                for (int y = 0; y < taille_grille_y; y++)
                {
                    retour[x, y] = PathFinder_CONSTANTES.VALEUR_CASE;
                }
            }
            #endregion


            return retour;
        }


        /// <summary>
        /// Convenience overload that reads X and Y from the position.
        /// </summary>
        public static Point GetCasePathFinderFromPosition(Position pos)
        {
            return GetCasePathFinderFromPosition(pos.X, pos.Y);
        }

        /// <summary>
        /// Shifts by half the grid width so that points left of or above the field get non-negative
        /// indices, then floors by the cell width. Example with a grid width of 10 and a cell width
        /// of 1: x = −2.3 gives floor(2.7) = 2.
        /// </summary>
        public static Point GetCasePathFinderFromPosition(double x, double y)
        {
            return new Point(Convert.ToInt32(Math.Floor((x + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) / LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE))
                                , Convert.ToInt32(Math.Floor((y + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) / LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE)));
        }

        /// <summary>
        /// On bloque les cases en dehors des limites autorisées
        /// </summary>
        public static byte[,] AjouterLesObstacles(byte[,] grille, ReqFaitTonBoulotJoueur req, bool defenseur, bool PuisJeAllerDehors)
        {
            try
            {
                // Overwrites every visited cell, so the grid's previous contents do not matter.
                // Each cell is judged by its centre, computed the same way as
                // RetournerLeCentreDUneCase.
                int taille_grille_x = grille.GetUpperBound(0);
                int taille_grille_y = grille.GetUpperBound(1);

                double DimensionTerrainLargeur = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double DimensionTerrainHauteur = Terrain_CONSTANTES.DimensionTerrainHauteur;
                #region Positionnement de la grille de travail
                double tmp_x;
                double tmp_y;
                bool estCeQueJeSuisADroite = req.Parent.Score.IsDroite;
                for (int k = 0; k < taille_grille_x; k++)
                {
                    for (int l = 0; l < taille_grille_y; l++)
                    {
                        // Cell centre in field coordinates: index times cell width, minus the
                        // truncated half grid width, plus half a cell.
                        tmp_x = (k * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2);
                        tmp_y = (l * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2);
                        // The first test blocks cells outside the field unless leaving is allowed.
                        // The second test, for non-defenders only, blocks the half of the field
                        // set by Score.IsDroite: x below half the width when it is true, above
                        // half when false. A centre exactly at the midpoint stays free.
                        if (!PuisJeAllerDehors && (tmp_x < 0 || tmp_x > DimensionTerrainLargeur || tmp_y < 0 || tmp_y > DimensionTerrainHauteur))
                        {
                            grille[k, l] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                        }
                        else if (!defenseur && ((tmp_x < DimensionTerrainLargeur / 2 && estCeQueJeSuisADroite)
                                                || (tmp_x > DimensionTerrainLargeur / 2 && !estCeQueJeSuisADroite)))
                        {
                            grille[k, l] = PathFinder_CONSTANTES.VALEUR_CASE_LIMITE_TERRAIN;
                        }
                        else
                        {
                            // Every remaining cell is reset to the normal walkable value.
                            grille[k, l] = PathFinder_CONSTANTES.VALEUR_CASE;
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return grille;
        }

        /// <summary>
        /// On retire les positions bloquées par des humains
        /// </summary>
        public static byte[,] AjouterLesObstaclesArbitre(byte[,] grille, ReqFaitTonBoulotArbitre req, bool PuisJeAllerDansLeTerrain)
        {
            try
            {
                // Builds the referee grid in two passes: first the zone values, then the cell
                // under each player on the field.
                int taille_grille_x = grille.GetUpperBound(0);
                int taille_grille_y = grille.GetUpperBound(1);

                double DimensionTerrainLargeur = Terrain_CONSTANTES.DimensionTerrainLargeur;
                double DimensionTerrainHauteur = Terrain_CONSTANTES.DimensionTerrainHauteur;
                #region Positionnement de la grille de travail
                double tmp_x;
                double tmp_y;
                bool estCeQueJeSuisADroite = req.Parent.Score.IsDroite;
                for (int k = 0; k < taille_grille_x; k++)
                {
                    for (int l = 0; l < taille_grille_y; l++)
                    {
                        tmp_x = (k * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2);
                        tmp_y = (l * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2);
                        // When the referee may enter the field, every cell gets the outside value.
                        // Otherwise cells whose centre lies outside the field get the outside
                        // value and inside cells get the inside value.
                        if (PuisJeAllerDansLeTerrain || (tmp_x < 0 || tmp_x > DimensionTerrainLargeur || tmp_y < 0 || tmp_y > DimensionTerrainHauteur))
                        {
                            grille[k, l] = PathFinder_CONSTANTES.VALEUR_CASE_DEHORS_ARBITRE;
                        }

                        else
                        {
                            grille[k, l] = PathFinder_CONSTANTES.VALEUR_CASE_DEDANS_ARBITRE;
                        }
                    }
                }
                #endregion

                // Player cells are written after the zone pass, so they overwrite zone values. A
                // player whose cell index falls outside the array throws; the error is logged and
                // the remaining players are left unmarked.
                for (int i = 0; i < req.JoueursSurLeTerrain.Count; i++)
                {
                    IElementJeuUtiliseParBaseDeTempsHumaine eleSystScorageSurveille = req.JoueursSurLeTerrain[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir;
                    Position posJoueur = req.JoueursSurLeTerrain[i].GetLastPosition();

                    List<Point> listCasesBloquees = RechercherLesCasesBloqueesParLeJoueur(posJoueur);
                    for (int j = 0; j < listCasesBloquees.Count; j++)
                    {
                        grille[listCasesBloquees[j].X, listCasesBloquees[j].Y] = PathFinder_CONSTANTES.VALEUR_CASE_JOUEUR;
                    }

                    List<Point> listCasesAProximite = RechercherLesCasesAProximiteDuJoueur(posJoueur, listCasesBloquees);
                    for (int j = 0; j < listCasesAProximite.Count; j++)
                    {
                        grille[listCasesAProximite[j].X, listCasesAProximite[j].Y] = PathFinder_CONSTANTES.VALEUR_CASE_PROXIMITE_JOUEUR_ARBITRE;
                    }
                }



            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return grille;
        }

        /// <summary>
        /// Retourne les cases à proximité du joueur
        /// </summary>
        private static List<Point> RechercherLesCasesAProximiteDuJoueur(Position pos, List<Point> _casesAutourDuJoueur)
        {
            List<Point> retour = new List<Point>();

            return retour;
        }


        /// <summary>
        /// Retourne les cases bloquées par le joueur
        /// </summary>
        private static List<Point> RechercherLesCasesBloqueesParLeJoueur(Position pos)
        {
            // A player blocks exactly one cell, the one containing their position, found through
            // GetCasePathFinderFromPosition.
            List<Point> retour = new List<Point>();

            retour.Add(GetCasePathFinderFromPosition(pos));


            return retour;
        }

        /// <summary>
        /// Inverse of GetCasePathFinderFromPosition, giving the centre of a cell. With a grid width
        /// of 10 and a cell width of 1, index 2 gives 2 − 5 + 0.5 = −2.5, the centre of the cell
        /// that holds x = −2.3.
        /// </summary>
        public static Position RetournerLeCentreDUneCase(int index_colonne, int index_ligne)
        {
            return new Position((index_colonne * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2), (index_ligne * LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE - (int)(LibCONSTANTES.Matchs.PathFinder_CONSTANTES.GRID_LARGUEUR / 2)) + (LibCONSTANTES.Matchs.PathFinder_CONSTANTES.LARGEUR_CASE / 2), 0);
        }
        #endregion
    }
}
