/*
 * Drives a player's reception of a pass thrown by a referee, moving the ball along a computed path
 * while the receiver keeps its position. The first worked call records the start tick, attacking
 * side, both positions and scales, picks the reception animation and sets a provisional duration.
 * The second call reads the referee's own animation, derives the ball's start and end points, and
 * asks ReceptionPasse for the ball path and the final duration. Each later call appends a player
 * state and one ball sample, adds the reception sound on the last sample and ends the element one
 * call later; EstCeQueLaBalleEstVisibleDansLAnim and GetAnimationAssociee reuse this state for
 * display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibTRANSVERSE.Helper;
using static LibMETIER.Matchs.Joue.Bruitage;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("ReceptionPasseArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Attaque", IsNullable = false)]
    public class ReceptionPasseArbitre :
        FondamentalOffensif
    {
        /// <summary>
        /// Pass length in ticks: provisional after the first call, replaced by
        /// ReceptionPasse.CalculDureeDeLaPasse on the second; it bounds the ball samples read and
        /// the end of the element.
        /// </summary>
        private int duree_de_la_passe;
        [XmlIgnore]
        public int EnCoursDebutReceptionpasse;
        [XmlElement("typePasse")]
        private byte _typePasse;
        /// <summary>
        /// Animation of the referee's current action, read on the second call; when it is null no
        /// ball path is built.
        /// </summary>
        [XmlIgnore]
        private AnimationDetails _animationDuPasseur;
        /// <summary>
        /// Returns true here, unlike the passing element.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return true;
            }
        }
        public override int ValeurInteger
        {
            get
            {
                return 161;
            }
        }
        /// <summary>
        /// Index of the throwing referee in the match's Arbitres, used for its position, scale and
        /// animation and in the path computation.
        /// </summary>
        [XmlElement("ep453")]
        public byte NumberoExpediteurPasse { get; set; }

        /// <summary>
        /// Ball start point derived from the referee's animation and position; the next property is
        /// the end point from the reception animation and receiver position; both are set on the
        /// second call.
        /// </summary>
        private Position _positionBalleInitiale { get; set; }
        private Position _positionBalleFinale { get; set; }
        [XmlElement("pdp4536")]
        public Position PositionExpediteurPasse { get; set; }
        [XmlElement("pfd7852")]
        public Position _PositionFinaleDestinataire { get; set; }
        /// <summary>
        /// Per-tick ball samples; sample k is placed on the ball during counted call k + 1.
        /// </summary>
        [XmlIgnore]
        private List<TrajectoireInformationBalle> _PositionsBalle { get; set; }
        [XmlIgnore]
        private bool AttaqueADroite { get; set; }

        [XmlElement("gnhjkl0")]
        public String GuidPasse { get; set; }

        public byte TypePasse
        {
            get
            {
                return _typePasse;
            }
            set
            {
                _typePasse = value;
            }
        }

        /// <summary>
        /// Both scales stay 1 until the first call; the sender's becomes the referee's scale times
        /// a fixed factor, set as a side effect of GetPositionExpediteurPasse.
        /// </summary>
        private float scaleExpediteur = 1f;
        private float scaleDestinataire = 1f;

        //CHAQUE CLASSE DOIT ETRE SERIALISEE
        public ReceptionPasseArbitre()
        {
            // -1 keeps GetAnimationAssociee on the waiting animation; ForcerCommentaire set here
            // is cleared by GetCommentaire.
            EnCoursDebutReceptionpasse = -1;
            ForcerCommentaire = true;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur request = ((ReqFaitTonBoulotJoueur)requete);
            RepFaitTonBoulotJoueur repJou = ((RepFaitTonBoulotJoueur)base.FaisTonBoulot(request));

            try
            {
                if (NombreIterations == 0)
                {
                    // Start tick used by EstCeQueLaBalleEstVisibleDansLAnim to turn match ticks
                    // into ticks since the reception began.
                    NbTicksAuDebutDeLAction = request.Parent.BallonDuMatch.GetEnCours();
                    AttaqueADroite = request.Parent.Score.IsDroite;
                    _PositionFinaleDestinataire =   request.JoueurConcerne.GetLastPosition();
                    scaleDestinataire = request.JoueurConcerne.CoefficientScale;

                    // Must run on the first call, since the second call reads the scaleExpediteur
                    // it sets.
                    PositionExpediteurPasse = GetPositionExpediteurPasse(request);


                    ChoisirLAnimation(request);
                    // Provisional duration: travel time plus 2 ticks, used until the second call
                    // replaces it.
                    duree_de_la_passe = DureeElementEnTicks(request.Parent.BallonDuMatch.GetLastPosition()) + 2;
                }
                else if (NombreIterations == 1)
                {
                    // Runs once NombreIterations is 1, reading the action held by the referee's
                    // latest state.
                    RecupererLAnimationDuPasseur(request);
                    _positionBalleInitiale = Arbitres_CONSTANTES.GetPositionBalleFromTypePasse(_animationDuPasseur, PositionExpediteurPasse, _PositionFinaleDestinataire, scaleExpediteur);
                    _positionBalleFinale = Representations_CONSTANTES.GetPositionBalleFromTypePasse(_AnimationChoisie, _PositionFinaleDestinataire, PositionExpediteurPasse, scaleDestinataire);
                    // Without the referee's animation no path is built, so the ball repeats its
                    // last state on each following call.
                    if (_animationDuPasseur != null)
                    {
                        _PositionsBalle = ReceptionPasse.PositionsBalleEstimees(request.Parent, this, _positionBalleInitiale, _positionBalleFinale, _PositionFinaleDestinataire, _AnimationChoisie, _animationDuPasseur, _typePasse, request.Parent.Arbitres[NumberoExpediteurPasse], request.JoueurConcerne);
                    }
                    // The duration is replaced even when no path was built.
                    duree_de_la_passe = ReceptionPasse.CalculDureeDeLaPasse(_positionBalleInitiale, _positionBalleFinale, _animationDuPasseur, _AnimationChoisie, _typePasse);
                }
                //MAJ Position Joueur ballon à l'instant T
                if (request.Parent.ActionPrecedente != null)
                {
                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastEtat());
                    // This branch reads the sample at NombreIterations - 1 once the path exists.
                    if (_PositionsBalle != null && NombreIterations > 0 && NombreIterations < _PositionsBalle.Count)
                    {
                        request.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z),
                            0.7, ((byte)1), _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        request.Parent.BallonDuMatch.AjouterPosition(request.Parent.BallonDuMatch.GetLastEtat());
                    }
                }
                else
                {
                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastPosition(), PositionExpediteurPasse, this);

                    // Example: with duree_de_la_passe 10, counted calls 1 to 10 place samples 0 to
                    // 9; call 0 has no path yet and repeats the ball's last state.
                    if ((NombreIterations - 1) < duree_de_la_passe && _PositionsBalle != null)
                    {
                        request.Parent.BallonDuMatch.AjouterPosition(new Position(_PositionsBalle[NombreIterations - 1].X, _PositionsBalle[NombreIterations - 1].Y, _PositionsBalle[NombreIterations - 1].Z),
                            0.7, ((byte)1), _PositionsBalle[NombreIterations - 1].IsBallGameplayVisible, _PositionsBalle[NombreIterations - 1].Representation3DObject);
                    }
                    else
                    {
                        request.Parent.BallonDuMatch.AjouterPosition(request.Parent.BallonDuMatch.GetLastEtat());
                    }

                    // The reception sound is stamped one tick before the ball's current counter,
                    // on the call that places the last sample.
                    if (NombreIterations == duree_de_la_passe)
                    {
                        request.Parent.
                            AjouterUnBruitage(request.Parent.BallonDuMatch.GetEnCours()-1,
                            TypeDeBruitage.RECEPTION_PASSE, null);

                    }

                    NombreIterations++;

                    // Strictly greater: with a duration of 10 the element ends on the call counted
                    // as 10, right after the sound, once the counter moves to 11.
                    if (NombreIterations > duree_de_la_passe)
                    {
                        repJou.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(request);
                    }

                }

            }
            catch (Exception e)
            {
                // Logged only; the response is returned with IsAtteint as set so far.
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repJou;
        }

        private void RecupererLAnimationDuPasseur(ReqFaitTonBoulotJoueur req)
        {

            _animationDuPasseur = null;

            // Takes the animation chosen by whatever action the referee's latest state carries.
            _animationDuPasseur = req.Parent.Arbitres[NumberoExpediteurPasse].GetLastEtat().ActionAssociee._AnimationChoisie;
        }
        
        public override bool EstCeQueLaBalleEstVisibleDansLAnim(int match_en_cours)
        {
            // Example: passer Item2 worth 6 ticks, duration 20 and reception Item3 worth 4 ticks
            // give true for ticks 1 to 6 and from 18 on, false for 7 to 17; a missing passer
            // animation returns true.
            int loc_TickActuel = (match_en_cours - NbTicksAuDebutDeLAction);
            if (_animationDuPasseur == null ||
                (loc_TickActuel - 1 < Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_animationDuPasseur.Item2)) ||
                (duree_de_la_passe - Representations_CONSTANTES.GetNombreDeTicksFromNbImages(_AnimationChoisie.Item3) < loc_TickActuel - 1)
               )
            {
                return true;
            }
            return false;
        }

        private Position GetPositionExpediteurPasse(ReqFaitTonBoulotJoueur req)
        {
            // Side effect: stores the referee's scale, reduced by a fixed factor, for the ball
            // start computation on the second call.
            scaleExpediteur = req.Parent.Arbitres[NumberoExpediteurPasse].CoefficientScale * 0.9154886f;
            return req.Parent.Arbitres[NumberoExpediteurPasse].GetLastPosition();
        }

        public override string ToString()
        {
            return "Receive the ball from a referee";
        }

        /// <summary>
        /// Takes the 3D distance between ball positions derived from the stored receiver and
        /// referee positions, divides by the per-tick speed for the pass type and rounds up; both
        /// positions must already be set, by the first call or by deserialization.
        /// </summary>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            Position _positionBalleInitiale = Ballon.GetPositionBalleFromJoueur(_PositionFinaleDestinataire, AttaqueADroite);
            Position _positionBalleFinale = Ballon.GetPositionBalleFromJoueur(PositionExpediteurPasse, AttaqueADroite);
            double carre_diff_x = (_positionBalleInitiale.X - _positionBalleFinale.X) * (_positionBalleInitiale.X - _positionBalleFinale.X);
            double carre_diff_y = (_positionBalleInitiale.Y - _positionBalleFinale.Y) * (_positionBalleInitiale.Y - _positionBalleFinale.Y);
            double carre_diff_z = (_positionBalleInitiale.Z - _positionBalleFinale.Z) * (_positionBalleInitiale.Z - _positionBalleFinale.Z);
            double distance = Math.Sqrt(carre_diff_x + carre_diff_y + carre_diff_z);
            double mps = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse, distance));
            return Convert.ToInt32(Math.Ceiling(distance / mps));
        }

        /// <summary>
        /// Positions estimées : la position initiale répétée sur toute la durée de la passe
        /// </summary>
        /// <returns>Position.X et Position.Y</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] listes = new List<double>[2];
            listes[0] = new List<double>();
            listes[1] = new List<double>();

            try
            {

                // The duration comes from the stored pass ends while the repeated point is the
                // argument; the inclusive loop yields duration + 1 entries.
                int nbTickCapture = DureeElementEnTicks(PositionExpediteurPasse);

                for (int i = 0; i <= nbTickCapture; i++)
                {
                    listes[0].Add(_positionInitiale.X);
                    listes[1].Add(_positionInitiale.Y);
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return listes;
        }


        public override FondamentalBasket Clone()
        {
            // Shallow copy: reference-typed members such as the ball sample list are shared with
            // the source.
            return (ReceptionPasseArbitre)this.MemberwiseClone();
        }

        public override string GetCommentaire(ReqCommentaire req)
        {
            // Clears the flag set in the constructor so later calls find it false; the comment
            // text itself is empty.
            ForcerCommentaire = false;

            return "";
        }

        /// <summary>
        /// L'animation retournée est celle du receveur
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch     humain,
            MatchJoue       matchParent,
            int             match_en_cours)
        {
            // Both conditions are needed, so the default -1 or a value of 0 never shows the
            // reception animation; both branches pass the referee's position.
            if (EnCoursDebutReceptionpasse > 0 && match_en_cours >= EnCoursDebutReceptionpasse)
            {
                return new AnimationToDisplay(_AnimationChoisie,
                                             1f,
                                             PositionExpediteurPasse);
            }
            else
            {
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon,
                                            1f,
                                            PositionExpediteurPasse);
            }
        }

        /// <summary>
        /// Choisit l'animation en fonction du type de passe
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Any other value keeps the previous _AnimationChoisie, which the end-point and
                // visibility computations then use.
                switch (_typePasse)
                {
                    case 1:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseLobee;
                        break;
                    case 0:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseDirecte;
                        break;
                    case 2:
                        _AnimationChoisie = Representations_CONSTANTES.ReceptionPasseATerre;
                        break;
                }

            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

    }
}
