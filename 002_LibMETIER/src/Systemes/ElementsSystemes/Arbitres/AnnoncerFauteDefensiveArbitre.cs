/*
 * Drives a referee's defensive-foul call as one element run tick by tick. On the first active tick
 * FaisTonBoulot calls ChoisirAnimations, which picks the call animation from the foul type. For a
 * score-table announcement it chains the jersey numbers and either a free-throw or a
 * possession-direction signal, recording the match ticks where each phase starts.
 * DureeElementEnTicks turns the chosen animations into a total length, which FaisTonBoulot
 * converts to a wait and counts down, while GetAnimationAssociee reads the stored phase ticks to
 * tell the display which animation to show. The referee never moves: every active tick repeats his
 * last position.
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
	/// Élément systemes qui représente l'annonce d'une faute défensive par l'arbitre
	/// </summary>
    [XmlRoot("REFCALLDEF7456667842", Namespace = "LibMETIER.Systemes.ElementsSystemes.Arbitres", IsNullable = false)]
    public class AnnoncerFauteDefensiveArbitre : AnnonceArbitre
    {
        #region private attributes
        /// <summary>
        /// Total wait for the element, set once on the first active tick as ticks times
        /// Systemes_CONSTANTES.INTERVAL_TICK, so it is in the same unit as AttenteEffectueeEnMs.
        /// Being private, it is not written by XmlSerializer.
        /// </summary>
        private double _dureeAttente;
        private JoueurMatchJoue _joueurQuiCommetLaFaute;
        private byte _rangDuJoueurQuiCommetLaFaute;
        /// <summary>
        /// Where the referee looks: the score table for a table announcement, otherwise a Position
        /// built from the fouling player's last position; it is also handed to the display.
        /// </summary>
        private Position _positionRegardee;
        /// <summary>
        /// Free-throw count, read only for a table announcement: 1 to 3 choose a free-throw signal,
        /// 0 chooses a possession-direction signal.
        /// </summary>
        private byte _nombreLancers;
        private bool _isOneAndOneLf;
        /// <summary>
        /// Pause between two chained animations, set in the constructor and divided by
        /// INTERVAL_TICK wherever it is turned into ticks.
        /// </summary>
        private int _attenteEntreLesDeuxAnimations;
        /// <summary>
        /// Second and third animations of a table announcement (jersey numbers, then the free-throw
        /// or possession signal); both are null for a call on the floor.
        /// </summary>
        private AnimationDetails _AnimationAnnonceFautif = null;
        private AnimationDetails _AnimationAnnonceSuite = null;
        /// <summary>
        /// Match ticks at which each phase of a table announcement starts, filled by
        /// ChoisirAnimations from GetEnCours and read by GetAnimationAssociee; their order is
        /// attente, annonce fautif, attente2, annonce suite.
        /// </summary>
        private int _encoursDebutAttente;
        private int _encoursDebutAttente2;
        private int _encoursDebutAnnonceFautif;
        private int _encoursDebutAnnonceSuite;
        /// <summary>
        /// Selects the call animation: 1 and 2 each pick their own animation, and any other value
        /// picks the generic one.
        /// </summary>
        private byte _typeFaute;
        #endregion private attributes

        #region public properties

        /// <summary>
        /// Time accumulated so far, grown by INTERVAL_TICK on each active tick and compared with
        /// _dureeAttente; it is public with a setter, so XmlSerializer writes it.
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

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
                return 154;
            }
        }

        #endregion public properties
           
        #region constructors

        /// <summary>
		/// Class constructor
		/// </summary>
        public AnnoncerFauteDefensiveArbitre(JoueurMatchJoue joueur_qui_commet_la_faute, byte rang_equipe_du_joueur, 
            byte nbLancers, bool isOneAndOneLF, bool isAnnonceScoreTable, byte type_faute_defensive)
            : base()
        {
            // Set after base() so it replaces the false given by the AnnonceArbitre constructor.
            this.IsAnnonceScoreTable = isAnnonceScoreTable;
            this._joueurQuiCommetLaFaute = joueur_qui_commet_la_faute;
            this._rangDuJoueurQuiCommetLaFaute = rang_equipe_du_joueur;
            this._nombreLancers = nbLancers;
            // If INTERVAL_TICK were 10, each of the two pauses would be Convert.ToInt32(50 / 10) =
            // 5 ticks.
            this._attenteEntreLesDeuxAnimations = 50;
            this._typeFaute = type_faute_defensive;
            this._isOneAndOneLf = isOneAndOneLF;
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
            // The cast sits before the try block, so a request that is not a referee request
            // throws to the caller instead of being logged; the base work fills the same response
            // object first.
            ReqFaitTonBoulotArbitre req = ((ReqFaitTonBoulotArbitre)requete);
            RepFaitTonBoulotArbitre response = (RepFaitTonBoulotArbitre)base.FaisTonBoulot(req);
            try
            {
                // While the parent still has a previous action, the referee only repeats his last
                // state: no iteration is counted and the countdown does not advance.
                if(req.Parent.ActionPrecedente != null)
                {
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastEtat());
                }
                else
                {
                    // First active tick only. Animations must be chosen before
                    // DureeElementEnTicks, because the duration is read from them; calling it
                    // earlier returns the fixed fallback lengths.
                    if (this.NombreIterations == 0)
                    {
                        this.ChoisirAnimations(req);
                        // Example: a 40-tick length with INTERVAL_TICK 10 gives a wait of 400,
                        // reached on the 40th active tick.
                        this._dureeAttente = this.DureeElementEnTicks(req.ArbitreConcerne.GetLastPosition()) * Systemes_CONSTANTES.INTERVAL_TICK;
                    }
                    this.NombreIterations++;
                    // Same position on every tick, facing _positionRegardee, so the referee stays
                    // in place turned toward the table or the player.
                    req.ArbitreConcerne.AjouterPosition(req.ArbitreConcerne.GetLastPosition(), this._positionRegardee, this);
                    this.AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // Checked right after adding, so the element ends on the tick that reaches the
                    // wait, not one tick later.
                    if (this.AttenteEffectueeEnMs >= this._dureeAttente)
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
        /// Any exception is logged and swallowed, keeping whichever fields were already set;
        /// DureeElementEnTicks then falls back to fixed lengths if a needed animation stayed null.
        /// </summary>
        private void ChoisirAnimations(ReqFaitTonBoulotArbitre req)
        {
            try
            {
                switch (this._typeFaute)
                {
                    case 1:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensiveHolding;
                        break;
                    case 2:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensivePush;
                        break;
                    default:
                        this._AnimationChoisie = Arbitres_CONSTANTES.AnnoncerFauteDefensive;
                        break;
                }
                if(this.IsAnnonceScoreTable)
                {
                    this._positionRegardee = new Position(Terrain_CONSTANTES.POSITION_TABLE_DE_MARQUE);
                    this._AnimationAnnonceFautif = Arbitres_CONSTANTES.AnnonceDesNumeros((int)this._joueurQuiCommetLaFaute.NumeroMaillot);
                    // Phase marks are relative to the referee's current tick. Example: GetEnCours
                    // 100, call animation (Item2 + 1) giving 12 ticks, 5-tick pause, numbers
                    // giving 8 ticks: attente starts at 112, annonce fautif at 117, attente2 at
                    // 125, annonce suite at 130.
                    this._encoursDebutAttente = req.ArbitreConcerne.GetEnCours() + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2 + 1);
                    this._encoursDebutAnnonceFautif = this._encoursDebutAttente + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    this._encoursDebutAttente2 = this._encoursDebutAnnonceFautif + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceFautif.Item2 + 1);
                    this._encoursDebutAnnonceSuite = this._encoursDebutAttente2 + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK);
                    // With free throws the last signal shows their count; a single throw of a
                    // one-and-one has its own animation.
                    if (this._nombreLancers > 0)
                    {
                        switch (this._nombreLancers)
                        {
                            case 1:
                                if(this._isOneAndOneLf)
                                {
                                    this._AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer1LancerFranc1And1;
                                }
                                else
                                {
                                    this._AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer1LancerFranc;

                                }
                                break;
                            case 2:
                                this._AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer2LancerFrancs;
                                break;
                            case 3:
                                this._AnimationAnnonceSuite = Arbitres_CONSTANTES.Annoncer3LancerFrancs;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // No free throws: the last signal points the possession direction, with
                        // the right or left arm following Score.IsDroite.
                        if (req.Parent.Score.IsDroite)
                        {
                            this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasDroit;
                        }
                        else
                        {
                            this._AnimationAnnonceSuite = Arbitres_CONSTANTES.AnnoncerSensPossessionBrasGauche;
                        }
                    }
                }
                else
                {
                    // Call on the floor: only the first animation is used, and the look target is
                    // fixed from the player's position at this tick.
                    this._AnimationAnnonceSuite = null;
                    this._AnimationAnnonceFautif = null;
                    this._positionRegardee = new Position(this._joueurQuiCommetLaFaute.GetLastPosition());
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("ChoisirAnimations"));
            }
        }

        /// <summary>
        /// Réécriture de la méthode de représentation du bloc
        /// </summary>
        public override string ToString()
        {
            // The text depends only on IsAnnonceScoreTable, not on the foul type.
            if (this.IsAnnonceScoreTable)
            {
                return "Referee explains the defensive foul to the score table";
            }
            else
            {
                return "Referee Call Defensive foul";
            }
        }

        /// <summary>
        /// Calcule l'itinéraire que sera susceptible de prendre l'élément
        /// </summary>
        /// <param name="_positionInitiale">position d'initalité</param>
        /// <returns>The estimated positions list</returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Two parallel lists, X at index 0 and Y at index 1, both filled with the initial
            // position because the referee does not move.
            List<double>[] resultat = new List<double>[2];
            resultat[0] = new List<double>();
            resultat[1] = new List<double>();
            try
            {
                int dureeElement = DureeElementEnTicks(_positionInitiale); // en tics
                // The inclusive bound gives duration + 1 entries: a 3-tick element yields 4 points
                // in each list.
                for (int tics = 0; tics <= dureeElement; tics++)
                {
                    resultat[0].Add(_positionInitiale.X);
                    resultat[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                // On failure the lists are returned as filled so far, possibly empty.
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
            // Total length in ticks. A table announcement sums call, pause, jersey numbers, pause
            // and final signal; a call on the floor adds a pause and the numbers only when the
            // numbers animation is set.
            if(this.IsAnnonceScoreTable)
            {
                if (this._AnimationChoisie != null && this._AnimationAnnonceSuite != null && this._AnimationAnnonceFautif != null)
                {
                    // Example with the call at 11 ticks, the numbers at 7, the signal at 9 and a
                    // 5-tick pause: 11 + 5 + 7 + 5 + 9 = 37 ticks.
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceFautif.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceSuite.Item2);
                }
                else
                {
                    // Before ChoisirAnimations has run, or when an animation is null, a fixed
                    // estimate is used instead: the generic call, the one-and-one signal and the
                    // numbers for jersey 0. PositionsEstimees can therefore be called before the
                    // element starts.
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteDefensive.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.Annoncer1LancerFranc1And1.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnonceDesNumeros(0).Item2);
                }
            }
            else
            {
                // Also needs the numbers animation, which ChoisirAnimations clears outside the
                // table case.
                if (this._AnimationChoisie != null && this._AnimationAnnonceFautif != null)
                {
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationChoisie.Item2)
                        + Convert.ToInt32(this._attenteEntreLesDeuxAnimations / Systemes_CONSTANTES.INTERVAL_TICK)
                        + Representations_CONSTANTES.GetNombreDeTicksFromNbImages(this._AnimationAnnonceFautif.Item2);
                }
                else
                {
                    // Length of the generic defensive call animation.
                    return Representations_CONSTANTES.GetNombreDeTicksFromNbImages(Arbitres_CONSTANTES.AnnoncerFauteDefensive.Item2);
                }
            }
        }

        /// <summary>
        /// Cree une copie de l'élément systemes
        /// </summary>
        /// <returns>la copie de l'element</returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: value fields such as the phase marks and AttenteEffectueeEnMs are
            // copied, while the player, Position and animation objects are shared with the
            // original.
            return (AnnoncerFauteDefensiveArbitre)this.MemberwiseClone();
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
                // For a table announcement, the phase is found by comparing match_en_cours with
                // the marks in order. Each test is strict, so the tick of a mark already belongs
                // to the next phase.
                if(this.IsAnnonceScoreTable)
                {
                    // With marks 112, 117, 125 and 130: tick 111 shows the call, 112 to 116 the
                    // waiting pose, 117 to 124 the numbers, 125 to 129 the waiting pose again, and
                    // 130 onward the final signal.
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
                    // Call on the floor: the chosen call animation is shown for the whole element.
                    animation = this._AnimationChoisie;
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod("GetAnimationAssociee"));
            }

            // If an exception was logged, animation can still be null in the returned structure.
            return new AnimationToDisplay(animation, vitesse, this._positionRegardee);
        }

        #endregion new methods

        #endregion herited methods
    }
}
