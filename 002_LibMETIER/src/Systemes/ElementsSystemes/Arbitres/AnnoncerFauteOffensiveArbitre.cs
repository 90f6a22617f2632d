/*
 * Drives a referee's offensive-foul call tick by tick. ChoisirLesAnimations runs on the first
 * active tick, DureeElementEnTicks gives the length that FaisTonBoulot turns into DureeAttenteEnMs
 * and counts down, and GetAnimationAssociee picks the animation from the phase marks. The call
 * uses the right or left arm depending on Score.IsDroite. A score-table announcement adds the
 * fouler's jersey numbers and a possession-direction signal, with pauses between them. The referee
 * stays in place throughout.
 */
using System;
using System.Collections.Generic;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibTRANSVERSE.Helper;
using System.Xml.Serialization;

namespace LibMETIER.Systemes.ElementsSystemes.Arbitres
{
	/// <summary>
	/// Élément systemes qui représente l'annonce d'une faute offensive par l'arbitre
	/// </summary>
    [XmlRoot("REFOFFCALL7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFauteOffensiveArbitre : AnnonceArbitre
	{
        #region private attributes
        /// <summary>
        /// Player whose jersey number is announced at the table, and whose position is faced in a
        /// call on the floor.
        /// </summary>
        private JoueurMatchJoue _joueurQuiCommetLaFaute;
        private byte _rangDuJoueurQuiCommetLaFaute;
        /// <summary>
        /// Pause between chained animations: 50 from the constructor, reset to 0 by
        /// ChoisirLesAnimations for a call on the floor.
        /// </summary>
        private int _attenteEntreLesDeuxAnimations;
        /// <summary>
        /// Final possession signal and jersey numbers of a table announcement; the signal is null
        /// for a call on the floor, and the numbers are only ever set in the table case.
        /// </summary>
        private AnimationDetails _AnimationAnnonceSuite = null;
        private AnimationDetails _AnimationAnnonceFautif = null;
        /// <summary>
        /// Match ticks where each table phase starts, set from GetEnCours by ChoisirLesAnimations
        /// and read by GetAnimationAssociee; their order is attente, annonce fautif, attente2,
        /// annonce suite.
        /// </summary>
        private int _encoursDebutAttente;
        private int _encoursDebutAnnonceSuite;
        private int _encoursDebutAttente2;
        private int _encoursDebutAnnonceFautif;
        /// <summary>
        /// Look target handed to the display; the positions recorded by FaisTonBoulot face
        /// GetPositionCible instead.
        /// </summary>
        private Position _positionARegarder;
        private byte _typeFaute;

        #endregion private attributes

        #region public properties

        /// <summary>
        /// L'attente actuelle en ms
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// La durée d'attente en ms (non ticks)
        /// </summary>
        [XmlElement("dams754")]
        public double DureeAttenteEnMs { get; set; }

        /// <summary>
        /// The referee needs no ball to run this element.
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                return false;
            }
        }

        public override int ValeurInteger
        {
            get
            {
                return 155;
            }
        }
        #endregion public properties

        #region constructors

        /// <summary>
        /// Class constructor
        /// </summary>
        public AnnoncerFauteOffensiveArbitre(JoueurMatchJoue joueurQuiCommetLaFaute, byte rang_equipe_du_joueur, bool isAnnonceScoreTable, byte type_faute)
            : base()
        {
            this._joueurQuiCommetLaFaute = joueurQuiCommetLaFaute;
            this._rangDuJoueurQuiCommetLaFaute = rang_equipe_du_joueur;
            // If INTERVAL_TICK were 10, each pause would be 5 ticks.
            this._attenteEntreLesDeuxAnimations = 50;
            this.IsAnnonceScoreTable = isAnnonceScoreTable;
            this._typeFaute = type_faute;
        }
        #endregion constructors

        #region herited methods

        #region new methods

		/// <summary>
        /// realiser le boulot de cette action et mettre le résultat dans la reponse
		/// </summary>
		/// <param name="requete">data source to select the resulting data</param>
		/// <returns>data filled with the boulot result</returns>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The cast sits before the try block, so a wrong request type throws to the caller;
            // the base work fills the response first.
            ReqFaitTonBoulotArbitre req = ((ReqFaitTonBoulotArbitre)requete);
            RepFaitTonBoulotArbitre response = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While the parent still has a previous action, the referee repeats his last state
                // and the countdown does not move.
                if(req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // Animations must be chosen before DureeElementEnTicks reads them; otherwise
                    // the fixed fallback length is used.
                    if (this.NombreIterations == 0)
                    {
                        this.ChoisirLesAnimations(req);
                        // Example: 20 ticks with INTERVAL_TICK 10 gives 200, reached on the 20th
                        // active tick.
                        this.DureeAttenteEnMs = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                    }
                    this.NombreIterations++;
                    // The facing target is recomputed every tick from Score.IsDroite through
                    // GetPositionCible, not taken from _positionARegarder.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Tested after adding, so the element ends on the tick that reaches the wait.
                    if (this.AttenteEffectueeEnMs >= this.DureeAttenteEnMs)
                    {
                        response.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("FaisTonBoulot"));
            }
            return response;
        }

        /// <summary>
        /// Exceptions are logged and swallowed, keeping the fields set so far; a null signal
        /// animation sends DureeElementEnTicks to its fallback.
        /// </summary>
        private void ChoisirLesAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                // The arm used for the call follows Score.IsDroite.
                if(req.Parent.Score.IsDroite)
                {
                    this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit;
                }
                else
                {
                    this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasGauche;
                }

