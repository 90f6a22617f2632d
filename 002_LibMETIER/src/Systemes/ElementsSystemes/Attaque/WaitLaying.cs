/*
 * Keeps a player lying on the ground for a set number of milliseconds. On each counted call
 * FaisTonBoulot repeats the player's last state, adds INTERVAL_TICK to the elapsed time and marks
 * the element reached once it meets DureeAttenteEnMs. Calls made while a previous action is set
 * repeat the state without counting. FaisTonBoulotRapidement ends the element in one call,
 * DureeElementEnTicks converts the wait to ticks for PositionsEstimees, and GetAnimationAssociee
 * shows the lying animation with the PositionQueJeRegarde of the player's state at that tick.
 */
using System;
using System.Collections.Generic;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using System.Xml.Serialization;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Helper;


namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    [XmlRoot("ASB7S45666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]// Nom uniquement pour la sérialisation, peut-être modifié
    public class WaitLaying :
        FondamentalOffensif
    {
        /// <summary>
        /// Elapsed wait, grown by INTERVAL_TICK on each counted call; nothing in this class resets
        /// it, so a clone keeps the time already spent.
        /// </summary>
        public double AttenteEffectueeEnMs;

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
                return 71;
            }
        }
        /// <summary>
        /// Target wait in milliseconds; 0 or less ends the element on the first counted call.
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get; set; }

        //CHAQUE CLASSE DOIT ETRE SERIALISABLE
        public WaitLaying()
        {
        }

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur request = ((ReqFaitTonBoulotJoueur)requete);
            RepFaitTonBoulotJoueur repJou = ((RepFaitTonBoulotJoueur)base.FaisTonBoulot(request));
            try
            {
                // While another action is set, the state is repeated but neither time nor
                // iterations advance.
                if (request.Parent.ActionPrecedente != null)
                {
                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastEtat());
                }
                else
                {
                    NombreIterations++;

                    request.JoueurConcerne.AjouterPosition(request.JoueurConcerne.GetLastEtat());
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    FatiguerLeJoueur(request);

                    // Example: 1000 ms with a 40 ms tick ends on the 25th counted call; 1010 ms
                    // needs 26.
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        repJou.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(request);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return repJou;
        }

        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot,int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur request = ((ReqFaitTonBoulotJoueur)reqFaitTonBoulot);
            // Calls the base FaisTonBoulot, not its fast variant, to build the response.
            RepFaitTonBoulotJoueur repJou = ((RepFaitTonBoulotJoueur)base.FaisTonBoulot(request));
            try
            {
                
                // With no previous action the whole wait is skipped in one call: fatigue gets the
                // given duration and the element is reached; otherwise the response is returned
                // unchanged.
                if (request.Parent.ActionPrecedente == null)
                {
                    FatiguerLeJoueur(request, duree_de_l_action_en_ticks);
                    repJou.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(request);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return repJou;
        }
        
        public override string ToString()
        {
            return "Waiting laying on the ground";
        }

        /// <summary>
        /// Positions estimées : la position initiale répétée sur toute la durée de l'attente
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

                // Inclusive loop: 25 ticks yields 26 entries in each list.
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

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Divides the wait by INTERVAL_TICK and passes the quotient through Math.Ceiling; 1000
            // ms over a 40 ms tick gives 25 ticks.
            return Convert.ToInt32(Math.Ceiling((DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK)));
        }

        public override FondamentalBasket Clone()
        {
            // Shallow copy, keeping AttenteEffectueeEnMs and the iteration count.
            return (WaitLaying)this.MemberwiseClone();
        }

        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
        }

        /// <summary>
        /// L'Animation associée à cet élément
        /// </summary>
        public override AnimationToDisplay GetAnimationAssociee(
            HumainMatch humain,
            MatchJoue matchParent,
            int match_en_cours)
        {
            Position position_a_regarder = new Position();
            AnimationDetails animation_a_jouer = null;
            float cofScale = 1f;

            try
            {
                // The look target comes from the player's state at the displayed tick, not from
                // the state at the start of the wait.
                EtatHumain etatCourant = humain.GetEtatFromTicks(match_en_cours);
                bool AttaqueDroite = matchParent.Score.IsDroite;

                animation_a_jouer = Representations_CONSTANTES.Laying;
                position_a_regarder = etatCourant.PositionQueJeRegarde;
            }
            catch (Exception e)
            {
                // On failure the animation stays null and the look target is a default Position.
                Monitoring.Exception(e,
                this.GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }

            return new AnimationToDisplay(animation_a_jouer, cofScale, position_a_regarder);
        }
    }
}
