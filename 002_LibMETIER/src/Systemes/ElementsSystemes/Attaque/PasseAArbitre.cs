/*
 * Drives a player's pass to a referee, one tick per call. On the first worked call FaisTonBoulot
 * saves the passer's position and reads the chosen referee's position, the attacking side and the
 * animation for the pass type. From these it derives the last match tick at which the pass
 * animation is shown. Each later counted call appends one player state and adds fatigue, until the
 * count reaches DureeElementEnTicks. That duration is the straight-line distance between the ball
 * positions at both ends divided by a per-tick pass speed, and PositionsEstimees and
 * GetAnimationAssociee reuse the state set on that first call.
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
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("PasseAArbitre", Namespace = "LibMETIER.Systemes.ElementsSystemes.Attaque", IsNullable = false)]
    public class PasseAArbitre :
        FondamentalOffensif
    {
        /// <summary>
        /// Last match tick for which GetAnimationAssociee returns the pass animation; the
        /// constructor's -1 means no limit yet, so the pass animation is shown.
        /// </summary>
        [XmlIgnore]
        private int EnCoursMaxAnimation;
        /// <summary>
        /// Pass type read by ChoisirLAnimation and by the speed lookup in DureeElementEnTicks; 0, 1
        /// and 2 select PasseDirecte, PasseLobee and PasseATerre.
        /// </summary>
        [XmlElement("typePasse")]
        private byte _typePasse;
        /// <summary>
        /// Returns false for this element, where the matching reception element returns true.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Fixed integer code for this element; the reception counterpart uses 161.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                return 162;
            }
        }
 
        /// <summary>
        /// Index into the match's Arbitres; GetPositionDestinatairePasse reads the referee at this
        /// index.
        /// </summary>
        [XmlElement("dp753")]
        public byte DestinatairePasseNumeroArbitre { get; set; }
        /// <summary>
        /// Set from the referee's last position on the first worked call; it goes to
        /// AjouterPosition, to every returned animation, and is the far end of the distance in
        /// DureeElementEnTicks.
        /// </summary>
        [XmlElement("pdp753")]
        public Position PositionDestinatairePasse { get; set; }
        /// <summary>
        /// Passer's position saved on the first call; every duration check in FaisTonBoulot is
        /// computed from it.
        /// </summary>
        [XmlIgnore]
        private Position _PositionInitiale { get; set; }
        /// <summary>
        /// Attacking side from the match score, passed to each Ballon.GetPositionBalleFromJoueur
        /// call in DureeElementEnTicks.
        /// </summary>
        [XmlIgnore]
        private bool AttaqueADroite { get; set; }

        [XmlElement("gnhjkl0")]
        public String GuidPasse { get; set; }

        /// <summary>
        /// Public accessor for _typePasse; changing it after the first worked call keeps the
        /// animation already chosen but changes later duration results.
        /// </summary>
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


        //CHAQUE CLASSE DOIT ETRE SERIALISEE
        public PasseAArbitre()
        {
            // -1 marks the animation limit as unset, which GetAnimationAssociee treats as keep
            // showing the pass animation.
            EnCoursMaxAnimation = -1;
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur request = ((ReqFaitTonBoulotJoueur)requete);
            RepFaitTonBoulotJoueur repJou = ((RepFaitTonBoulotJoueur)base.FaisTonBoulot(request));

            try
            {
                // Setup runs while NombreIterations is 0; the counter only grows in the else
                // branch below, so setup repeats on every call made while ActionPrecedente is set.
                if (NombreIterations == 0)
                {
                    _PositionInitiale =  request.JoueurConcerne.GetLastPosition();
                    PositionDestinatairePasse = GetPositionDestinatairePasse(request);
                    AttaqueADroite = request.Parent.Score.IsDroite;

                    // Must run before the next statement, which reads Item2 and Item3 of
                    // _AnimationChoisie.
                    ChoisirLAnimation(request);

                    // Example: ball counter at 500 and Item2 + Item3 images converting to 12 ticks
                    // give 500 - 1 + 12 = 511, the last tick showing the pass animation.
                    EnCoursMaxAnimation =
                    request.Parent.BallonDuMatch.GetEnCours() - 1 + Representations_CONSTANTES.GetNombreDeTicksFromNbImages
                    (_AnimationChoisie.Item2 + _AnimationChoisie.Item3);
                }

                // While another action is still set on the match, the player only repeats its last
                // state and no iteration is counted.
                if (request.Parent.ActionPrecedente != null)
                {
                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    // Keeps the player's last position and passes the referee's position and this
                    // element with it.
                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastPosition(), PositionDestinatairePasse, this);

                    NombreIterations++;
                    FatiguerLeJoueur(request);

                    // The duration is recomputed on each call from the saved positions; with 10
                    // ticks, the tenth counted call marks the element reached and applies its
                    // end-of-work events.
                    if (NombreIterations >= DureeElementEnTicks(_PositionInitiale))
                    {
                        repJou.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(request);
                    }
                }

            }
            catch (Exception e)
            {
                // Any exception is logged with the type and method name, and the response is still
                // returned with IsAtteint as set so far.
                Monitoring.Exception(e, this.GetType() +
                    " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return repJou;
        }
        
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot,int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            return base.FaisTonBoulotRapidement(reqFaitTonBoulot,duree_action_avant,ref duree_de_l_action_en_ticks);
        }

        private Position GetPositionDestinatairePasse(ReqFaitTonBoulotJoueur req)
        {
            // Reads the referee's latest position only during setup, so later referee movement
            // does not move the target.
            HumainMatch referee = 
            req.Parent.Arbitres[DestinatairePasseNumeroArbitre];
            return referee.GetLastPosition();   
        }

        public override string ToString()
        {
            return "Pass from player to referee";
        }

        /// <summary>
        /// Méthodes basée sur la distance euclydienne de l'attaque et de la vitesse du ballon passé.
        /// Le resultat est en TICK
        /// </summary>
        /// <returns></returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Uses X and Y only, unlike the reception element, which also includes Z.
            double x1_pass = 0;
            double y1_pass = 0;

            x1_pass = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite).X;
            y1_pass = Ballon.GetPositionBalleFromJoueur(PositionDestinatairePasse, AttaqueADroite).Y;

            double x2_Joueur = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).X;
            double y2_Joueur = Ballon.GetPositionBalleFromJoueur(_positionInitiale, AttaqueADroite).Y;


            double carre_diff_x = (x1_pass - x2_Joueur) * (x1_pass - x2_Joueur);
            double carre_diff_y = (y1_pass - y2_Joueur) * (y1_pass - y2_Joueur);

            // Example: ends at (0,0) and (3,4) give a distance of 5; at 0.6 metres per tick, 5 /
            // 0.6 = 8.33, rounded up to 9 ticks.
            double distance = Math.Sqrt(carre_diff_x + carre_diff_y);

            // The speed depends on both the pass type and the distance.
            double mps = Systemes_CONSTANTES.GetMetresParTicks(Systemes_CONSTANTES.GetVitessePasseBalleFromType(_typePasse,distance));
            return Convert.ToInt32(Math.Ceiling(distance / mps));
        }

        /// <summary>
        /// Positions estimées : la position initiale répétée sur toute la durée de l'élément
        /// </summary>
        /// <returns>Position.X et Position.Y</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] listes = new List<double>[2];
            listes[0] = new List<double>();
            listes[1] = new List<double>();

            try
            {

                int nbTickCapture = DureeElementEnTicks(_positionInitiale);

                // Inclusive loop, so a 9-tick duration yields 10 copies of the start point in each
                // list.
                for (int i = 0; i <= nbTickCapture; i++)
                {
                    listes[0].Add(_positionInitiale.X);
                    listes[1].Add(_positionInitiale.Y);
                }

            }
            catch (Exception e)
            {
                // On failure the lists are returned as filled so far, possibly empty.
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return listes;
        }


        public override FondamentalBasket Clone()
        {
            // MemberwiseClone copies every field one by one, so a clone taken mid-pass keeps its
            // iteration count, saved positions and animation limit; reference-typed members are
            // shared.
            return (PasseAArbitre)this.MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req)
        {
            // Each counted tick adds the same fixed amount, so fatigue grows linearly with the
            // pass duration.
            req.JoueurConcerne.Fatigue = req.JoueurConcerne.Fatigue + 0.010555555;
        }


        /// <summary>
        /// L'animation retournée est celle du passeur
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch                 humain,
            MatchJoue                   matchParent,
            int                         match_en_cours)
        {
            // Example: with the limit at 511, tick 511 still shows the pass animation and tick 512
            // switches to waiting without the ball.
            if (EnCoursMaxAnimation == -1 || EnCoursMaxAnimation >= match_en_cours)
            {
                return new AnimationToDisplay(_AnimationChoisie,
                                             1f,
                                             PositionDestinatairePasse);
            }
            else
            {
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallon,
                                            1f,
                                            PositionDestinatairePasse);
            }
        }
       
        /// <summary>
        /// Choisit l'animation en fonction du type de passe
        /// </summary>
        private void ChoisirLAnimation(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                // Any other value leaves _AnimationChoisie as it was.
                switch (_typePasse)
                {
                    case 1:
                        _AnimationChoisie = Representations_CONSTANTES.PasseLobee;
                        break;
                    case 0:
                        _AnimationChoisie = Representations_CONSTANTES.PasseDirecte;
                        break;
                    case 2:
                        _AnimationChoisie = Representations_CONSTANTES.PasseATerre;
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