                // Table case: the referee faces the score table and chains the numbers and a
                // possession signal after the call.
                if (this.IsAnnonceScoreTable)
                {
                    this._AnimationAnnonceFautif = Arbitres_CONSTANTES.AnnonceDesNumeros((int)this._joueurQuiCommetLaFaute.NumeroMaillot);
                    this._positionARegarder = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);
                    // Marks count from the referee's current tick. Example: GetEnCours 200, call
                    // giving 10 ticks, 5-tick pause, numbers giving 8 ticks: marks at 210, 215,
                    // 223 and 228.
                    this._encoursDebutAttente = req.ArbitreConcerne.GetEnCours() + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2 + 1);
                    this._encoursDebutAnnonceFautif = this._encoursDebutAttente + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    this._encoursDebutAttente2 = this._encoursDebutAnnonceFautif + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceFautif.Item2 + 1);
                    this._encoursDebutAnnonceSuite = this._encoursDebutAttente2 + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    // The possession signal uses the same side as the call arm.
                    if (req.Parent.Score.IsDroite)
                    {
                        this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
                    }
                    else
                    {
                        this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
                    }
                }
                else
                {
                    // Call on the floor: the look target is fixed from the player's position at
                    // this tick, and no phase marks are computed.
                    this._positionARegarder = new Position(this._joueurQuiCommetLaFaute.GetLastPosition());
                    this._AnimationAnnonceSuite = null;
                    // The length of a call on the floor does not use this field.
                    this._attenteEntreLesDeuxAnimations = 0;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirLesAnimations"));
            }
        }

        /// <summary>
        /// Réécriture de la méthode de représentation de lelement systemes
        /// </summary>
        public override string ToString()
        {
            // The text depends only on IsAnnonceScoreTable.
            if(this.IsAnnonceScoreTable)
            {
                return "Referee explains the offensive foul to the score table";
            }
            else
            {
                return "Referee Calls Offensive Foul";
            }
        }

        /// <summary>
        /// Calcule l'itinéraire que sera susceptible de prendre l'élément
        /// </summary>
        /// <param name="_positionInitiale">position d'initalité</param>
        /// <returns>The estimated positions list</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // X values at index 0 and Y values at index 1, all equal to the initial position
            // because the referee does not move.
            List<double>[] resultat = new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int dureeElement = DureeElementEnTicks(_positionInitiale); // en tics
                // The inclusive bound gives duration + 1 points: 3 ticks yield 4 entries per list.
                for (int tics = 0; tics <= dureeElement; tics++)
                {
                    resultat[0].Add(_positionInitiale.X);
                    resultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("PositionsEstimees"));
            }
            return resultat;
        }

        /// <summary>
        /// Calcule la durée de vie de l'élément systemes en tics
        /// </summary>
        /// <param name="_positionInitiale">position d'initalité</param>
        /// <returns>Durée calculée en tics</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Total length in ticks: call, pause, numbers, pause and signal for the table, the
            // call alone on the floor.
            if(this.IsAnnonceScoreTable)
            {
                // Only the call and the signal are checked; ChoisirLesAnimations assigns the
                // numbers before the signal.
                if (this._AnimationChoisie != null && this._AnimationAnnonceSuite != null)
                {
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceFautif.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceSuite.Item2);
                }
                else
                {
                    // Fallback before the animations are chosen: right-arm call, numbers for
                    // jersey 0 and right-arm signal, with the constructor's 50 still in the pause
                    // field.
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnonceDesNumeros(0).Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit.Item2);
                }
            }
            else
            {
                // The pause is not added here, so zeroing it in ChoisirLesAnimations does not
                // change this result.
                if (this._AnimationChoisie != null)
                {
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2);
                }
                else
                {
                    // Length of the right-arm call, used until an animation is chosen.
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteOffensiveBrasDroit.Item2);
                }
            }
        }

        /// <summary>
        /// Cree une copie de de lelement
        /// </summary>
        /// <returns>la copie</returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: phase marks and counters are copied, while the player, Position and
            // animation objects stay shared.
            return (AnnoncerFauteOffensiveArbitre)this.MemberwiseClone();
        }

        /// <summary>
        /// fourni une structure permettant d'afficher le joueur sur match et d'identifier l'animation associée à l'element
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {

            AnimationDetails animation = null;
            // Display speed is always 1.
            float vitesse = 1;

            try
            {
                // Table announcement: strict comparisons with the marks in order, so each mark's
                // own tick starts the next phase.
                if(this.IsAnnonceScoreTable)
                {
                    // With marks 210, 215, 223 and 228: ticks before 210 show the call, 210 to 214
                    // waiting, 215 to 222 numbers, 223 to 227 waiting, and 228 onward the signal.
                    if(match_en_cours < this._encoursDebutAttente)
                    {
                        animation = this._AnimationChoisie;
                    }
                    else
                    {
                        if (match_en_cours < this._encoursDebutAnnonceFautif)
                        {
                            animation = Arbitres_CONSTANTES.AttendreSansBallon;
                        }
                        else
                        {
                            if (match_en_cours < this._encoursDebutAttente2)
                            {
                                animation = this._AnimationAnnonceFautif;
                            }
                            else
                            {
                                if (match_en_cours < this._encoursDebutAnnonceSuite)
                                {
                                    animation = Arbitres_CONSTANTES.AttendreSansBallon;
                                }
                                else
                                {
                                    animation = this._AnimationAnnonceSuite;
                                }
                            }

                        }
                    }
                }
                else
                {
                    // Call on the floor: the arm call is shown for the whole element.
                    animation = this._AnimationChoisie;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // The animation can be null if an exception was logged above.
            return new AnimationToDisplay(animation, vitesse, this._positionARegarder);
        }

        #endregion new methods

        #endregion herited methods
    }
}
