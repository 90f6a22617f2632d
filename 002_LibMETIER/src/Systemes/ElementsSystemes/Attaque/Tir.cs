/*
 * Simulates a shot by the ball carrier, spread over the ticks of an animation chosen from where
 * the shooter stands. On the first call of FaisTonBoulot it picks the target basket and the
 * animation, builds a straight ball path to the animation's release point, and settles the outcome
 * once. The outcome is a block, a make or a miss, and it is kept in _reponseProvisoire. Each later
 * call adds one player position and one ball position. When the iteration count reaches the
 * animation length, the stored response is returned marked as reached. FaisTonBoulotRapidement
 * settles the same outcome in one call, without a path. Each outcome writes pending statistics on
 * the response's ActionPrecedente and updates morale, the action log and CoefficientsPourBorner.
 */
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.ActionsPrecedentes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Statistiques;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Serialized under the root element "Tir". The ball path and the release point carry
    /// XmlIgnore, so they are rebuilt at run time by the first iteration rather than read back.
    /// </summary>
    [XmlRoot("Tir", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class Tir : FondamentalOffensif
    {
        /// <summary>
        /// Response built and resolved on the first iteration only. It is kept across calls so the
        /// shot is decided once and handed back on the last tick.
        /// </summary>
        private RepFaitTonBoulotJoueur _reponseProvisoire;

        /// <summary>
        /// Basket aimed at, taken on the first iteration from the side given by Score.IsDroite. It
        /// is also the orientation passed to every AnimationToDisplay.
        /// </summary>
        private Position _positionCible;
        /// <summary>
        /// Reports that this element needs the player to hold the ball; the shot always answers
        /// true.
        /// </summary>
        public override bool DoitPossederLaBalle => true;

        public override int ValeurInteger => 4;

        [XmlIgnore]
        private Position _positionBalleFinale { get; set; }

        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }

        #region Constructeurs
        public Tir()
        {
            // Default animation until ChoisirLAnimation replaces it, so DureeElementEnTicks and
            // GetAnimationAssociee have a value before the first tick.
            this._AnimationChoisie = Representations_CONSTANTES.TirExterieur1_R;
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Runs one tick of the shot. Iteration 0 does the setup and resolves the outcome. Every
        /// call that has no pending previous action moves the ball one step along the path and adds
        /// fatigue. Only the call that brings NombreIterations up to the animation length returns
        /// the stored response with IsAtteint set and applies the end-of-work events.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            // This base response is what the caller gets on every tick before the last, and on
            // every tick while a previous action is pending, so IsAtteint stays unset until the
            // end.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // Setup order matters. The target is needed by ChoisirLAnimation to compute the
                // release point, and the release point is needed by PositionsBalleEstimees.
                if (NombreIterations == 0)
                {
                    // Start tick used by EstCeQueLaBalleEstVisibleDansLAnim and
                    // GetAnimationAssociee to measure elapsed ticks.
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    _positionCible = req.Parent.GetPositionCible(req.Parent.Score.IsDroite);

                    /*Choix de l'animation*/
                    ChoisirLAnimation(req);

                    _PositionsBalle = PositionsBalleEstimees(req);
                }

                /*Surcharge de l'animation*/
                if (req.Parent.ActionPrecedente != null)
                {
                    // While the match still holds a previous action, the shooter repeats its last
                    // state and the ball sits at the player's hands. NombreIterations is not
                    // increased in this branch, so the shot does not advance.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    // The shooter stays at its last position, facing the basket, with this element
                    // attached to the new position.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);

                    // Tick k uses path entry k, so the ball advances one step per call.
                    if (NombreIterations < _PositionsBalle.Count)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations].X, _PositionsBalle[NombreIterations].Y, _PositionsBalle[NombreIterations].Z), 0.7, 0, _PositionsBalle[NombreIterations].IsBallGameplayVisible, _PositionsBalle[NombreIterations].Representation3DObject);
                    }
                    else
                    {
                        // Once the iteration count passes the path length, the last entry (the
                        // exact release point) is repeated. If the path is empty, this indexing
                        // throws and the catch below logs it.
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[_PositionsBalle.Count - 1].X, _PositionsBalle[_PositionsBalle.Count - 1].Y, _PositionsBalle[_PositionsBalle.Count - 1].Z), 0.7, 0, _PositionsBalle[_PositionsBalle.Count - 1].IsBallGameplayVisible, _PositionsBalle[_PositionsBalle.Count - 1].Representation3DObject);
                    }

                    // Fatigue is added on every counted tick, not once per shot.
                    FatiguerLeJoueur(req);

                    if (NombreIterations == 0)
                    {
                        // The outcome is drawn only here, on the first tick. A fresh base response
                        // is filled by TenterUnTir, which sets ActionPrecedente and the pending
                        // statistics.
                        _reponseProvisoire = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
                        TenterUnTir(req, ref _reponseProvisoire);
                    }

                    NombreIterations++;

                    // Length in ticks of the chosen animation. The null argument is ignored by
                    // DureeElementEnTicks.
                    int nombre_iteration_a_faire = DureeElementEnTicks(null);

                    // Example with an animation of 30 ticks: calls 1 to 29 return the base
                    // response, and call 30 returns the stored result and fires the end-of-work
                    // events.
                    if (NombreIterations >= nombre_iteration_a_faire)
                    {
                        rep = _reponseProvisoire;
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }


            }
            catch (Exception ex)
            {
                // Any exception is logged with the type and method name, and rep is still
                // returned. The caller then gets that tick's base response.
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return rep;
        }

        /// <summary>
        /// Resolves the whole shot in one call, with no path and no per-tick animation. When no
        /// previous action is pending, it puts the ball at the shooter, adds one tick of fatigue,
        /// draws the outcome and returns it already reached.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                if (req.Parent.ActionPrecedente != null)
                {
                    // Same hold as in FaisTonBoulot: with a pending previous action the ball stays
                    // in the player's hands and the base response is returned.
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    // The ball is placed on the shooter's own position, not at a release point.
                    req.Parent.BallonDuMatch.AjouterPosition(req.JoueurConcerne.GetLastPosition(), 0.7, 0, false, req.JoueurConcerne.Representation3D);

                    FatiguerLeJoueur(req);

                    // Same resolution as the first tick of FaisTonBoulot. The result is stored in
                    // _reponseProvisoire and returned at once.
                    _reponseProvisoire = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
                    TenterUnTir(req, ref _reponseProvisoire);
                    rep = _reponseProvisoire;
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }
            return rep;
        }

        /// <summary>
        /// Visible while the elapsed ticks do not exceed the animation length. Example: start tick
        /// 100 and length 30 give visible through tick 130.
        /// </summary>
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            return (match_en_cours - this.NbTicksAuDebutDeLAction) <= Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
        }

        public override string ToString()
        {
            // Localized display name of the element.
            return Localisation.GetStringFromResources("NEWSYS_4");
        }

        /// <summary>
        /// Depends only on _AnimationChoisie.Item2 converted by GetNombreDeTicksFromNbImages. The
        /// position argument plays no part.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2);
        }

        /// <summary>
        /// Builds a straight path in the X/Y plane from the ball's last position to
        /// _positionBalleFinale, cut into duree_total equal steps. Every point gets the release
        /// height Z2 and is flagged not visible for gameplay.
        /// </summary>
        public List<TrajectoireInformationBalle> PositionsBalleEstimees(ReqFaitTonBoulotJoueur req)
        {
            List<TrajectoireInformationBalle> _ListePositionsBalle = new List<TrajectoireInformationBalle>();
            try
            {
                Position pos = req.Parent.BallonDuMatch.GetLastPosition();
                int duree_total = DureeElementEnTicks(null);
                double X2 = _positionBalleFinale.X;
                double Y2 = _positionBalleFinale.Y;
                double Z2 = _positionBalleFinale.Z;
                double X1 = pos.X;
                double Y1 = pos.Y;
                double Z1 = pos.Z;

                double DiffY = Y2 - Y1;
                double DiffX = X2 - X1;
                double _PenteDroite = 0;
                // A zero slope is used for both vertical and horizontal lines. The vertical case
                // is then handled by its own DiffX == 0 branch.
                if (DiffX == 0 || DiffY == 0)
                    _PenteDroite = 0;
                else
                    _PenteDroite = DiffY / DiffX;

                // Intercept b of the line y = m·x + b through the start point.
                double ValChaqueY = Y1 - _PenteDroite * X1;

                double _xSuivant = 0;
                double _ySuivant = 0;
                double _zSuivant = Z2;
                double _xActuel = 0;
                double _yActuel = 0;
                double DiffX2 = ((double)(X2 - X1) * (double)(X2 - X1));
                double DiffY2 = ((double)(Y2 - Y1) * (double)(Y2 - Y1));
                // Distance covered per tick: the straight-line length divided by the number of
                // ticks.
                double _xStep = (double)System.Math.Sqrt((DiffX2 + DiffY2)) / duree_total;
                double valeur1 = 1 + _PenteDroite * _PenteDroite;
                valeur1 = System.Math.Sqrt(valeur1);
                // X component of one step, step / √(1+m²). Example from (0,0) to (30,40) in 10
                // ticks: length 50, step 5, m = 4/3, √(1+16/9) = 5/3, so x grows by 3. y then
                // follows the line by 4, giving a step of exactly 5.
                valeur1 = _xStep / valeur1;
                for (int i = 1; i <= duree_total; i++)
                {
                    // The start point itself is never added. The first entry is already one step
                    // away from it, and the n-th entry is n steps along.
                    if (i == 1)
                    {
                        _xActuel = X1;
                        _yActuel = Y1;
                    }
                    else
                    {
                        _xActuel = _xSuivant;
                        _yActuel = _ySuivant;
                    }
                    _zSuivant = Z2;
                    // Moving toward smaller X: x decreases by the X component and y is read back
                    // from the line.
                    if (X2 < X1)
                    {
                        _xSuivant = _xActuel - valeur1;
                        _ySuivant = _PenteDroite * _xSuivant + ValChaqueY;
                    }
                    else if (DiffX == 0)
                    {//Pas de modification sur l'axe X
                        // Vertical move. The slope is 0 here, so valeur1 equals the full step, and
                        // y moves by that step toward Y2.
                        _xSuivant = _xActuel;
                        if (Y2 > Y1)
                            _ySuivant = _yActuel + valeur1;
                        else
                            _ySuivant = _yActuel - valeur1;
                    }
                    else
                    {
                        // Moving toward larger X, or purely horizontal when DiffY is 0 (y then
                        // stays on b = Y1).
                        _xSuivant = _xActuel + valeur1;
                        _ySuivant = _PenteDroite * _xSuivant + ValChaqueY;
                    }
                    // Each point carries the shooter's 3D representation and is marked not
                    // gameplay-visible.
                    _ListePositionsBalle.Add(new TrajectoireInformationBalle(_xSuivant, _ySuivant, _zSuivant, false, req.JoueurConcerne.Representation3D));
                }
                // Snaps the last point to the exact release point, absorbing any floating-point
                // drift from the accumulated steps. With a duration of 0 the list is empty, this
                // throws, and the catch returns the empty list.
                _ListePositionsBalle[_ListePositionsBalle.Count - 1].X = X2;
                _ListePositionsBalle[_ListePositionsBalle.Count - 1].Y = Y2;
                _ListePositionsBalle[_ListePositionsBalle.Count - 1].Z = Z2;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }
            return _ListePositionsBalle;
        }

        /// <summary>
        /// 0:X,1:Y
        /// </summary>
        /// <param name="_positionInitiale"></param>
        /// <returns></returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // The shooter does not move while shooting. The method returns duree_total + 1 copies
            // of the initial X (index 0) and Y (index 1).
            List<double>[] _ListePositions = new List<double>[2];
            _ListePositions[0] = new List<double>();
            _ListePositions[1] = new List<double>();
            try
            {
                int duree_total = DureeElementEnTicks(_positionInitiale);

                for (int i = 0; i <= duree_total; i++)
                {
                    _ListePositions[0].Add(_positionInitiale.X);
                    _ListePositions[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return _ListePositions;
        }

        public override FondamentalBasket Clone()
        {
            // Shallow copy, so the clone shares the path list, the positions and the stored
            // response with this instance.
            return (FondamentalBasket)this.MemberwiseClone();
        }

        public override string GetCommentaire(ReqCommentaire req)
        {
            // Picks one of the keys COMMENT_81 to COMMENT_100 at random (Next excludes 101) and
            // puts the shooter's name where "#" appears.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(81, 101)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        /// <summary>
        /// Pass-through to MatchJoue; the zone tests used by ChoisirLAnimation and the success
        /// formulas come from these three helpers.
        /// </summary>
        public bool IsTroisPts(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirA3pts(_pos, droite);
        }

        public bool IsTirInterieur(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirInterieur(_pos, droite);
        }

        public bool IsTirSousLeCercle(MatchJoue parent, Position _pos, bool droite)
        {
            return parent.IsTirSousLeCercle(_pos, droite);
        }

        /// <summary>
        /// Credits an assist to the passer when the shot follows a pass. That covers a pass
        /// reception just before the shot, or a reception followed by a short dribble or wait with
        /// the ball. ExpediteurPasse is a 1-based rank, hence the -1 before the lookup; a result of
        /// 0 means no assist.
        /// </summary>
        private void AjouterLaPasseDecisive(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur rep)
        {
            try
            {
                int idJoueurPasseurDecisif = 0;
                ActionRealisee action;
                
                // The assignment inside the condition keeps the last action so its sender can be
                // read in the branch.
                if ((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                {
                    idJoueurPasseurDecisif = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                }
                else if ((action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is DeplacementOffensifAvecBallon || (action = req.JoueurConcerne.GetDerniereActionRealisee()).ElementSysteme is AttendreAvecBallon)
                {
                    // A dribble or wait with the ball of fewer than 43 iterations still counts.
                    // Example: a 20-iteration dribble after a reception credits the passer, and a
                    // 50-iteration one does not.
                    if (action.ElementSysteme.NombreIterations < 43)
                    {
                        if ((action = req.JoueurConcerne.GetAvantDerniereActionRealisee()).ElementSysteme is ReceptionPasse)
                        {
                            idJoueurPasseurDecisif = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherIdJoueurAPartirDuRang(((ReceptionPasse)action.ElementSysteme).ExpediteurPasse - 1);
                        }
                    }
                }
                if (idJoueurPasseurDecisif > 0)
                {
                    // The stat goes on the response's ActionPrecedente. TenterUnTir must set
                    // TirReussi before calling this method, or the line throws and the catch only
                    // logs it.
                    StatistiquesJoueur stat = new StatistiquesJoueur(0) { PassesDecisives = 1 };
                    rep.ActionPrecedente.AjouterStatPending(new StatistiquesPendings { IdJoueur = idJoueurPasseurDecisif, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });
                }

            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("AjouterLaPasseDecisive"));
            }
        }

        /// <summary>
        /// Once the animation's Item2 + Item3, converted to ticks, have passed since the start
        /// tick, the player shows the waiting-without-ball animation. Until then the chosen shot
        /// animation is shown, always facing the target.
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(LibMETIER.Matchs.HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            //S'il a finit sont animation en cours, alors on marque l'anim attendre
            if (Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item2 + _AnimationChoisie.Item3) + NbTicksAuDebutDeLAction <= match_en_cours)
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, _positionCible);
            return new AnimationToDisplay(_AnimationChoisie, 1, _positionCible);
        }

        /// <summary>
        /// Priority is under-the-basket, then inside shot, then outside shot. The right-hand
        /// variant is used only when Main_droite is exactly 100. The method ends by computing the
        /// release point from the chosen animation.
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                Position _position = req.JoueurConcerne.GetLastPosition();
                bool droite = req.Parent.Score.IsDroite;
                bool sous_l_arceau = false;
                bool main_droite = req.JoueurConcerne.ObjetJoueur.Aptitudes.Main_droite == 100 ? true : false;
                if (IsTirSousLeCercle(req.Parent, _position, droite))
                {

                    // Under the basket, the side depends on which half of the court height the
                    // shooter is in and on the attacking direction. Upper half while attacking
                    // right, or lower half while attacking left, selects TirSousLeCercleDroite.
                    if (_position.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2.0d)
                    {
                        if (droite)
                            sous_l_arceau = true;
                    }
                    else
                    {
                        if (!droite)
                            sous_l_arceau = true;
                    }
                    if (sous_l_arceau)
                        _AnimationChoisie = Representations_CONSTANTES.TirSousLeCercleDroite;
                    else
                        _AnimationChoisie = Representations_CONSTANTES.TirSousLeCercleGauche;
                }
                else if (IsTirInterieur(req.Parent, _position, req.Parent.Score.IsDroite))
                {
                    if (main_droite)
                        _AnimationChoisie = Representations_CONSTANTES.TirInterieur1_R;
                    else
                        _AnimationChoisie = Representations_CONSTANTES.TirInterieur1_L;
                }
                else if (main_droite)
                {
                    _AnimationChoisie = Representations_CONSTANTES.TirExterieur1_R;
                }
                else
                {
                    _AnimationChoisie = Representations_CONSTANTES.TirExterieur1_L;
                }

                // Release point derived from the animation, the shooter's position, the target and
                // the player's scale. PositionsBalleEstimees reads it right after this call.
                _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTir(_AnimationChoisie, _position, _positionCible, req.JoueurConcerne.CoefficientScale);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }

        /// <summary>
        /// Three exclusive outcomes. The block check runs first, so a blocked shot never rolls for
        /// success. Each branch sets ActionPrecedente before adding pending statistics to it.
        /// </summary>
        private void TenterUnTir(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse)
        {
            try
            {
                // nb_points is 1 behind the arc, else 0. It marks three-point attempts and adds to
                // the base 2 for points scored.
                int nb_points = 0;

                if (IsTroisPts(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                    nb_points++;

                // Distance from shooter to basket; it picks the coefficient tier in
                // TenterLeContre.
                double normeTir = Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite));
                int id_joueur_qui_contre;
                if ((id_joueur_qui_contre = TenterLeContre(req, ref reponse, normeTir)) > 0)
                {
                    // The blocker always belongs to the opposing team of the request.
                    byte rangEquipeQuiContre = req.RangEquipeAdverse;

                    // A blocked shot still counts as a field-goal attempt, and as a three-point
                    // attempt when taken behind the arc, with no points.
                    StatistiquesJoueur statTireur = new StatistiquesJoueur(0);
                    statTireur.TirsTentes = 1;
                    statTireur.TirsReussis = 0;
                    if (nb_points > 0)
                    {
                        statTireur.TroisPtsReussi = 0;
                        statTireur.TroisPtsTente = 1;
                    }
                    statTireur.Points = 0;

                    reponse.ActionPrecedente = new TirContre(false, null);
                    ((TirContre)reponse.ActionPrecedente).JoueurQuiFaitLeContre = id_joueur_qui_contre;
                    ((TirContre)reponse.ActionPrecedente).RangEquipeDuJoueurQuiFaitLeContre = rangEquipeQuiContre;

                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.TirContre, req.RangEquipeDuJoueurConcerne);

                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = statTireur });

                    StatistiquesJoueur statContreur = new StatistiquesJoueur(0);
                    statContreur.Contres = 1;
                    // TenterLeContre returns a 1-based rank, hence the -1 into Joueurs.
                    JoueurMatchJoue concerneContreur = req.Parent.Equipes[rangEquipeQuiContre].Joueurs[id_joueur_qui_contre - 1];
                    MoralUp(req.Parent, concerneContreur, ActionMoralMatch.Contre, rangEquipeQuiContre);
                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings { IdJoueur = concerneContreur.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = rangEquipeQuiContre, Stats = statContreur });

                    // One log entry goes to the blocker's team and one to the shooter's team, each
                    // with the elapsed time and both scores.
                    req.Parent.AjouterLogAction(concerneContreur.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[rangEquipeQuiContre].ObjetEquipe.IdEquipe, 16, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());
                    req.Parent.AjouterLogAction(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].ObjetEquipe.IdEquipe, 17, req.Parent.Score.TempsEcoule, req.Parent.Score.GetPointsHome(), req.Parent.Score.GetPointsAway());

                    req.JoueurConcerne.AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);
                    req.Parent.Equipes[rangEquipeQuiContre].Joueurs[id_joueur_qui_contre - 1].AjouterDerniereAction(2, req.Parent.Score.TempsEcoule);

                    // Records the block for the defending team so CoefficientsPourBorner can weigh
                    // later draws.
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(rangEquipeQuiContre, req.Parent.Score.TempsEcoule, CoefficientLastActionType.CONTRE);

                }
                else if (ReussirLeTir(req))
                {
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.TirsTentes = 1;
                    stat.TirsReussis = 1;
                    if (nb_points > 0)
                    {
                        stat.TroisPtsReussi = 1;
                        stat.TroisPtsTente = 1;
                    }
                    // 2 + nb_points gives 2 for a two-pointer or inside shot and 3 behind the arc.
                    stat.Points = Convert.ToInt16(2 + nb_points);
                    MoralUp(req.Parent, req.JoueurConcerne, nb_points == 1 ? ActionMoralMatch.Tir3PtsReussi : ActionMoralMatch.Tir2PtsReussi, req.RangEquipeDuJoueurConcerne);
                    reponse.ActionPrecedente = new TirReussi(false, req.Parent);
                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });

                    // Must follow the creation of TirReussi, since the assist is added as a
                    // pending stat on it.
                    AjouterLaPasseDecisive(req, ref reponse);


                    req.JoueurConcerne.AjouterDerniereAction(3, req.Parent.Score.TempsEcoule);
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_REUSSI);
                }
                else
                {
                    StatistiquesJoueur stat = new StatistiquesJoueur(0);
                    stat.TirsTentes = 1;
                    stat.TirsReussis = 0;
                    if (nb_points > 0)
                    {
                        stat.TroisPtsReussi = 0;
                        stat.TroisPtsTente = 1;
                    }
                    stat.Points = 0;

                    // A missed shot uses TirRate with no match reference; the player receives the
                    // same -2 last-action entry as a blocked shooter.
                    reponse.ActionPrecedente = new TirRate(false, null);
                    MoralDown(req.Parent, req.JoueurConcerne, ActionMoralMatch.Tir3PtsReussi, req.RangEquipeDuJoueurConcerne);
                    reponse.ActionPrecedente.AjouterStatPending(new StatistiquesPendings { IdJoueur = req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur, RangEquipe = req.RangEquipeDuJoueurConcerne, Stats = stat });

                    req.JoueurConcerne.AjouterDerniereAction(-2, req.Parent.Score.TempsEcoule);
                    req.Parent.CoefficientsPourBorner.AjouterUneAction(req.RangEquipeDuJoueurConcerne, req.Parent.Score.TempsEcoule, CoefficientLastActionType.PANIER_RATE);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterUnTir"));
            }

        }

        /// <summary>
        /// Looks at the first five defenders in rank order and stops at the first successful block.
        /// Only defenders closer than 30 to the ball can try. The value passed to ReussirLeContre
        /// is 1.2 for shots under 40, 0.9 under 65, and 0.4 beyond. Returns the blocker's 1-based
        /// rank, or 0 when nobody blocks.
        /// </summary>
        private int TenterLeContre(ReqFaitTonBoulotJoueur req, ref RepFaitTonBoulotJoueur reponse, double normeTir)
        {
            int idJoueurContreur = 0;

            try
            {
                Position pos_balle = req.Parent.BallonDuMatch.GetLastPosition();
                int rang_joueur_qui_defend = req.Parent.GetRangEquipeQuiDefend();

                // Example: a shot from 50 with defenders 2 and 4 within range tries defender 2
                // first with 0.9, and tries defender 4 only if that attempt fails.
                for (int i = 0; i < 5 && idJoueurContreur == 0; i++)
                {
                    if (Position.RetourneDistanceEntreDeuxPositions(pos_balle, req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i].GetLastPosition()) < 30)
                    {
                        if (normeTir < 40)
                        {
                            if (ReussirLeContre(req, req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i], 1.2))
                            {
                                idJoueurContreur = i + 1;
                            }
                        }
                        else if (normeTir < 65)
                        {
                            if (ReussirLeContre(req, req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i], 0.9))
                            {
                                idJoueurContreur = i + 1;
                            }
                        }
                        else
                        {
                            if (ReussirLeContre(req, req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i], 0.4))
                            {
                                idJoueurContreur = i + 1;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("TenterLeContre"));
            }

            return idJoueurContreur;
        }

        /// <summary>
        /// The block rating, adjusted by CoefficientsPourBorner, goes through a quartic to give a
        /// base chance. That chance is multiplied by a height factor and by 0.96, then drawn with
        /// GetReussiteFromPourcentage. A success is still cancelled when UnContreEstIlInterdit
        /// answers true.
        /// </summary>
        private bool ReussirLeContre(ReqFaitTonBoulotJoueur req, JoueurMatchJoue joueur, double coeff_malus)
        {
            bool reussi = false;
            try
            {
                double contreJoueur = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(req.RangEquipeDuJoueurConcerne, joueur.ObjetJoueur.Attributs.ContreMatch);
                // Example: a rating of 10 gives about 1.37, and a rating of 0 gives 0.2057.
                double reussite = 4.39673607E-05 * (Math.Pow(contreJoueur, 4)) - 0.00224878641 * (Math.Pow(contreJoueur, 3)) + 0.0381242396 * (Math.Pow(contreJoueur, 2)) - 0.0842070667 * contreJoueur + 0.205734004;
                int differenceTaille = joueur.ObjetJoueur.EtatCivil.Taille - req.JoueurConcerne.ObjetJoueur.EtatCivil.Taille;
                // Height difference is defender minus shooter. At 0 the factor is 1.006, and the
                // clamp keeps it between 0.1 and 1.6.
                double polynome2 = 2.16817496E-08 * Math.Pow(differenceTaille, 4) - 2.01048951E-6 * Math.Pow(differenceTaille, 3) - 0.000135446661 * Math.Pow(differenceTaille, 2) + 0.0189822677 * differenceTaille + 1.00604689;
                if (polynome2 < 0.1)
                    polynome2 = 0.1;
                else if (polynome2 > 1.6)
                    polynome2 = 1.6;
                reussi = req.Parent.GetReussiteFromPourcentage(reussite * polynome2 * 0.96);

                if (req.Parent.CoefficientsPourBorner.UnContreEstIlInterdit(req))
                    reussi = false;
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeContre"));
            }
            return reussi;
        }

        /// <summary>
        /// Zone order is inside, then three-pointer, then two-pointer. categorie_main is 3, 0 or 1
        /// respectively and goes to AjouterTir. CoefficientsPourBorner can then force the result; a
        /// forced make is checked before a forced miss. On success the scoring team and the
        /// shooter's 1-based rank are recorded.
        /// </summary>
        private bool ReussirLeTir(ReqFaitTonBoulotJoueur req)
        {
            bool reussi = false;
            try
            {
                int categorie_main = 0;
                if (IsTirInterieur(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                {
                    reussi = ReussirUnTirInterieur(req);
                    categorie_main = 3;
                }
                else if (IsTroisPts(req.Parent, req.JoueurConcerne.GetLastPosition(), req.Parent.Score.IsDroite))
                {
                    reussi = ReussirUnTirA3pts(req);
                    categorie_main = 0;
                }
                else
                {
                    reussi = ReussirUnTirA2Pts(req);
                    categorie_main = 1;
                }

                if (req.Parent.CoefficientsPourBorner.UnTirReussiEstIlNecessaire(req))
                {
                    reussi = true;
                }
                else if (req.Parent.CoefficientsPourBorner.UnTirRateEstIlNecessaire(req))
                {
                    reussi = false;
                }
                if (reussi)
                {
                    // Records the team holding the ball as the scoring team for this play.
                    req.Parent.Score.EquipeReussi.Add(req.Parent.GetRangEquipeQuiALaBalle());

                    req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].AjouterTir(req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur) + 1, categorie_main);
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirLeTir"));
            }
            return reussi;
        }

        /// <summary>
        /// Two-point chance, a product of factors. Defence type 4 gives 0.98, types 2 and 3 give
        /// 0.96, type 5 gives 0.90, and 0, 1 or any other value give 1. The product also includes
        /// the rating curve, fatigue, irritation, defender aggressiveness, sex and home court.
        /// </summary>
        private bool ReussirUnTirA2Pts(ReqFaitTonBoulotJoueur req)
        {
            bool reussi = false;
            try
            {
                double coeff_defense = 1;
                byte rang_joueur_concerne = req.RangEquipeDuJoueurConcerne;
                byte type_defense = req.Parent.Equipes[req.RangEquipeAdverse].TypeDefense;
                switch (type_defense)
                {
                    case 4:
                        coeff_defense = 0.98;
                        break;
                    case 3:
                        coeff_defense = 0.96;
                        break;
                    case 2:
                        coeff_defense = 0.96;
                        break;
                    case 5:
                        coeff_defense = 0.90;
                        break;
                    case 1:
                        coeff_defense = 1;
                        break;
                    case 0:
                        coeff_defense = 1;
                        break;
                }

                double fatigue = req.JoueurConcerne.Fatigue;
                double tirsURJ = req.JoueurConcerne.ObjetJoueur.Attributs.DeuxPtsMatch;
                // Raw two-point rating adjusted by CoefficientsPourBorner for the shooter's team;
                // the curve below uses the adjusted value.
                double tirsURJEnergie = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rang_joueur_concerne, tirsURJ);

                // Example: an adjusted rating of 10 gives about 55.9.
                double polynome1 = 30560773300.0E-14 * Math.Pow(tirsURJEnergie, 4.0) - 633628824.0E-11 * Math.Pow(tirsURJEnergie, 3.0) - 136930556.0E-9 * Math.Pow(tirsURJEnergie, 2.0) + 7.424112047 * tirsURJEnergie - 1.374742;
                // Fatigue curve. It gives 0.485 at fatigue 0 and about 0.834 at fatigue 50.
                double polynome3 = -8.01491842E-9 * Math.Pow(fatigue, 4.0) + 2.26948869E-6 * Math.Pow(fatigue, 3.0) - 0.000236869961 * Math.Pow(fatigue, 2.0) + 0.0141502365 * fatigue + 0.485287617;
                // Irritation factor, 1.0262 at 0 and falling 0.0019 per point; 50 gives 0.9312.
                double PolynomeEnerv = -0.0019 * (double)req.JoueurConcerne.Enervement + 1.0262;
                double coeff_defense_joueur = 1;
                int rang_joueur_concerne_qui_tire = req.Parent.Equipes[rang_joueur_concerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                // The shooter's 0-based rank locates its defender. A result of -1 leaves the
                // defender factor at 1 and the aggressiveness at 0.
                int rang_defenseur_dans_l_equipe = GetRangDuDefenseur(req, type_defense, rang_joueur_concerne_qui_tire);
                int agressivité_du_defenseur = 0;
                if (rang_defenseur_dans_l_equipe > -1)
                {
                    byte rang_equipe_du_defenseur = req.RangEquipeAdverse;
                    agressivité_du_defenseur = req.Parent.Equipes[rang_equipe_du_defenseur].Joueurs[rang_defenseur_dans_l_equipe].AgressiviteDefensive;
                    // Aggressiveness curve; 0 gives 1.0011.
                    coeff_defense_joueur = -0.000000001295725791 * Math.Pow(agressivité_du_defenseur, 4) + 0.0000002015619162 * Math.Pow(agressivité_du_defenseur, 3) - 0.00002232701294 * Math.Pow(agressivité_du_defenseur, 2) - 0.000823425516 * agressivité_du_defenseur + 1.00107645;
                }

                double coeff_sexe = 1;
                // A factor of 0.93 when Sexe equals 1.
                if (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == /*Féminin*/1)
                    coeff_sexe = 0.93;

                double domicile_ou_exterieur = 1;
                // A 2% bonus when the shooter's team plays at home.
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    domicile_ou_exterieur = 1.02;

                // Example with every other factor at 1: 55.9 × 0.834 ≈ 46.6, and the home bonus
                // raises it to about 47.6 before the draw.
                double pourcentage = coeff_sexe * coeff_defense * polynome1 * polynome3 * coeff_defense_joueur * domicile_ou_exterieur * PolynomeEnerv;
                reussi = req.Parent.GetReussiteFromPourcentage(pourcentage);

                // Logs every input and the result of this draw under the label "2pts" in
                // CoefficientsPourBorner.
                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rang_joueur_concerne, tirsURJEnergie, "2pts", fatigue, polynome3, agressivité_du_defenseur, coeff_defense_joueur, req.JoueurConcerne.Enervement, PolynomeEnerv, reussi, type_defense, polynome1, pourcentage, tirsURJ);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirUnTirA2Pts"));
            }
            return reussi;
        }

        /// <summary>
        /// Three-point chance, built like the two-point one with its own curves and an extra
        /// distance factor. Defence type 2 gives 1.10, type 4 gives 0.95, types 3 and 5 give 0.90,
        /// and all others give 1.
        /// </summary>
        private bool ReussirUnTirA3pts(ReqFaitTonBoulotJoueur req)
        {
            bool reussi = false;
            try
            {
                double coeff_defense = 1;
                byte rang_joueur_concerne = req.RangEquipeDuJoueurConcerne;
                byte type_defense = req.Parent.Equipes[req.RangEquipeAdverse].TypeDefense;
                switch (type_defense)
                {
                    case 4:
                        coeff_defense = 0.95;
                        break;
                    case 3:
                        coeff_defense = 0.90;
                        break;
                    case 2:
                        coeff_defense = 1.10;
                        break;
                    case 5:
                        coeff_defense = 0.90;
                        break;
                    case 1:
                        coeff_defense = 1;
                        break;
                    case 0:
                        coeff_defense = 1;
                        break;
                }

                double coeff_distance = 1;
                double ditance_entre_joueur_et_panier = Position.RetourneDistanceEntreDeuxPositions(req.Parent.GetPositionCible(req.Parent.Score.IsDroite), req.JoueurConcerne.GetLastPosition());
                // Beyond DimensionDemiTerrainLargeur the distance factor is 0.08. Otherwise,
                // beyond 7.75 it is 0.8, and at 7.75 or closer it stays 1.
                if (ditance_entre_joueur_et_panier > Terrain_CONSTANTES.DimensionDemiTerrainLargeur)
                    coeff_distance = 0.08; //Loin de tout
                else if (ditance_entre_joueur_et_panier > 7.75)
                    coeff_distance = 0.8; //Moyen loin
                else if (ditance_entre_joueur_et_panier > 9.75)
                    coeff_distance = 0.5;

                double fatigue = req.JoueurConcerne.Fatigue;
                double tirsURJ = req.JoueurConcerne.ObjetJoueur.Attributs.TroisPtsMatch;
                double tirsURJEnergie = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rang_joueur_concerne, tirsURJ);

                // Example: an adjusted rating of 10 gives about 43.4.
                double polynome1 = 648500247.0E-12 * Math.Pow(tirsURJEnergie, 4.0) - 0.0243422667 * Math.Pow(tirsURJEnergie, 3.0) + 0.207626962 * Math.Pow(tirsURJEnergie, 2.0) + 3.98766712 * tirsURJEnergie + 0.577270382;
                double polynome3 = -8.01491842E-9 * Math.Pow(fatigue, 4.0) + 2.26948869E-6 * Math.Pow(fatigue, 3.0) - 0.000236869961 * Math.Pow(fatigue, 2.0) + 0.0141502365 * fatigue + 0.485287617;
                double PolynomeEnerv = -0.0019 * (double)req.JoueurConcerne.Enervement + 1.0262;
                double coeff_defense_joueur = 1;
                int rang_joueur_concerne_qui_tire = req.Parent.Equipes[rang_joueur_concerne].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                int rang_defenseur_dans_l_equipe = GetRangDuDefenseur(req, type_defense, rang_joueur_concerne_qui_tire);
                int agressivité_du_defenseur = 0;
                if (rang_defenseur_dans_l_equipe > -1)
                {
                    byte rang_equipe_du_defenseur = req.RangEquipeAdverse;
                    agressivité_du_defenseur = req.Parent.Equipes[rang_equipe_du_defenseur].Joueurs[rang_defenseur_dans_l_equipe].AgressiviteDefensive;
                    // Aggressiveness curve for three-pointers; 0 gives 0.9994.
                    coeff_defense_joueur = -0.00000000060646283 * Math.Pow(agressivité_du_defenseur, 4) + 0.00000043224415 * Math.Pow(agressivité_du_defenseur, 3) - 0.000067155421 * Math.Pow(agressivité_du_defenseur, 2) - 0.0000040891617 * agressivité_du_defenseur + 0.99944548;
                }

                double coeff_sexe = 1;
                if (req.JoueurConcerne.ObjetJoueur.EtatCivil.Sexe == /*Féminin*/1)
                    coeff_sexe = 0.93;

                double domicile_ou_exterieur = 1;
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    domicile_ou_exterieur = 1.02;

                // Same product as for two-pointers, with coeff_distance added as a factor.
                double pourcentage = coeff_sexe * coeff_defense * coeff_distance * polynome1 * polynome3 * coeff_defense_joueur * domicile_ou_exterieur * PolynomeEnerv;
                reussi = req.Parent.GetReussiteFromPourcentage(pourcentage);

                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rang_joueur_concerne, tirsURJEnergie, "3pts", fatigue, polynome3, agressivité_du_defenseur, coeff_defense_joueur, req.JoueurConcerne.Enervement, PolynomeEnerv, reussi, type_defense, polynome1, pourcentage, tirsURJ);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirUnTirA3pts"));
            }
            return reussi;
        }

        /// <summary>
        /// Vérification sur le défenseur
        /// </summary>
        /// <param name="req"></param>
        /// <param name="type_defense"></param>
        /// <param name="joueurActuel"></param>
        /// <returns></returns>
        private int GetRangDuDefenseur(ReqFaitTonBoulotJoueur req, byte type_defense, int joueurActuel)
        {
            // Returns the defender's 0-based rank in the defending team, or -1. Types 0 and 1 ask
            // the team who guards the shooter, passing the shooter's rank plus one. Types 2 to 5
            // take the nearest of the first five defenders. Any other type keeps -1.
            int rang_defenseur_dans_l_equipe = -1;

            try
            {
                if (/*Libre*/type_defense == 0 || type_defense == 1)
                {
                    //Trouvons le joueur qui défend dessus
                    rang_defenseur_dans_l_equipe = req.Parent.Equipes[req.Parent.GetRangEquipeQuiDefend()].RechercherRangJoueurQuiDefendSur(joueurActuel + 1);
                }
                else if (/*Zone*/type_defense >= 2 && type_defense <= 5)
                {
                    Position position = req.JoueurConcerne.GetLastPosition();
                    // Only defenders closer than 200 count. If none is, rang_au_panier stays -1
                    // and the caller uses a neutral defender factor.
                    double plus_proche_norme = 200;
                    int rang_au_panier = -1;
                    int rang_joueur_qui_defend = req.Parent.GetRangEquipeQuiDefend();
                    for (int i = 0; i < 5; i++)
                    {
                        if (Position.RetourneDistanceEntreDeuxPositions(req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i].GetLastPosition(), position) < plus_proche_norme)
                        {
                            plus_proche_norme = Position.RetourneDistanceEntreDeuxPositions(req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[i].GetLastPosition(), position);
                            rang_au_panier = i;
                        }
                    }
                    rang_defenseur_dans_l_equipe = rang_au_panier;
                }
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetRangDuDefenseur"));
            }
            return rang_defenseur_dans_l_equipe;
        }

        /// <summary>
        /// Inside-shot chance. Defence type 3 gives 1.10, types 4 and 5 give 0.93, type 2 gives
        /// 0.88, and the rest give 1. There is no sex factor and the irritation factor is fixed at
        /// 1. The teams are read from GetRangEquipeQuiALaBalle and GetRangEquipeQuiDefend instead
        /// of the request's ranks.
        /// </summary>
        private bool ReussirUnTirInterieur(ReqFaitTonBoulotJoueur req)
        {
            bool toutroule = false;
            try
            {
                double coeff_defense = 1;
                byte rang_joueur_qui_a_balle = req.Parent.GetRangEquipeQuiALaBalle();
                byte rang_joueur_qui_defend = req.Parent.GetRangEquipeQuiDefend();
                byte type_defense = req.Parent.Equipes[rang_joueur_qui_defend].TypeDefense;
                switch (type_defense)
                {
                    case 4:
                        coeff_defense = 0.93;
                        break;
                    case 3:
                        coeff_defense = 1.10;
                        break;
                    case 2:
                        coeff_defense = 0.88;
                        break;
                    case 5:
                        coeff_defense = 0.93;
                        break;
                    case 1:
                        coeff_defense = 1;
                        break;
                    case 0:
                        coeff_defense = 1;
                        break;
                }

                double fatigue = req.JoueurConcerne.Fatigue;
                double ptsinterieurURJ = req.JoueurConcerne.ObjetJoueur.Attributs.TirInterieurMatch;
                double ptsinterieurURJEnergie = req.Parent.CoefficientsPourBorner.RetournerLaNoteModifiee(rang_joueur_qui_a_balle, ptsinterieurURJ);
                // Example: an adjusted inside rating of 10 gives about 59.0.
                double polynome1 = 416824729.0E-12 * Math.Pow(ptsinterieurURJEnergie, 4.0) - 0.00981836809 * Math.Pow(ptsinterieurURJEnergie, 3.0) - 0.0661002439 * Math.Pow(ptsinterieurURJEnergie, 2.0) + 6.1032091 * ptsinterieurURJEnergie + 10.2399381;
                // Fatigue curve for inside shots; it gives 0.191 at fatigue 0.
                double polynome3 = 13.8995348E-9 * Math.Pow(fatigue, 4.0) - 2.29754149E-6 * Math.Pow(fatigue, 3.0) + 0.0000329302898 * Math.Pow(fatigue, 2.0) + 0.0139112179 * fatigue + 0.191451455;
                double coeff_defense_joueur = 1;
                double PolynomeEnerv = 1;
                int rang_joueur_concerne_qui_tire = req.Parent.Equipes[rang_joueur_qui_a_balle].RechercherRangJoueurAPartirDeLId(req.JoueurConcerne.ObjetJoueur.EtatCivil.IdJoueur);
                int rang_defenseur_dans_l_equipe = GetRangDuDefenseur(req, type_defense, rang_joueur_concerne_qui_tire);
                int agressivité_du_defenseur = 0;
                if (rang_defenseur_dans_l_equipe > -1)
                {
                    agressivité_du_defenseur = req.Parent.Equipes[rang_joueur_qui_defend].Joueurs[rang_defenseur_dans_l_equipe].AgressiviteDefensive;
                    // Linear defender factor, 0.9898 at aggressiveness 0 and about 0.943 at 20.
                    coeff_defense_joueur = -0.00235501626 * agressivité_du_defenseur + 0.989783087;
                }

                double domicile_ou_exterieur = 1;
                if (req.RangEquipeDuJoueurConcerne == req.Parent.EquipeQuiJoueADomicile)
                    domicile_ou_exterieur = 1.02;
                double pourcentage = coeff_defense * polynome1 * polynome3 * coeff_defense_joueur * domicile_ou_exterieur * PolynomeEnerv;
                toutroule = req.Parent.GetReussiteFromPourcentage(pourcentage);

                req.Parent.CoefficientsPourBorner.AjouterUneAnalyse(rang_joueur_qui_a_balle, ptsinterieurURJEnergie, "Inside", fatigue, polynome3, agressivité_du_defenseur, coeff_defense_joueur, req.JoueurConcerne.Enervement, PolynomeEnerv, toutroule, type_defense, polynome1, pourcentage, ptsinterieurURJ);
            }
            catch (Exception ex)
            {
                Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ReussirUnTirInterieur"));
            }
            return toutroule;
        }

        /// <summary>
        /// Display size of the ball along a shot as a function of x. Outside 8 to 92 it returns
        /// 100. Otherwise a near-quadratic curve peaks at 157.7 for x = 50 (x = 20 gives 136.9).
        /// For x between 35 and 70 the curve is scaled by a distance factor, and the result is
        /// clamped to 100 to 200.
        /// </summary>
        public static double Taille_Balle_Tir(double x, double distance_tir)
        {
            double ret = 6.9388939E-18 * Math.Pow(x, 3) - 0.0230769231 * Math.Pow(x, 2) + 2.30769231 * x + 100;
            if (x < 8 || x > 92)
                return 100;
            if (x > 35 && x < 70)
            {
                // The distance is divided by ECHELLE_PIXEL_METRE before use, and the factor is
                // 0.68 at distance 0. Example: x = 50 at distance 0 gives 157.7 × 0.68 ≈ 107.2.
                double val = -0.0000049992345 * Math.Pow(distance_tir / Systemes_CONSTANTES.ECHELLE_PIXEL_METRE, 2) + 0.0036659679 * distance_tir / Systemes_CONSTANTES.ECHELLE_PIXEL_METRE + 0.67999774;
                ret *= val;
            }
            if (ret < 100)
                ret = 100;
            if (ret > 200)
                ret = 200;
            return ret;
        }

        /// <summary>
        /// Same shape for a rebound with a quartic curve. x = 50 gives about 137.1 before the
        /// distance factor, then the same 100 to 200 clamp.
        /// </summary>
        public static double Taille_Balle_Rebond(double x, double distance_rebond)
        {
            double ret = 0.0000030885781 * Math.Pow(x, 4) - 0.00061771562 * Math.Pow(x, 3) + 0.023758741 * Math.Pow(x, 2) + 0.71270396 * x + 100;
            if (x < 8 || x > 92)
                return 100;
            if (x > 35 && x < 70)
            {
                double val = -0.0000049992345 * Math.Pow(distance_rebond / Systemes_CONSTANTES.ECHELLE_PIXEL_METRE, 2) + 0.0036659679 * distance_rebond / Systemes_CONSTANTES.ECHELLE_PIXEL_METRE + 0.67999774;
                ret *= val;
            }
            if (ret < 100)
                ret = 100;
            if (ret > 200)
                ret = 200;
            return ret;
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            // Per-tick cost: about 0.317 over a 30-tick animation in FaisTonBoulot, and a single
            // increment in FaisTonBoulotRapidement.
            req.JoueurConcerne.Fatigue += 0.010555555;
        }
        #endregion
    }
}
