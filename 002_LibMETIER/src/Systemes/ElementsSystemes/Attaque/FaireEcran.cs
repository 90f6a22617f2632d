/*
 * Moves a player without the ball to PositionAAtteindre one step per played tick, then holds him
 * there facing the ball while EcranEffectueEnMs grows by one tick interval, until DureeEcranEnMs
 * is reached and the end events fire. PositionsEstimees and DureeElementEnTicks predict the same
 * two phases: the straight run, then the standing ticks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LibCONSTANTES.Matchs;
using LibCONSTANTES.Systemes;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Reqs;
using LibTRANSVERSE.Classes;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Un attaquant sans ballon va poser un écran : il court jusqu'à la position donnée puis s'y
    /// tient, immobile, pendant la durée de l'écran.
    /// </summary>
    [XmlRoot("FaireEcran", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class FaireEcran : FondamentalOffensif
    {
        /// <summary>
        /// Speed code; GetNormeDeplacement turns it into a step length per tick and
        /// GetPositionDeplacement into the next step.
        /// </summary>
        [XmlElement("vd4537")]
        public byte VitesseDeDeplacement { get; set; }

        [XmlElement("paa453")]
        public Position PositionAAtteindre { get; set; }

        /// <summary>
        /// Durée pendant laquelle l'écran tient, une fois en place.
        /// </summary>
        [XmlElement("dams754")]
        public int DureeEcranEnMs { get; set; }

        /// <summary>
        /// Screen time already held. Only standing ticks add to it, and it is not serialized.
        /// </summary>
        [XmlIgnore]
        public double EcranEffectueEnMs { get; set; }

        public override bool DoitPossederLaBalle => false;

        public override bool EstCeQuIlYaUnDeplacementDansLAction => true;

        public override int ValeurInteger => 5;

        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                Position positionActuelle = req.JoueurConcerne.GetLastPosition();
                // While a previous action is pending the tick does not count: the last state is
                // repeated, and neither the run nor the screen timer advances.
                if (req.Parent.ActionPrecedente != null)
                {
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                }
                else if (!Position_Utils.IsPositionAcceptable(PositionAAtteindre, positionActuelle))
                {
                    // Still short of the spot (per IsPositionAcceptable): one step toward it, with
                    // fatigue charged on the distance actually covered this tick.
                    Position prochainePosition = Position_Utils.GetPositionDeplacement(req, PositionAAtteindre, VitesseDeDeplacement, false, false);
                    req.JoueurConcerne.AjouterPosition(prochainePosition, new Position(PositionAAtteindre), this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, prochainePosition));
                    NombreIterations++;
                }
                else
                {
                    // On the spot: he stays put facing the ball, and fatigue is charged with a
                    // zero distance.
                    req.JoueurConcerne.AjouterPosition(positionActuelle, new Position(req.Parent.BallonDuMatch.GetLastPosition()), this);
                    FatiguerLeJoueur(req, 0);
                    NombreIterations++;
                    EcranEffectueEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    // The tick that reaches the spot is a moving tick, so the screen counts from
                    // the next one. With 100 ms ticks, a 300 ms screen would end on the third
                    // standing tick.
                    if (EcranEffectueEnMs >= DureeEcranEnMs)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Sans affichage, le joueur est à sa place d'écran au bout de la durée du déplacement et
        /// de l'écran.
        /// </summary>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur)reqFaitTonBoulot;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur)base.FaisTonBoulot(req);
            try
            {
                // Nothing happens while a previous action is pending. Otherwise he is placed on
                // the spot at once, fatigue is charged once with the whole distance as the norm,
                // and no screen time is spent.
                if (req.Parent.ActionPrecedente == null)
                {
                    Position positionActuelle = req.JoueurConcerne.GetLastPosition();
                    req.JoueurConcerne.AjouterPosition(PositionAAtteindre, new Position(PositionAAtteindre), this);
                    FatiguerLeJoueur(req, Position.RetourneDistanceEntreDeuxPositions(positionActuelle, PositionAAtteindre));
                    rep.IsAtteint = true;
                    AppliquerLesEvenementsDeFinDeBoulot(req);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            List<double>[] positions = PositionsEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement));
            // Screen duration in ticks, rounded up, appended as positions held on the target after
            // the run.
            int ticksDEcran = Convert.ToInt32(Math.Ceiling(DureeEcranEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
            for (int i = 0; i < ticksDEcran; i++)
            {
                positions[0].Add(PositionAAtteindre.X);
                positions[1].Add(PositionAAtteindre.Y);
            }
            return positions;
        }

        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            return NombreDeTicksEnLigneDroite(_positionInitiale, PositionAAtteindre, Systemes_CONSTANTES.GetNormeDeplacement(VitesseDeDeplacement))
                + Convert.ToInt32(Math.Ceiling(DureeEcranEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }

        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position position = humain.GetPositionFromTicks(match_en_cours);
            // The pose follows where he really is at that tick: defensive waiting toward the ball
            // once on the spot, otherwise running toward the target with a playback rate scaled
            // from his speed code.
            if (position != null && Position_Utils.IsPositionAcceptable(PositionAAtteindre, position))
            {
                return new AnimationToDisplay(Representations_CONSTANTES.AttendreSansBallonDef, 1f, new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours)));
            }
            return new AnimationToDisplay(Representations_CONSTANTES.CourseNormaleSansBallon, (float)(Systemes_CONSTANTES.GetVitesseMs(VitesseDeDeplacement) / 3.2), new Position(PositionAAtteindre));
        }

        public override string ToString()
        {
            // The label comes from the localization resources.
            return Localisation.GetStringFromResources("NEWSYS_5");
        }
    }
}
