/*
 * Simulates a player catching a pass, one tick at a time. On the first call it records both
 * players' positions and picks a catch animation from the pass type; on the second it builds a
 * per-tick ball path in three phases: release near the passer, a flight with a height curve, then
 * a hold on the receiver. FaisTonBoulot is called once per tick and uses the inherited
 * NombreIterations counter; every call feeds one ball point and the receiver's standing position
 * into the match. FaisTonBoulotRapidement is a single-call variant that skips the path and drops
 * the ball at its final point. When the pass ends, ChangerDObjectifSurLaProchaineAction may queue
 * a shot or a drive, or else a short hold with the ball. The static PositionsBalleEstimees also
 * sets EnCoursDebutReceptionpasse, which GetAnimationAssociee reads to switch from the waiting
 * pose to the catch animation.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibLOCA;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Arbitres;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using Helper = LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    // Class en cours, elle servira à la fois aux joueurs et aux arbitres
    [XmlRoot("ReceptionPasse", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class ReceptionPasse : FondamentalOffensif
    {
        private const string nomClasse = "ReceptionPasse";
        /// <summary>
        /// Number of ticks the pass lasts. It is a rough estimate after the first call and is
        /// replaced on the second call by CalculDureeDeLaPasse. It bounds both the ball-path index
        /// and the end of the action.
        /// </summary>
        private int duree_de_la_passe = 0;

        /// <summary>
        /// Match tick at which the receiver's catch animation starts, with -1 meaning not computed.
        /// Only the static PositionsBalleEstimees sets it, so when no ball path is built
        /// GetAnimationAssociee keeps showing the waiting pose.
        /// </summary>
        [XmlIgnore]
        private int EnCoursDebutReceptionpasse = -1;

        /// <summary>
        /// Pass type. 0 selects the direct animations, 1 the lobbed ones and 2 the ATerre ones. It
        /// also drives the speed through GetVitessePasseBalleFromType and the height curve in
        /// CalculDuZDeLaBalle.
        /// </summary>
        [XmlElement("typePasse")]
        private byte _typePasse;

        /// <summary>
        /// The passer's animation. It is read from the passer's last state on the second call of
        /// FaisTonBoulot, or derived from the pass type in FaisTonBoulotRapidement. While it is
        /// null, EstCeQueLaBalleEstVisibleDansLAnim always returns true and no ball path is built.
        /// </summary>
        [XmlIgnore]
        private AnimationDetails _animationDuPasseur;

        // On retourne vrai dans les deux cas, comme ça le joueur va en possession du ballon aller se mettre dans la représentation du joueur destinataire
        public override bool DoitPossederLaBalle
        {
            get { return true; }
        }

        public override int ValeurInteger
        {
            get { return 13; }
        }

        /// <summary>
        /// Représente le rang du joueur qui envoie la passe
        /// </summary>
        [XmlElement("ep453")]
        public int ExpediteurPasse { get; set; }

        /// <summary>
        /// Ball point at the end of the passer's release, from GetPositionBalleFromTypePasse with
        /// the passer's animation, position and scale. It is where the flight phase starts.
        /// </summary>
        private Position _positionBalleInitiale { get; set; }

        /// <summary>
        /// Ball point where the receiver catches it, from the catch animation, the receiver's
        /// position and the receiver's scale. It ends the flight phase, and the ball is held there
        /// for the catch ticks.
        /// </summary>
        private Position _positionBalleFinale { get; set; }

        /// <summary>
        /// Passer's last position, captured on the first call. The receiver is given it again on
        /// every tick in FaisTonBoulot.
        /// </summary>
        [XmlElement("pdp4536")]
        public Position PositionExpediteurPasse { get; set; }

        /// <summary>
        /// Receiver's position at the first call. It serves as the pass target for the duration
        /// estimate and the ball points.
        /// </summary>
        [XmlElement("pfd7852")]
        public Position _PositionFinaleDestinataire { get; set; }

        /// <summary>
        /// Per-tick ball points built on the second call: entry k is sent to the ball on the call
        /// where NombreIterations is k + 1. It stays null when the passer's animation cannot be
        /// read.
        /// </summary>
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }

        /// <summary>
        /// Attack side taken from the score on the first call. It is passed to
        /// Ballon.GetPositionBalleFromJoueur, which turns a player position into a ball position in
        /// the instance duration and path estimates.
        /// </summary>
        [XmlIgnore]
        private bool AttaqueADroite { get; set; }

        [XmlElement("gnhjkl0")]
        public string GuidPasse { get; set; }

        public byte TypePasse
        {
            get { return _typePasse; }
            set { _typePasse = value; }
        }

        /// <summary>
        /// Size factors of the passer and receiver, defaulting to 1. They are passed to
        /// GetPositionBalleFromTypePasse so that the release and catch points follow each player's
        /// scale; FaisTonBoulotRapidement uses 1 for both.
        /// </summary>
        private float scaleExpediteur = 1;
        private float scaleDestinataire = 1;

        /// <summary>
        /// ForcerCommentaire starts true here and is cleared by GetCommentaire once a line has been
        /// produced.
        /// </summary>
        public ReceptionPasse()
        {
            EnCoursDebutReceptionpasse = -1;

            ForcerCommentaire = true;
        }

        /// <summary>
        /// Runs one tick of the catch. This method increments the counter only in the branch where
        /// the match has no ActionPrecedente, so in that flow the setup blocks for counter 0 and 1
        /// run once each, and the action completes on the call that starts with NombreIterations
        /// equal to duree_de_la_passe. Example: release 5 ticks, catch 4 and flight 10 give 18, so
        /// calls with counter 0 to 18 run and the catch sound is added on the last one.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                // First call: fixes the start tick, the attack side, both players' positions and
                // scales, and the catch animation. The passer's animation is not read yet.
                if(NombreIterations == 0)
                {
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();

                    AttaqueADroite = req.Parent.Score.IsDroite;

                    _PositionFinaleDestinataire = req.JoueurConcerne.GetLastPosition();
                    scaleDestinataire = req.JoueurConcerne.CoefficientScale;
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    ChoisirLAnimation(req);
                    // The estimate uses the flat distance between the players' ball positions and
                    // is replaced on the next call.
                    duree_de_la_passe = DureeElementEnTicks(req.Parent.BallonDuMatch.GetLastPosition()) + 2; // Deux ticks de plus pour représenter le fait que les joueurs n'ont pas un seuil d'action très rapide
                }
                else if(NombreIterations == 1)
                {
                    // Second call: the passer's chosen animation is read from the passer's last
                    // state, and the ball path and the exact duration follow from it.
                    RecupererLAnimationDuPasseur(req);

                    // With no passer animation, the release point is computed as for a direct
                    // pass, but the trajectory below is skipped.
                    _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur ?? Representations_CONSTANTES.PasseDirecte, PositionExpediteurPasse, _PositionFinaleDestinataire, scaleExpediteur);
                    _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, scaleDestinataire);

                    // Without a passer animation no path is built, so every tick repeats the
                    // ball's last state and EnCoursDebutReceptionpasse stays -1.
                    if(_animationDuPasseur != null)
                    {
                        // The passer is looked up by its 1-based rank in the receiver's team. The
                        // call also writes EnCoursDebutReceptionpasse on this instance.
                        _PositionsBalle = PositionsBalleEstimees(req.Parent, this, _positionBalleInitiale, _positionBalleFinale, _PositionFinaleDestinataire, _AnimationChoisie, _animationDuPasseur, _typePasse, (HumainMatch)req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1], (HumainMatch)req.JoueurConcerne);
                    }

                    // The final duration matches the number of entries in the path: release ticks
                    // minus one, plus flight ticks, plus catch ticks.
                    duree_de_la_passe = CalculDureeDeLaPasse(_positionBalleInitiale, _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                }

                // When ActionPrecedente is set, the player and the ball only advance. This method
                // neither increments the counter nor completes the action in this branch.
                if(req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                    // Entry NombreIterations - 1 is used here, checked against the list size.
                    if(_PositionsBalle != null && NombreIterations < _PositionsBalle.Count)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z), 0.7, 1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }
                }
                else
                {
                    // Re-adds the receiver's last position together with the passer's position and
                    // this action.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), PositionExpediteurPasse, this);

                    // The index is bounded by duree_de_la_passe rather than by the list size, so
                    // this relies on the path length equalling the duration. On the first call the
                    // path is still null and the ball's last state is repeated. From counter 1 on,
                    // entry NombreIterations - 1 is sent with the fixed 0.7 and 1 arguments, plus
                    // that entry's visibility flag and 3D object.
                    if(NombreIterations - 1 < duree_de_la_passe && _PositionsBalle != null)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z), 0.7, 1, _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }

                    // The catch sound is stamped one tick before the ball's current tick, on the
                    // last running call.
                    if(NombreIterations == duree_de_la_passe)
                    {
                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1, LibMETIER.Matchs.Joue.Bruitage.TypeDeBruitage.RECEPTION_PASSE, null);
                    }

                    FatiguerLeJoueur(req);
                    NombreIterations++;
                    // After the increment, the counter exceeds the duration only once the call
                    // with NombreIterations equal to duree_de_la_passe has run. The last ball
                    // point is therefore placed before the follow-up objective is chosen.
                    if(NombreIterations > duree_de_la_passe)
                    {
                        // Passing 0 ms means the shot clock is tested as it stands, with no
                        // earlier action time subtracted.
                        ChangerDObjectifSurLaProchaineAction(req, rep, 0, 1);

                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }

                }
            }
            catch(Exception ex)
            {
                // A failure is logged and the reply built so far is returned; IsAtteint stays
                // false unless it was already set before the failure.
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return rep;
        }

        /// <summary>
        /// Single-call version. It computes the whole duration on the first call, reports it
        /// through duree_de_l_action_en_ticks and completes at once, without building a per-tick
        /// path. duree_action_avant is the length in ticks of what came before.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);

            try
            {
                if(NombreIterations == 0)
                {
                    AttaqueADroite = req.Parent.Score.IsDroite;

                    _PositionFinaleDestinataire = req.JoueurConcerne.GetLastPosition();
                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    ChoisirLAnimation(req);

                    // The passer's animation is inferred from the pass type instead of being read
                    // from the passer. Any other type value leaves the field as it was.
                    switch(_typePasse)
                    {
                        case 1: _animationDuPasseur = Representations_CONSTANTES.PasseLobee; break;
                        case 0: _animationDuPasseur = Representations_CONSTANTES.PasseDirecte; break;
                        case 2: _animationDuPasseur = Representations_CONSTANTES.PasseATerre; break;
                    }

                    // Both players' scale is taken as 1 here, unlike FaisTonBoulot.
                    _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, PositionExpediteurPasse, _PositionFinaleDestinataire, 1f);
                    _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, 1f);

                    duree_de_la_passe = CalculDureeDeLaPasse(_positionBalleInitiale, _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                    duree_de_l_action_en_ticks = duree_de_la_passe;

                }

                // With ActionPrecedente set, the ball is put at the receiver's position and
                // nothing else happens on this call.
                if(req.Parent.ActionPrecedente != null)
                {
                    req.Parent.BallonDuMatch.AjouterPosition(req.JoueurConcerne.GetLastPosition(), 0.7, 1, true, null);
                }
                else
                {
                    // Converts the preceding time from ticks into the millisecond figure that the
                    // shot-clock test subtracts.
                    double duree_action_avant_en_ms = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;

                    // On le place en cours d'action
                    req.Parent.BallonDuMatch.AjouterPosition(_positionBalleFinale, 0.7, 1, true, null);

                    FatiguerLeJoueur(req);

                    // The follow-up objective is decided right away, counting the time spent
                    // before this action.
                    ChangerDObjectifSurLaProchaineAction(req, rep, duree_action_avant_en_ms, duree_de_l_action_en_ticks);

                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }

            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulotRapidement"));
            }

            return rep;
        }

        /// <summary>
        /// ExpediteurPasse is a 1-based rank. The animation comes from the action attached to the
        /// passer's last state, so the passer must have at least one recorded state that carries an
        /// action.
        /// </summary>
        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotJoueur req)
        {
            _animationDuPasseur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].GetLastEtat().ActionAssociee._AnimationChoisie;
        }

        /// <summary>
        /// Returns false only in the stretch between the passer's release and the receiver's catch.
        /// Example: release 5 ticks, catch 4, duration 18 and start tick 200 give true up to tick
        /// 205 and from tick 216, and false for ticks 206 to 215. A null passer animation gives
        /// true throughout.
        /// </summary>
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            int tick_enCours = match_en_cours - NbTicksAuDebutDeLAction;

            return _animationDuPasseur == null || (tick_enCours - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2) || duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < tick_enCours - 1);
        }

        /// <summary>
        /// Retourne la position du joueur qui fait la passe au destinataire de cette passe
        /// </summary>
        private Position GetPositionExpediteurPasse(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                scaleExpediteur = req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].CoefficientScale;
                return req.Parent.Equipes[req.RangEquipeDuJoueurConcerne].Joueurs[ExpediteurPasse - 1].GetLastPosition();
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetPositionExpediteurPasse"));
            }
            return new Position(0, 0);
        }

        public override string ToString()
        {
            return Localisation.GetStringFromResources("NEWSYS_13");
        }

        #region Fonctions spéciales relatives à l'héritage Fondamental basket

        /// <summary>
        /// Retourne la durée en tick de la fonction
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            if(PositionExpediteurPasse == null || _PositionFinaleDestinataire == null)
            {
                return 0;
            }

            Position posDrst = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
            double xDest = posDrst.X;
            double yDest = posDrst.Y;

            Position posExp = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            double xExp = posExp.X;
            double yExp = posExp.Y;

            double xDiffCarre = (xDest - xExp) * (xDest - xExp);
            double yDiffCarre = (yDest - yExp) * (yDest - yExp);

            double distance = Math.Sqrt(xDiffCarre + yDiffCarre);

            double metre_par_tick = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, distance));

            return Convert.ToInt32(Math.Ceiling(distance / metre_par_tick));
        }

        /// <summary>
        /// Retourne un tableau de listes correspondant aux positions estimées en partant du point de départ
        /// </summary>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] tab = new List<double>[2];
            tab[0] = new List<double>();
            tab[1] = new List<double>();

            try
            {
                int intervalEnTicks;
                intervalEnTicks = DureeElementEnTicks(PositionExpediteurPasse);

                for(int i = 0; i <= intervalEnTicks; i++)
                {
                    tab[0].Add(_positionInitiale.X);
                    tab[1].Add(_positionInitiale.Y);
                }
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return tab;
        }

        /// <summary>
        /// Retourne un tableau de listes correspondant aux positions estimées de la balle en partant du point de départ
        /// </summary>
        public List<double>[] PositionsBalleEstimees(Position _positionInitiale)
        {
            List<double>[] tab = new List<double>[3];
            tab[0] = new List<double>();
            tab[1] = new List<double>();
            tab[2] = new List<double>();

            try
            {
                int intervalEnTicks;
                intervalEnTicks = DureeElementEnTicks(PositionExpediteurPasse);

                Position posDrst = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
                double xDest = posDrst.X;
                double yDest = posDrst.Y;

                Position posExp = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
                double xExp = posExp.X;
                double yExp = posExp.Y;

                double metre_par_tick = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, Position.RetourneDistanceEntreDeuxPositions(posExp, posDrst)));

                double deltaY = (yDest - yExp);
                double deltaX = (xDest - xExp);

                double coef = 0;

                // A vertical or horizontal line gets slope 0. The vertical case is then handled in
                // the loop by moving only y, and the horizontal one keeps y on the passer's level
                // through the intercept.
                if(deltaX == 0 || deltaY == 0)
                {
                    coef = 0;
                }
                else
                {
                    coef = deltaY / deltaX;
                }

                // Intercept of the line through the passer's ball point, so that each y computed
                // from x stays on that line.
                double ord = yExp - coef * xExp;

                double xAxis = 0;
                double yAxis = 0;
                double xBefore = 0, yBefore = 0;

                // The x step per tick is chosen so that each step along the line measures
                // metre_par_tick. With slope 0.75 and 0.5 m per tick, sqrt(1.5625) = 1.25, which
                // gives an x step of 0.4 and a y step of 0.3.
                double div = 1 + coef * coef;
                div = Math.Sqrt(div);
                div = metre_par_tick / div;

                for(int i = 1; i <= intervalEnTicks; i++)
                {
                    if(i == 1)
                    {
                        xBefore = xExp;
                        yBefore = yExp;
                    }
                    else
                    {
                        xBefore = xAxis;
                        yBefore = yAxis;
                    }

                    // x decreases when the receiver lies at a lower x; otherwise it increases.
                    // When both x values are equal, x stays put and y moves by the full step
                    // toward the receiver.
                    if(xDest < xExp)
                    {
                        xAxis = xBefore - div;
                        yAxis = coef * xAxis + ord; ;
                    }
                    else
                    {
                        if(deltaX == 0)
                        {
                            xAxis = xBefore;

                            if(yDest > yExp)
                            {
                                yAxis = yBefore + div;
                            }
                            else
                            {
                                yAxis = yBefore - div;
                            }
                        }
                        else
                        {
                            xAxis = xBefore + div;
                            yAxis = coef * xAxis + ord;
                        }
                    }

                    tab[0].Add(xAxis);
                    tab[1].Add(yAxis);
                    tab[2].Add(0);
                }

                // The last point is forced onto the receiver's ball position, absorbing the
                // overshoot from rounding the tick count up. With zero ticks the lists are empty,
                // so this write throws, and the catch logs it and returns three empty lists.
                tab[0][tab[0].Count - 1] = xDest;
                tab[1][tab[1].Count - 1] = yDest; ;
                tab[2][tab[2].Count - 1] = 0;
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }

            return tab;
        }
        #endregion

        #region Méthodes relatives à l'interface IClonable

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the same Position objects and the same ball
        /// path list as this instance.
        /// </summary>
        public override FondamentalBasket Clone()
        {
            return (ReceptionPasse)this.MemberwiseClone();
        }

        #endregion

        #region Méthodes relatives à l'interface IExtraitMalinMatch

        public override string GetCommentaire(ReqCommentaire req)
        {
            ForcerCommentaire = false;
            // Picks one of the keys COMMENT_41 to COMMENT_60, since the upper bound of Next is
            // exclusive, and puts the player's name in place of each #.
            return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(41, 61)).Replace("#", req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
        }

        #endregion

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
        }

        /// <summary>
        /// Méthode permettant de modifier l'objectif de la prochaine action: ici, le joueur pourrait faire un tir ou bien une pénétration
        /// </summary>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel_en_ticks)
        {
            bool a_change_son_obj = false;

            try
            {
                // Uniquement lorsque le temps est en train de défiler
                if(req.Parent.Score.IsTempsDefileActuellement)
                {
                    // Example: Horloge24 at 15000 with 3000 already spent gives 12000, which is
                    // under the 13000 limit, so the rolls are made.
                    if(req.Parent.Score.Horloge24 - duree_action_avant_en_ms < 13000)
                    {
                        bool isLeader = false;
                        if(req.JoueurConcerne.RoleDuJoueur == 1 || req.JoueurConcerne.RoleDuJoueur == 3)
                        {
                            isLeader = true;
                        }

                        #region Modification de l'objectif
                        if(EstCeQueJePeuxTirer(req, isLeader))
                        {
                            // The objectives following this one are removed through the match
                            // before the new shot objective is added to the player.
                            req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);

                            Tir tir = new Tir();
                            tir.UnCommentaireEstIlPossible = true;

                            ObjectifARealiser objectif = new ObjectifARealiser();
                            objectif.ElementDESystemeAAccomplir = tir;
                            objectif.EstAtteint = false;

                            req.JoueurConcerne.AjouterObjectifARealiser(objectif);
                            a_change_son_obj = true;
                        }
                        else if(EstCeQueJePeuxPenetrer(req, isLeader))
                        {
                            // Same clearing as for the shot, here before queuing the drive.
                            req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);

                            Penetration penetration = new Penetration();
                            penetration.UnCommentaireEstIlPossible = true;

                            ObjectifARealiser objectif = new ObjectifARealiser();
                            objectif.ElementDESystemeAAccomplir = penetration;
                            objectif.EstAtteint = false;

                            req.JoueurConcerne.AjouterObjectifARealiser(objectif);
                            a_change_son_obj = true;
                        }
                        #endregion
                    }
                }

                // Without a shot or drive queued above, a 400 ms hold with the ball is inserted at
                // index 1, right after the catch.
                if(!a_change_son_obj)
                {
                    AttendreAvecBallon attendreasansballon = new AttendreAvecBallon();
                    attendreasansballon.DureeAttenteEnMs = 400;

                    ObjectifARealiser objreceptionAvecballon = new ObjectifARealiser();
                    objreceptionAvecballon.ElementDESystemeAAccomplir = attendreasansballon;
                    objreceptionAvecballon.EstAtteint = false;

                    req.JoueurConcerne.InsererUnObjectif(objreceptionAvecballon, 1);
                }
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChangerDObjectifSurLaProchaineAction"));
            }

            return a_change_son_obj;
        }

        /// <summary>
        /// Needs PenetrationAutorisation, then one draw: Next(0, 4) == 1 gives leaders a 1 in 4
        /// chance, and Next(0, 7) == 1 gives other players 1 in 7.
        /// </summary>
        private bool EstCeQueJePeuxPenetrer(ReqFaitTonBoulotJoueur req, bool isLeader)
        {
            bool a_change_son_obj = false;

            try
            {
                if(req.JoueurConcerne.PenetrationAutorisation)
                {
                    if((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 7) == 1))
                    {
                        a_change_son_obj = true;
                    }
                }
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxPenetrer"));
            }

            return a_change_son_obj;
        }

        /// <summary>
        /// The distance to the target basket on the attacking side picks the shot band: 6.25 or
        /// more for three points, 3.5 or less inside, and in between for two points. Each band
        /// needs the matching permission and a draw of 1 in 4 for leaders or 1 in 6 for others.
        /// </summary>
        private bool EstCeQueJePeuxTirer(ReqFaitTonBoulotJoueur req, bool isLeader)
        {
            bool a_change_son_obj = false;

            try
            {
                double distance = Position.RetourneDistanceEntreDeuxPositions(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite));
                // A draw is made only when the distance and permission tests before it pass, so
                // how many random numbers are consumed varies. At exactly 6.25 or 3.5, a failed
                // first roll still reaches the two-point branch and draws again.
                if(distance >= 6.25 && req.JoueurConcerne.TroisPtsAutorisation
                    && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1)))
                {
                    a_change_son_obj = true;
                }
                else if(distance <= 3.5 && req.JoueurConcerne.TirInterieurAutorisation
                    && ((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1)))
                {
                    a_change_son_obj = true;
                }
                else if(distance >= 3.5 && distance <= 6.25 && req.JoueurConcerne.DeuxptsAutorisation)
                {
                    if((isLeader && req.Parent.Aleatoire.Next(0, 4) == 1) || (!isLeader && req.Parent.Aleatoire.Next(0, 6) == 1))
                    {
                        a_change_son_obj = true;
                    }
                }
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("EstCeQueJePeuxTirer"));
            }


            return a_change_son_obj;
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            // Shows the waiting-without-ball animation until the tick stored in
            // EnCoursDebutReceptionpasse, then the catch animation; both are given the passer's
            // position. A stored value of -1 or 0 keeps the waiting pose for the whole action.
            if(EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse)
            {
                return new AnimationToDisplay(_AnimationChoisie, 1, PositionExpediteurPasse);
            }
            else
            {
                // attendre sans ballon
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1, PositionExpediteurPasse);
            }
        }

        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Catch animation by pass type: 1 lobbed, 0 direct, 2 ATerre. Other values leave
                // _AnimationChoisie untouched.
                switch(_typePasse)
                {
                    case 1: _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseLobee; break;
                    case 0: _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseDirecte; break;
                    case 2: _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseATerre; break;
                }
            }
            catch(Exception ex)
            {
                Helper.Monitoring.Exception(ex, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }

        /// <summary>
        /// Total ticks are the ticks of the passer animation's Item2 (the direct pass value when it
        /// is null), plus the ticks of the receiver animation's Item3, plus the flight ticks, minus
        /// 1. Example: 5 + 4 + 10 - 1 = 18, which is the entry count the static
        /// PositionsBalleEstimees produces for the same inputs.
        /// </summary>
        public static int CalculDureeDeLaPasse(Position _positionBalleInitiale, Position _positionBalleFinale,
            AnimationDetails _animationDuPasseur, AnimationDetails _animationRecepteur, byte type_passe)
        {
            return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur?.Item2 ?? Representations_CONSTANTES.PasseDirecte.Item2) +
                    Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationRecepteur.Item3) +
                         DureeElementEnTicks(_positionBalleInitiale, _positionBalleFinale, type_passe) - 1;
        }

        /// <summary>
        /// Builds the ball path in three phases. Release goes from the ball's current position to
        /// the release point at release height, hidden in gameplay and attached to the passer's 3D
        /// object. Flight goes from the release point to the catch point with a computed height and
        /// is visible. Hold stays at the catch point, attached to the receiver's 3D object. The
        /// method also stores on the action the tick at which the catch animation starts.
        /// </summary>
        public static List<TrajectoireInformationBalle> PositionsBalleEstimees(MatchJoue Parent, FondamentalBasket action, Position _positionBalleInitiale,
            Position _positionBalleFinale, Position _positionFinaleDestinataire, AnimationDetails _AnimationReception,
            AnimationDetails _AnimationPasseur, byte typePasse, HumainMatch passeur, HumainMatch destinataire)
        {
            List<TrajectoireInformationBalle> l = new List<TrajectoireInformationBalle>();

            try
            {
                // One tick fewer than the release animation, matching the -1 in
                // CalculDureeDeLaPasse.
                int nbTicksInit = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationPasseur.Item2) - 1;
                int nbTicksFin = Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationReception.Item3);
                int nbTicksDiff = DureeElementEnTicks(_positionBalleInitiale, _positionBalleFinale, typePasse);

                #region Lancer de passe

                double XPass2 = _positionBalleInitiale.X;
                double YPass2 = _positionBalleInitiale.Y;
                double ZPass2 = _positionBalleInitiale.Z;

                double xEch = Parent.BallonDuMatch.GetLastPosition().X;
                double yEch = Parent.BallonDuMatch.GetLastPosition().Y;
                double zEch = _positionBalleInitiale.Z;

                double div1Pass = 0;

                double deltaY = (YPass2 - yEch);
                double deltaX = (XPass2 - xEch);

                if(deltaX == 0 || deltaY == 0)
                {
                    div1Pass = 0;
                }
                else
                {
                    div1Pass = deltaY / deltaX;
                }

                double ord2Pass = yEch - div1Pass * xEch;

                double xyAxis = 0;
                double yAxis = 0;
                double zAxis = ZPass2;

                double yyBefore = 0, zzBefore = 0;

                double zzPos = 0;

                double dist = Math.Sqrt((Math.Pow((double)(XPass2 - xEch), 2) + Math.Pow((double)(YPass2 - yEch), 2)));
                // The release step is the distance split evenly over the release ticks, whereas
                // the flight uses the pass speed.
                double met_par_tick = dist / nbTicksInit;

                double div1b = 1 + div1Pass * div1Pass;
                div1b = Math.Sqrt(div1b);
                div1b = met_par_tick / div1b;

                for(int i = 1; i <= nbTicksInit; i++)
                {
                    if(i == 1)
                    {
                        zzBefore = xEch;
                        yyBefore = yEch;
                        zzPos = zEch;
                    }
                    else
                    {
                        zzBefore = xyAxis;
                        yyBefore = yAxis;
                        zzPos = zAxis;
                    }

                    if(XPass2 < xEch)
                    {
                        xyAxis = zzBefore - div1b;
                        yAxis = div1Pass * xyAxis + ord2Pass;
                    }
                    else
                    {

                        if(deltaX == 0)
                        {
                            xyAxis = zzBefore;

                            if(YPass2 > yEch)
                            {
                                yAxis = yyBefore + div1b;
                            }
                            else
                            {
                                yAxis = yyBefore - div1b;
                            }
                        }
                        else
                        {
                            xyAxis = zzBefore + div1b;
                            yAxis = div1Pass * xyAxis + ord2Pass;
                        }
                    }

                    // The height stays at the release point's Z for the whole release phase.
                    zAxis = _positionBalleInitiale.Z;

                    l.Add(new TrajectoireInformationBalle(xyAxis, yAxis, zAxis, false, passeur.Representation3D));
                }
                #endregion

                #region Mouvement du ballon

                #region Déclaration des variables
                // Coordonnées vers lesquelles on tend
                double x1 = _positionBalleFinale.X;
                double y1 = _positionBalleFinale.Y;
                double z1 = _positionBalleFinale.Z;

                // Coordonnées de départ
                double x2 = _positionBalleInitiale.X;
                double y2 = _positionBalleInitiale.Y;
                double z2 = _positionBalleInitiale.Z;

                // Flight speed for this pass type, using the 3D distance between the release and
                // catch points. DureeElementEnTicks uses the same distance to get nbTicksDiff.
                double metre_par_tick = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(typePasse, Position.RetourneDistanceEntreDeuxPositionsZ(_positionBalleInitiale, _positionBalleFinale)));

                double pourcentage_precedent = 0;
                #endregion

                deltaY = y1 - y2;
                deltaX = x1 - x2;

                double coef = 0;

                if(deltaX == 0 || deltaY == 0)
                {
                    coef = 0;
                }
                else
                {
                    coef = deltaY / deltaX;
                }

                double ord = y2 - coef * x2;

                xyAxis = 0;
                yAxis = 0;
                zAxis = 0;
                double xBefore = 0;
                double yBefore = 0;
                double zBefore = 0;

                double div = 1 + coef * coef;
                div = Math.Sqrt(div);
                div = metre_par_tick / div;

                // Runs nbTicksDiff - 1 times; the exact catch point added after the loop is the
                // last flight entry, so the flight phase has nbTicksDiff entries.
                for(int i = 1; i < nbTicksDiff; i++)
                {
                    if(i == 1)
                    {
                        xBefore = x2;
                        yBefore = y2;
                        zBefore = z2;
                    }
                    else
                    {
                        xBefore = xyAxis;
                        yBefore = yAxis;
                        zBefore = zAxis;
                    }

                    // The height depends on the share of the flight done, as a percentage: with 10
                    // flight ticks, i = 3 gives 30. The previous percentage and height are passed
                    // so the descending part can interpolate from where the ball is.
                    zAxis = CalculDuZDeLaBalle(i * 100.0 / nbTicksDiff, zBefore, pourcentage_precedent, _positionBalleInitiale, _positionBalleFinale, typePasse);
                    pourcentage_precedent = i * 100.0 / nbTicksDiff;

                    if(x1 < x2)
                    {
                        xyAxis = xBefore - div;
                        yAxis = coef * xyAxis + ord;
                    }
                    else
                    {
                        if(deltaX == 0)
                        {
                            xyAxis = xBefore;

                            if(y1 > y2)
                            {
                                yAxis = yBefore + div;
                            }
                            else
                            {
                                yAxis = yBefore - div;
                            }
                        }
                        else
                        {
                            xyAxis = xBefore + div;
                            yAxis = coef * xyAxis + ord;
                        }
                    }

                    l.Add(new TrajectoireInformationBalle(xyAxis, yAxis, zAxis, true, null));
                }

                // Exact catch point, which also absorbs the overshoot from rounding the tick count
                // up.
                l.Add(new TrajectoireInformationBalle(x1, y1, z1, true, null));
                #endregion

                #region Liste de passe
                // Start tick of the catch animation: the tick before the ball's current one, plus
                // release and flight ticks, minus the ticks of the catch animation's Item2.
                // Example: 99 + 4 + 10 - 3 = 110.
                int tick_act = (Parent.BallonDuMatch.GetEnCours() - 1) + nbTicksInit + nbTicksDiff - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationReception.Item2);
                // Only the three catch action types checked here receive the value; any other
                // action is left unchanged.
                if(action is ReceptionPasse)
                {
                    ((ReceptionPasse)action).EnCoursDebutReceptionpasse = tick_act;
                }
                else if(action is ReceptionPasseArbitre)
                {
                    ((ReceptionPasseArbitre)action).EnCoursDebutReceptionpasse = tick_act;
                }
                else if(action is ReceptionPasseJoueur)
                {
                    ((ReceptionPasseJoueur)action).EnCoursDebutReceptionpasse = tick_act;
                }
                #endregion

                #region Balle sur X
                // Start and end are both the catch point, so the deltas, the slope and the step
                // are all 0. This phase therefore repeats the catch point at catch height for each
                // catch tick.
                x1 = _positionBalleFinale.X;
                y1 = _positionBalleFinale.Y;
                z1 = _positionBalleFinale.Z;

                // Coordonnées de départ
                x2 = _positionBalleFinale.X;
                y2 = _positionBalleFinale.Y;
                z2 = _positionBalleFinale.Z;

                deltaY = y1 - y2;
                deltaX = x1 - x2;

                coef = 0;

                if(deltaX == 0 || deltaY == 0)
                {
                    coef = 0;
                }
                else
                {
                    coef = deltaY / deltaX;
                }

                ord = y2 - coef * x2;

                xyAxis = 0;
                yAxis = 0;
                zAxis = z2;
                zzPos = 0;
                zBefore = 0;
                xBefore = 0;
                yBefore = 0;

                double dist1 = Math.Sqrt(Math.Pow((double)(x1 - x2), 2) + Math.Pow((double)(y1 - y2), 2));
                div = dist1 / nbTicksFin;

                for(int i = 1; i <= nbTicksFin; i++)
                {
                    if(i == 1)
                    {
                        zzBefore = x2;
                        yBefore = y2;
                        zzPos = z2;
                    }
                    else
                    {
                        zzBefore = xyAxis;
                        yBefore = yAxis;
                        zzPos = zAxis;
                    }

                    zAxis = z1;

                    if(x1 < x2)
                    {
                        xyAxis = zzBefore - div;
                        yAxis = coef * xyAxis + ord;
                    }
                    else
                    {
                        if(deltaX == 0)
                        {
                            xyAxis = zzBefore;

                            if(y1 > y2)
                            {
                                yAxis = yBefore + div;
                            }
                            else
                            {
                                yAxis = yBefore - div;
                            }
                        }
                        else
                        {
                            xyAxis = zzBefore + div;
                            yAxis = coef * xyAxis + ord;
                        }
                    }

                    l.Add(new TrajectoireInformationBalle(xyAxis, yAxis, zAxis, false, destinataire.Representation3D));
                }

                // Forces the last entry onto the catch point.
                l[l.Count - 1].X = x1;
                l[l.Count - 1].Y = y1;
                l[l.Count - 1].Z = z1;

                #endregion
            }
            catch(Exception ex)
            {
                // On failure the error is logged and the entries built so far are returned.
                Helper.Monitoring.Exception(ex, "ReceptionPasse > " + MethodInfoHelper.GetCurrentMethod("PositionsBalleEstimees"));
            }

            return l;
        }

        /// <summary>
        /// Retourne la durée en tick de la fonction
        /// </summary>
        private static int DureeElementEnTicks(Position _positionInitiale, Position _positionFinale, byte typePasse)
        {
            double xDiffCarre = (_positionFinale.X - _positionInitiale.X) * (_positionFinale.X - _positionInitiale.X);
            double yDiffCarre = (_positionFinale.Y - _positionInitiale.Y) * (_positionFinale.Y - _positionInitiale.Y);
            double zDiffCarre = (_positionFinale.Z - _positionInitiale.Z) * (_positionFinale.Z - _positionInitiale.Z);

            double distance = Math.Sqrt(xDiffCarre + yDiffCarre + zDiffCarre);

            double metre_par_tick = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(typePasse, distance));

            return Convert.ToInt32(Math.Ceiling(distance / metre_par_tick));
        }

        /// <summary>
        /// Ball height for a percentage of the flight done. Type 2 drops linearly to 0 at halfway,
        /// then climbs back to the catch height based on the previous percentage. Type 0 rises
        /// slightly, then interpolates to the catch height. Type 1 follows a parabola peaking at 60
        /// percent, then interpolates. Any other type gives 0.
        /// </summary>
        private static double CalculDuZDeLaBalle(double pourcentage_passe, double ZActuel, double pourcentage_precedent, Position _positionBalleInitiale, Position _positionBalleFinale, byte typePasse)
        {
            double z = 0;
            switch(typePasse)
            {
                case 2:
                    if(pourcentage_passe < 50)
                    {
                        // Percentage of the release height: 100 at the start, 50 at 25 percent and
                        // 0 at halfway, clamped at 0.
                        z = -2 * pourcentage_passe + 100;

                        if(z < 0)
                        {
                            z = 0;
                        }

                        z *= _positionBalleInitiale.Z;
                        z /= 100;
                    }
                    else
                    {
                        // Uses the previous percentage, 2 points per percent past 50, clamped to 0
                        // to 100 of the catch height. A previous value of 75 gives 50 percent of
                        // the catch height.
                        z = 20 * ((pourcentage_precedent - 50) / 10);

                        if(z > 100)
                        {
                            z = 100;
                        }
                        else if(z < 0)
                        {
                            z = 0;
                        }

                        z *= _positionBalleFinale.Z;

                        z /= 100;
                    }
                    break;
                case 0:
                    if(pourcentage_passe < 50)
                    {
                        // Up to 110 percent of the release height at halfway; for example, 108
                        // percent at 40.
                        z = 0.2 * pourcentage_passe + 100;

                        z *= _positionBalleInitiale.Z;
                        z /= 100;
                    }
                    else if(pourcentage_passe > 99)
                    {
                        // Past 99 percent the catch height is used directly.
                        z = _positionBalleFinale.Z;
                    }
                    else
                    {
                        // A line through the current height at the previous percentage and the
                        // catch height at 100, evaluated at the current percentage. Example: 2.2
                        // at 50 heading to 1.5 gives a slope of -0.014 per percent, so 2.06 at 60.
                        double aaa = (_positionBalleFinale.Z - ZActuel) / (100.0 - pourcentage_precedent);
                        double bbb = _positionBalleFinale.Z - aaa * 100;

                        z = aaa * pourcentage_passe + bbb;
                    }
                    break;
                case 1:
                    if(pourcentage_passe < 60)
                    {
                        // A parabola topping out at 60 percent: 100 percent of the release height
                        // at 0 and 180 percent at 60.
                        z = -0.02222222 * pourcentage_passe * pourcentage_passe + 2.666667 * pourcentage_passe + 100;

                        z *= _positionBalleInitiale.Z;

                        z /= 100;
                    }
                    else if(pourcentage_passe > 97)
                    {
                        // From above 97 percent on, the ball sits at the catch height.
                        z = _positionBalleFinale.Z;
                    }
                    else
                    {
                        // Same interpolation as for type 0, starting from where the parabola left
                        // the ball.
                        double aaa = (_positionBalleFinale.Z - ZActuel) / (100.0 - pourcentage_precedent);
                        double bbb = _positionBalleFinale.Z - aaa * 100;

                        z = aaa * pourcentage_passe + bbb;
                    }
                    break;

            }
            return z;
        }
    }
}
