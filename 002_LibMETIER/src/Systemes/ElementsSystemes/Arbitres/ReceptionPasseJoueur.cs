/*
 * Drives the referee while it receives a pass from a player, and moves the match ball along the
 * pass on the same ticks. The first call takes the referee's position as the ball's destination,
 * finds the passer among the players on the court, picks the reception animation and sets a
 * provisional duration. The second call reads the passer's throw animation, builds the ball
 * trajectory through ReceptionPasse.PositionsBalleEstimees, and replaces the duration with
 * ReceptionPasse.CalculDureeDeLaPasse. Each counted call adds one referee state and one ball state
 * until the counter passes that duration, and the last call adds a reception sound.
 * EstCeQueLaBalleEstVisibleDansLAnim and GetAnimationAssociee read the start tick and the
 * animations stored along the way.
 */
#region

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Systemes.ElementsSystemes.Attaque;
using Math = System.Math;

#endregion

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
    [XmlRoot("ReceptionPasseJoueur", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class ReceptionPasseJoueur : FondamentalArbitre
    {
        #region attributs

        /// <summary>
        /// Tick count of the pass. It starts as DureeElementEnTicks + 2 and is replaced on the
        /// second call. FaisTonBoulot finishes once NombreIterations exceeds it.
        /// </summary>
        private int duree_de_la_passe;
        /// <summary>
        /// The reception animation is shown only while this is above 0 and the match tick has
        /// reached it. At the default of -1, the waiting animation is shown.
        /// </summary>
        [XmlIgnore] public int EnCoursDebutReceptionpasse;

        [XmlElement("typePasse")] private byte _typePasse;
        /// <summary>
        /// The passer's throw animation, looked up on the second call. It is null when no player's
        /// last state holds a PasseAArbitre; the ball then gets no trajectory and is always
        /// reported visible.
        /// </summary>
        [XmlIgnore] private AnimationDetails _animationDuPasseur;

        #endregion

        #region constructeurs

        public ReceptionPasseJoueur()
        {
            EnCoursDebutReceptionpasse = -1;
            // Unlike the base default, this element is marked not deletable. ForcerCommentaire
            // requests a commentary, and the first GetCommentaire call clears it.
            CanBeDeleted = false;
            ForcerCommentaire = true;
        }

        #endregion


        #region proprietes

        public override bool DoitPossederLaBalle => true;

        public override int ValeurInteger => 163;

        [XmlElement("ep453")] public int ExpediteurPasse { get; set; }

        /// <summary>
        /// Ball start point, computed on the second call from the passer's throw animation, the
        /// passer's position and scaleExpediteur.
        /// </summary>
        private Position _positionBalleInitiale { get; set; }


        /// <summary>
        /// Ball end point, computed on the second call from the reception animation, the referee's
        /// position and scaleDestinataire.
        /// </summary>
        private Position _positionBalleFinale { get; set; }

        [XmlElement("pdp4536")] public Position PositionExpediteurPasse { get; set; }

        [XmlElement("pfd7852")] public Position _PositionFinaleDestinataire { get; set; }


        /// <summary>
        /// One ball state per tick of the pass. The call where NombreIterations is N places entry N
        /// - 1.
        /// </summary>
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }


        [XmlIgnore] private bool AttaqueADroite { get; set; }


        /// <summary>
        ///     Getter GuidPasse
        ///     Cet attribut me permet d'identifier l'action associée lors de la sérialisation.
        /// </summary>
        [XmlElement("gnhjkl0")]
        public string GuidPasse { get; set; }


        public byte TypePasse
        {
            get => _typePasse;
            set => _typePasse = value;
        }

        #endregion

        #region méthodes

        /// <summary>
        /// Scales of the passer and of the receiving referee, passed to the ball position helpers.
        /// Both stay 1 until the first call sets them.
        /// </summary>
        private float scaleExpediteur = 1f;
        private float scaleDestinataire = 1f;

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            var req = (ReqFaitTonBoulotArbitre) requete;
            var retour = (RepFaitTonBoulotArbitre) base.FaisTonBoulot(req);
            try
            {
                if (NombreIterations == 0)
                {
                    // Stored so that EstCeQueLaBalleEstVisibleDansLAnim can count ticks from the
                    // start of the action.
                    NbTicksAuDebutDeLAction = req.Parent.BallonDuMatch.GetEnCours();
                    
                    AttaqueADroite = req.Parent.Score.IsDroite;

                    // The referee doesn't move during the reception, so its current position is
                    // where the pass ends.
                    _PositionFinaleDestinataire = req.ArbitreConcerne.GetLastPosition();

                    PositionExpediteurPasse = GetPositionExpediteurPasse(req);
                    scaleDestinataire = (req.ArbitreConcerne.CoefficientScale * 0.9154886f);
                    ChoisirLAnimation(req);

                    // Provisional value. DureeElementEnTicks measures from PositionExpediteurPasse
                    // to _PositionFinaleDestinataire, both set just above, and the second call
                    // replaces the result.
                    duree_de_la_passe = DureeElementEnTicks(req.Parent.BallonDuMatch.GetLastPosition()) + 2;
                }
                /*
                 * 
                 * 
                 * PASSE
                 * 
                 */
                else if (NombreIterations == 1)
                {
                    // Runs only on the second call, one tick after set-up. At that point the
                    // passer's throw animation is read from the players' last states.
                    RecupererLAnimationDuPasseur(req);

                    _positionBalleInitiale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(
                        _animationDuPasseur,
                        PositionExpediteurPasse, _PositionFinaleDestinataire, scaleExpediteur);
                    _positionBalleFinale = Arbitres_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie,
                        _PositionFinaleDestinataire, PositionExpediteurPasse, scaleDestinataire);

                    // With no passer found, _PositionsBalle stays null and the ball holds its last
                    // state.
                    if (_animationDuPasseur != null)
                    {
                        // Same scan as RecupererLAnimationDuPasseur: the first player whose last
                        // state's action is a PasseAArbitre, or null if none matches.
                        HumainMatch joueurPasseur = null;
                        for (int i = 0; i < req.JoueursSurLeTerrain.Count && joueurPasseur == null; i++)
                        {
                            if (req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee is PasseAArbitre)
                            {
                                joueurPasseur = req.JoueursSurLeTerrain[i];
                            }
                        }

                        _PositionsBalle = ReceptionPasse.PositionsBalleEstimees(
                            req.Parent, this, _positionBalleInitiale,
                            _positionBalleFinale, _PositionFinaleDestinataire, _AnimationChoisie,
                            _animationDuPasseur, _typePasse, joueurPasseur, (HumainMatch) req.ArbitreConcerne);
                    }

                    /*
                     * On détermine la durée de la passe ici car il y a le problème des passes les 
                     * plus rapides qui peuvent atteindre le joueur en plus d'un tick. Donc
                     * le boulot doit se finir avant.
                     */
                    duree_de_la_passe = ReceptionPasse.CalculDureeDeLaPasse(_positionBalleInitiale,
                        _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                }

                // During a pending previous action, neither counter advances. The referee repeats
                // its state, and the ball takes the trajectory entry for the current counter if
                // one exists; otherwise it repeats its last state.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                    // The check against Count keeps index N - 1 inside the trajectory. On the
                    // first call N is 0 and the ball only repeats.
                    if (_PositionsBalle != null && NombreIterations > 0 && NombreIterations < _PositionsBalle.Count)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(
                            new Position(_PositionsBalle[NombreIterations - 1].X,
                                _PositionsBalle[NombreIterations - 1].Y,
                                _PositionsBalle[NombreIterations - 1].Z), 0.7, 1,
                            _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible,
                            _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }
                }
                else
                {
                    var dernier = req.ArbitreConcerne.GetLastEtat();
                    req.ArbitreConcerne.AjouterPosition(dernier.PositionOuJeSuis, dernier.PositionQueJeRegarde, this);

                    // On the first call _PositionsBalle is still null, so the ball repeats its
                    // state. On the second call, the trajectory built above already supplies entry
                    // 0.
                    if (NombreIterations - 1 < duree_de_la_passe && _PositionsBalle != null)
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(
                            new Position(_PositionsBalle[NombreIterations - 1].X,
                                _PositionsBalle[NombreIterations - 1].Y,
                                _PositionsBalle[NombreIterations - 1].Z), 0.7, 1,
                            _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible,
                            _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastEtat());
                    }

                    /*
                         * Bruitage "receptionpasse" à l'instant t lorsque l'animation
                         * est mise à jour pour faire l'Action de l'arbitre
                         */
                    if (NombreIterations == duree_de_la_passe)
                    {
                        req.Parent.AjouterUnBruitage(req.Parent.BallonDuMatch.GetEnCours() - 1,
                            Bruitage.TypeDeBruitage.RECEPTION_PASSE, null);
                    }

                    NombreIterations++;
                    // Example with duree_de_la_passe 5: the calls run with N = 0 to 5, and entries
                    // 0 to 4 are placed on N = 1 to 5. The sound falls on N = 5, and the element
                    // ends on that sixth call.
                    if (NombreIterations > duree_de_la_passe)
                    {
                        retour.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }

            return retour;
        }

        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotArbitre req)
        {
            // Reset first so that no earlier value survives when no player matches. The loop stops
            // at the first match.
            _animationDuPasseur = null;
            for (int i = 0; i < req.JoueursSurLeTerrain.Count && _animationDuPasseur == null; i++)
            {
                if (req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee is PasseAArbitre)
                {
                    _animationDuPasseur = req.JoueursSurLeTerrain[i].GetLastEtat().ActionAssociee._AnimationChoisie;
                }
            }
        }

        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            // Ticks elapsed since the first FaisTonBoulot call. The ball is shown during the
            // passer's Item2 phase and again in the last Item3 ticks of the reception, and hidden
            // in between. Example: Item2 worth 3 ticks, duree_de_la_passe 10 and Item3 worth 2
            // ticks show it for elapsed 1 to 3, hide it for 4 to 9, and show it again from 10.
            int etatMatch = match_en_cours - NbTicksAuDebutDeLAction;
            if (_animationDuPasseur == null)
                return true;

            return etatMatch - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2) ||
                   duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < etatMatch - 1;
        }

        private Position GetPositionExpediteurPasse(ReqFaitTonBoulotArbitre req)
        {
            // With no match, the passer is taken at (0, 0) and scaleExpediteur keeps its current
            // value, 1 by default.
            var retour = new Position(0, 0);

            for (int i = 0; i < req.JoueursSurLeTerrain.Count; i++)
            {
                // Matches on the player's current objective, not on its last state's action as
                // RecupererLAnimationDuPasseur does, and the last matching player wins.
                if (req.JoueursSurLeTerrain[i].GetObjectifARealiserEnCours().ElementDESystemeAAccomplir is
                    PasseAArbitre)
                {
                    scaleExpediteur = req.JoueursSurLeTerrain[i].CoefficientScale;
                    retour = req.JoueursSurLeTerrain[i].GetLastPosition();
                }
            }

            return retour;
        }


        public override string ToString()
        {
            return "Referee receives pass from a player";
        }

        /// <summary>
        /// Distance over speed, rounded up. Example: a 5 m pass at 0.4 m per tick gives 12.5, so 13
        /// ticks. The result depends only on PositionExpediteurPasse, _PositionFinaleDestinataire,
        /// AttaqueADroite and _typePasse, which the first call sets.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // The distance is measured in 3D, from the passer's ball position to the receiver's.
            var dest = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
            double xdest = dest.X;
            double ydest = dest.Y;
            double zdest = dest.Z;

            var src = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            var xInit = src.X;
            var yInit = src.Y;
            var zInit = src.Z;

            double xDeltaCarre = (xdest - xInit) * (xdest - xInit);
            double yDeltaCarre = (ydest - yInit) * (ydest - yInit);
            double zDeltaCarre = (zdest - zInit) * (zdest - zInit);

            var dist = Math.Sqrt(xDeltaCarre + yDeltaCarre + zDeltaCarre);
            var vitesse_passe = Systemes_CONSTANTES.GetVitessePasseBalleFromType(
                _typePasse, dist);
            var vitesse = Systemes_CONSTANTES.GetMetresParTicks(
                vitesse_passe);

            return Convert.ToInt32(Math.Ceiling(dist / vitesse));
        }


        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            var retour = new List<double>[2];
            retour[0] = new List<double>();
            retour[1] = new List<double>();

            try
            {
                // The estimate covers the pass from PositionExpediteurPasse. If it fails, the
                // error is logged and the lists come back holding whatever was added so far.
                var duree =
                    DureeElementEnTicks(
                        PositionExpediteurPasse);
                // Pour le moment on considère que le joueur restera sur place
                for (var i = 0; i <= duree; i++)
                {
                    retour[0].Add(_positionInitiale.X);
                    retour[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }

            return retour;
        }

        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow, so the trajectory list and other reference-type members
            // are shared with the copy.
            return (ReceptionPasseJoueur) MemberwiseClone();
        }

        public override string GetCommentaire(ReqCommentaire req)
        {
            // No commentary text is ever produced. The call only clears the flag the constructor
            // set.
            ForcerCommentaire = false;
            return string.Empty;
        }

        /// <summary>
        ///     Accès à l'animation associée au boulot de l'arbitre
        /// </summary>
        /// <param name="humain"></param>
        /// <param name="matchParent"></param>
        /// <param name="match_en_cours"></param>
        /// <returns></returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent,
            int match_en_cours)
        {
            // Both branches face PositionExpediteurPasse at scale 1.
            return EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse
                ? new AnimationToDisplay(_AnimationChoisie, 1, PositionExpediteurPasse)
                : new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon, 1,
                    PositionExpediteurPasse);
        }

        private void ChoisirLAnimation(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                // A pass type outside these three cases leaves _AnimationChoisie as it was.
                switch (_typePasse)
                {
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseLobee:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseLobee;
                        break;
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseNormale:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseDirecte;
                        break;
                    case (byte) Ballon.ClassDataContractBasketEnumTypePasseBallon.PasseATerre:
                        _AnimationChoisie = Arbitres_CONSTANTES.ReceptionPasseATerre;
                        break;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                    GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLAnimation"));
            }
        }

        #endregion
    }
}
