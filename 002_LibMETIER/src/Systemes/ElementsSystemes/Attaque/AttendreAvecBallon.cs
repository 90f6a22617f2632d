/*
 * Models an offensive wait while holding the ball, together with a small type pairing an animation
 * with a playback speed. FaisTonBoulot runs once per tick. On its first call it scans the player's
 * recent actions for a dribble. With a previous action present it repeats the last state.
 * Otherwise it keeps player and ball in place until an awaited objective is met, until
 * AttenteEffectueeEnMs reaches DureeAttenteEnMs, or, for a non-strict wait, until
 * ChangerDObjectifSurLaProchaineAction queues a shot near the end of a clock.
 * FaisTonBoulotRapidement settles the same outcome in a single call and may shorten the action's
 * tick count through its ref parameter. The dribbler flag set during the scan later selects the
 * animation in GetAnimationAssociee.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.Data.SQLite;
using System.Xml.Schema;
using LibTRANSVERSE.Classes;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs;
using LibMETIER.Matchs.Reqs;
using LibCONSTANTES.Systemes;
using UnityEngine;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibCONSTANTES.Matchs;
using LibMETIER;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Variable utilisée dans le cas d'une animation avec progrès
    /// </summary>
    public class TupleSaveAnimationDrive
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="nameAnimation">Nom de l'animation</param>
        /// <param name="speed">Vitesse de lecture</param>
        public TupleSaveAnimationDrive(AnimationDetails nameAnimation, float speed)
        {
            // Item1 holds the animation and Item2 its playback speed; both remain settable after
            // construction.
            Item1 = nameAnimation;
            Item2 = speed;
        }
        /// <summary>
        /// Nom de l'animation
        /// </summary>
        public AnimationDetails Item1 { get; set; }

        /// <summary>
        /// Vitesse de lecture
        /// </summary>
        public float Item2 { get; set; }
    }

    /// <summary>
    /// Système AttendreAvecBallon
    /// </summary>
    [XmlRoot("AttendreAvecBallon", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class AttendreAvecBallon : FondamentalOffensif
    {
        /// <summary>
        /// DoitPossederLaBalle
        /// </summary>
        [XmlElement("dplb753")]
        public override bool DoitPossederLaBalle
        {
            get
            {
                // Always true, so this wait counts as a ball-holding action, which is the test
                // EstCeQueJeDribble applies to earlier actions to decide how far back it looks.
                return true;
            }
        }

        /// <summary>
        /// Gets the valeur integer.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                // Returns 1 where AttendreSansBallon returns 10 for the same property.
                return 1;
            }
        }

        /// <summary>
        /// Durée minimale effectuée
        /// </summary>
        public double AttenteEffectueeEnMs { get; set; }

        /// <summary>
        /// Durée minimale
        /// </summary>
        public bool IsAttenteStricte { get; set; }
        /// <summary>
        /// Durée attente en MS
        /// </summary>
        [XmlElement("daems456")]
        public int DureeAttenteEnMs { get; set; }

        /// <summary>
        /// Représente le joueur à attendre avant de faire l'action
        /// </summary>
        public ObjectifARealiser ObjectifAAttendre { get; set; }

        /// <summary>
        /// Est-ce que le joueur a tapé une fois dans la balle dans l'action
        /// </summary>
        [XmlIgnore]
        bool dribbler;

        /// <summary>
        /// Constructeur
        /// </summary>
        public AttendreAvecBallon()
        {
            // Starts with no dribble; only EstCeQueJeDribble sets it, and nothing in this class
            // sets it back to false.
            dribbler = false;
        }

        /// <summary>
        /// Effectue l'action
        /// </summary>
        /// <param name="requete">ReqFaitTonBoulotJoueur</param>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // Both casts assume a player request and response and sit before the try block, so a
            // request of another type throws InvalidCastException to the caller instead of
            // reaching Monitoring.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur) requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(req);
            try
            {
                // Only while NombreIterations is still 0 is the history scanned for a dribble; the
                // counter is advanced further down, in the branch without a previous action.
                if (NombreIterations == 0)
                {
                    EstCeQueJeDribble(req);
                }
                // With a previous action still present, the player's last state is repeated and
                // the ball is set at the hand position derived from the player's last position and
                // the court side, using the same arguments as the other ball placements.
                if (req.Parent.ActionPrecedente != null)
                {
                    //on recupere la position du joueur
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());
                    //on continue ser le même point que la reception du ballon
                    req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                        req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                }
                else
                {
                    // Counting the iteration here keeps the dribble scan above from running again
                    // on later ticks of this wait.
                    NombreIterations++;
                    //Déja dans la case
                    if (ObjectifAAttendre != null)
                    {
                        //Conservation position
                        req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                        //ballon jusqu'a l'equipier
                        req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                            req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);

                        // With an awaited objective the wait has no time limit: it ends only on
                        // the tick where that objective's EstAtteint is true, and
                        // AttenteEffectueeEnMs is not advanced.
                        if (ObjectifAAttendre.EstAtteint)
                        {
                            rep.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(req);
                        }
                    }
                    else
                    {

                        //Conservation position
                        if (IsAttenteStricte)
                        {
                            req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);                  
                        }
                        else
                        {
                            req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                        }

                        //ballon jusqu'a l'equipier
                        if (AttenteEffectueeEnMs > 0)
                        {
                            // After the first tick of waiting the ball repeats its own last
                            // position; only the very first tick, while AttenteEffectueeEnMs is
                            // still 0, snaps it to the player's hand.
                            req.Parent.BallonDuMatch.AjouterPosition(req.Parent.BallonDuMatch.GetLastPosition(), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                        }
                        else
                        {
                            req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                            req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                        }

                        // One tick is added per call, so the wait ends on call
                        // ceil(DureeAttenteEnMs / INTERVAL_TICK): 1000 ms over a 40 ms tick ends
                        // on the 25th call, matching DureeElementEnTicks, and a duration of 0 or
                        // below ends on the first call.
                        AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                        FatiguerLeJoueur(req);
                        // The || short-circuits: an elapsed wait ends without calling
                        // ChangerDObjectifSurLaProchaineAction, and a strict wait never calls it;
                        // a non-strict one asks it with no earlier action and a single tick
                        // whether a nearly expired clock calls for a shot.
                        if (AttenteEffectueeEnMs >= DureeAttenteEnMs || (!IsAttenteStricte && ChangerDObjectifSurLaProchaineAction(req, rep, 0, 1)))
                        {
                            rep.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(req);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed; rep is still returned with whatever
                // IsAtteint value it had reached.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return rep;
        }

        /// <summary>
        /// Effectue l'action rapidement
        /// </summary>
        /// <param name="reqFaitTonBoulot">Requete</param>
        /// <param name="duree_action_avant">Durée de l'action qui se termine à l'instant</param>
        /// <param name="duree_de_l_action_en_ticks">Durée de l'action actuelle</param>
        /// <returns>Réponse du ftb</returns>
        public override RepFaitTonBoulot FaisTonBoulotRapidement(ReqFaitTonBoulot reqFaitTonBoulot, int duree_action_avant, ref int duree_de_l_action_en_ticks)
        {
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur) reqFaitTonBoulot;
            // The response is built with base.FaisTonBoulot, the same call as the per-tick path.
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(req);
            try
            {
                //Cas d'action immédiate
                if (req.Parent.ActionPrecedente == null)
                {
                    // Reached only without a previous action; with one, rep returns untouched
                    // apart from the base call. An awaited objective that is not yet met leaves
                    // the action unfinished.
                    if (ObjectifAAttendre != null)
                    {
                        if (ObjectifAAttendre.EstAtteint)
                        {
                            rep.IsAtteint = true;
                            AppliquerLesEvenementsDeFinDeBoulot(req);
                        }
                    }
                    else
                    {
                        //La durée d'action total en ms
                        double dureeActionAvantEnMs = duree_action_avant * Systemes_CONSTANTES.INTERVAL_TICK;

                        //on recupere la position du ballon actuelle avec FaitTonBoulot
                        req.Parent.BallonDuMatch.AjouterPosition(Ballon.GetPositionBalleFromJoueur(req.JoueurConcerne.GetLastPosition(),
                            req.Parent.Score.IsDroite), 0.7, 0, false, req.JoueurConcerne.Representation3D);
                        FatiguerLeJoueur(req, duree_de_l_action_en_ticks);
                        // duree_action_avant arrives in ticks and is turned into ms above, so both
                        // clock checks subtract like units; only a non-strict wait may trigger the
                        // shot redirect.
                        if (!IsAttenteStricte && ChangerDObjectifSurLaProchaineAction(req, rep, dureeActionAvantEnMs, duree_de_l_action_en_ticks))
                        {
                            //Durée de l'action avec le nouvel objectif
                            double dureeActionAvecNouvelleOpMs = Systemes_CONSTANTES.INTERVAL_TICK * duree_de_l_action_en_ticks;

                            // If the shot clock would fall below TEMPS_OPERATION_1500 after both
                            // actions, the action is cut so it ends with exactly that margin left:
                            // ticks = (Horloge24 - earlier ms - margin) / INTERVAL_TICK, rounded
                            // to nearest by Convert.ToInt32. The quarter clock is checked the same
                            // way only when the shot clock did not apply.
                            if (req.Parent.Score.Horloge24 - dureeActionAvantEnMs - dureeActionAvecNouvelleOpMs < Systemes_CONSTANTES.TEMPS_OPERATION_1500)
                            {
                                duree_de_l_action_en_ticks =
                                    Convert.ToInt32((req.Parent.Score.Horloge24 - dureeActionAvantEnMs - Systemes_CONSTANTES.TEMPS_OPERATION_1500) /
                                    Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            else if (req.Parent.Score.QuartTempsTime - dureeActionAvantEnMs - dureeActionAvecNouvelleOpMs <
                                Systemes_CONSTANTES.TEMPS_OPERATION_1500)
                            {
                                duree_de_l_action_en_ticks =
                                    Convert.ToInt32((req.Parent.Score.QuartTempsTime - dureeActionAvantEnMs - Systemes_CONSTANTES.TEMPS_OPERATION_1500) /
                                    Systemes_CONSTANTES.INTERVAL_TICK);
                            }
                            else if (duree_de_l_action_en_ticks > 1)
                            {
                                // With enough time on both clocks the duration is redrawn with
                                // Aleatoire.Next(0, ticks), so the shot can come before the full
                                // wait; a one-tick action keeps its single tick.
                                duree_de_l_action_en_ticks = req.Parent.Aleatoire.Next(0, duree_de_l_action_en_ticks);
                            }

                            if (duree_de_l_action_en_ticks <= 0)
                            {
                                // A margin already used up, or a draw of 0, yields zero or
                                // negative ticks; clamping to 1 keeps the action at least one tick
                                // long.
                                duree_de_l_action_en_ticks = 1;
                            }
                        }
                        // Without an awaited objective the fast path always completes the wait in
                        // this one call, and the caller reads any shortened tick count back
                        // through the ref parameter.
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
        /// Est-ce que le joueur est entrain de faire des dribles avec la balle
        /// </summary>
        /// <param name="req">Requete pour le ftb</param>
        void EstCeQueJeDribble(ReqFaitTonBoulotJoueur req)
        {
            try
            {
                ActionRealisee actionARecuperer = null;

                // Walks back from rank count-1 down to rank 1. It breaks at a missing action, at
                // an action whose element does not require the ball, or on the pass after a
                // DeplacementOffensifAvecBallon set dribbler, so only the unbroken run of
                // ball-holding actions is examined.
                for (int d = req.JoueurConcerne.RechercherLeNombreDActionRealisee() - 1; d > 0; d--)
                {
                    actionARecuperer = req.JoueurConcerne.GetActionRealiseeFromRang(d);
                    if (actionARecuperer == null || !actionARecuperer.ElementSysteme.DoitPossederLaBalle || dribbler)
                    {
                        break;
                    }
                    if (actionARecuperer.ElementSysteme is DeplacementOffensifAvecBallon)
                    {
                        dribbler = true;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure during the scan is logged and leaves dribbler as it was.
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Renvoie la version en chaine de l'objet
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // The display name comes from the localised resource NEWSYS_1.
            return Localisation.GetStringFromResources("NEWSYS_1");
        }

        /// <summary>
        /// Renvoie la liste des positions du joueur si on renseigne sa position initiale
        /// </summary>
        /// <param name="_positionInitiale">Position initiale</param>
        /// <returns></returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Index 0 holds X values and index 1 Y values; the player does not move, so both lists
            // repeat the start coordinates.
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            try
            {
                int duree = DureeElementEnTicks(_positionInitiale);

                // The loop bound is inclusive, giving duree + 1 entries: a 25-tick wait yields 26
                // points, the start included, and a zero duration still yields one.
                for (int i = 0; i <= duree; i++)
                {
                    positions[0].Add(_positionInitiale.X);
                    positions[1].Add(_positionInitiale.Y);
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return positions;
        }



        /// <summary>
        /// Durée de l'élément en ticks
        /// </summary>
        /// <returns>Entier</returns>
        public override int DureeElementEnTicks(Position _positionInitiale)
        {
            // Rounds up so a partial tick counts as whole: 1010 ms over a 40 ms tick is 25.25,
            // hence 26; the cast to double keeps the division from truncating first.
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / (double) Systemes_CONSTANTES.INTERVAL_TICK));
        }

        /// <summary>
        /// Clone l'attente avec ballon
        /// </summary>
        /// <returns>Nouvelle attente avec ballon - Clone</returns>
        public override FondamentalBasket Clone()
        {
            // MemberwiseClone is shallow: the clone shares ObjectifAAttendre with the original and
            // copies AttenteEffectueeEnMs and dribbler as they stand when it is called.
            return (AttendreAvecBallon) this.MemberwiseClone();
        }

        /// <summary>
        /// Renvoie le commentaire associé
        /// </summary>
        /// <param name="req">Requete pour commentaire - ReqCommentaire</param>
        /// <returns>Commentaire</returns>
        public override string GetCommentaire(ReqCommentaire req)
        {
            // Waits shorter than TEMPS_OPERATION_500 get no commentary; longer ones use the
            // resource COMMENT_ followed by the value from Aleatoire.Next(21, 40), with every #
            // replaced by the player's name.
            if (DureeAttenteEnMs < Systemes_CONSTANTES.TEMPS_OPERATION_500)
            {
                return string.Empty;
            }
            else
            {
                return Localisation.GetStringFromResources("COMMENT_" + req.Parent.Aleatoire.Next(21, 40)).Replace("#",
                       req.JoueurConcerne.ObjetJoueur.EtatCivil.Joueur_nom);
            }
        }

        #region Méthodes privées
        #region FatiguerLeJoueur
        /// <summary>
        /// Fatigue le joueur en fonction de l'espace parcouru
        /// </summary>
        /// <param name="req">Requête pour effectuer une action</param>
        /// <param name="duree">Durée de dribble</param>
        public void FatiguerLeJoueur(ReqFaitTonBoulotJoueur req, int duree = 0)
        {
        }
        #endregion FatiguerLeJoueur

        #region ChangerDObjectifSurLaProchaineAction
        /// <summary>
        /// Redirige le joueur quand il terminera son action en cours
        /// </summary>
        /// <param name="req">Demande qu'effectue le joueur</param>
        /// <param name="rep">Réponse en cas d'objectif atteint</param>
        /// <param name="duree_action_avant_en_ms"></param>
        /// <param name="duree_element_actuel"></param>
        public override bool ChangerDObjectifSurLaProchaineAction(ReqFaitTonBoulotJoueur req, RepFaitTonBoulot rep, double duree_action_avant_en_ms, int duree_element_actuel)
        {
            bool correct = false;
            try
            {
                // duree_element_actuel is in ticks and is converted to ms so it can be subtracted
                // from the clocks together with the earlier action's ms.
                double dureeElementActuelEnMs = Systemes_CONSTANTES.INTERVAL_TICK * duree_element_actuel;

                // No redirect happens while time is stopped.
                if (req.Parent.Score.IsTempsDefileActuellement)
                {
                    //Il reste moins de 1.5 secondes après l'action
                    //et plus de 0.4 secondes avant l'action, sur l'une des deux horloges
                    if ((req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms - dureeElementActuelEnMs < 1500 &&
                         req.Parent.Score.QuartTempsTime - duree_action_avant_en_ms > 400) ||
                        (req.Parent.Score.Horloge24 - duree_action_avant_en_ms - dureeElementActuelEnMs < 1500 &&
                         req.Parent.Score.Horloge24 - duree_action_avant_en_ms > 400))
                    {
                        // Example: QuartTempsTime 2000 ms, no earlier action, current element 800
                        // ms gives 2000 - 0 - 800 = 1200 < 1500 and 2000 > 400, so it fires; with
                        // 300 ms left before the action it does not, because 300 is not above 400.
                        // On a hit, the following objectives are dropped and a single Tir
                        // objective is queued.
                        req.Parent.SupprimerTousLesObjectifsSuivants(req, false, true);
                        Tir ts = new Tir();
                        //On autorise les commentaires
                        ts.UnCommentaireEstIlPossible = true;
                        ObjectifARealiser op1 = new ObjectifARealiser();
                        op1.ElementDESystemeAAccomplir = ts;
                        op1.EstAtteint = false;
                        req.JoueurConcerne.AjouterObjectifARealiser(op1);
                        // true tells callers the objective was replaced; FaisTonBoulot then ends
                        // the wait on this tick.
                        correct = true;
                    }
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            return correct;
        }
        #endregion ChangerDObjectifSurLaProchaineAction

        #region GetAnimationAssociee

        /// <summary>
        /// Renvoie l'animation associée au système
        /// </summary>
        /// <param name="humain">Humain concerné</param>
        /// <param name="matchParent">Match</param>
        /// <param name="match_en_cours">En cours</param>
        /// <returns>AnimationToDisplay</returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            AnimationDetails animToDisplay = null;
            float speed = 1;
            Position orientation = new Position();
            try
            {
                Position position_actuelle = humain.GetPositionFromTicks(match_en_cours);
                bool droite = false;
                bool terrainDroite = matchParent.Score.IsDroite;

                // droite is true when the player is above mid-height on a right-side court, or at
                // or below mid-height on a left-side court.
                if (position_actuelle.Y > Terrain_CONSTANTES.DimensionTerrainHauteur / 2d)
                {
                    if (terrainDroite)
                    {
                        droite = true;
                    }
                }
                else if (!terrainDroite)
                {
                    droite = true;
                }

                if (matchParent.EstCeQueLeJoueurEstALInterieur(position_actuelle, terrainDroite))
                {
                    if (!dribbler)
                    {
                        if (droite)
                        {
                            animToDisplay = Representations_CONSTANTES.AttendreAvecBallonInterieurDroite;
                        }
                        else
                        {
                            animToDisplay = Representations_CONSTANTES.AttendreAvecBallonInterieurGauche;
                        }
                    }
                    else if (droite)
                    {
                        // Inside, a dribbling player on the droite side uses the left-hand dribble
                        // animation and on the other side the right-hand one.
                        animToDisplay = Representations_CONSTANTES.AttendreAvecBallonInterieurEnDribblantMainGauche;
                    }
                    else
                    {
                        animToDisplay = Representations_CONSTANTES.AttendreAvecBallonInterieurEnDribblantMainDroite;
                    }

                    double coeff = 0;
                    Position cible = matchParent.GetPositionCible(terrainDroite);
                    // coeff is the slope of the line from the target through the player; when both
                    // share an X it stays 0, giving a horizontal line at the target's Y.
                    if (cible.X != position_actuelle.X)
                    {
                        coeff = (position_actuelle.Y - cible.Y) / (position_actuelle.X - cible.X);
                    }

                    double ordOrigine = cible.Y - coeff * cible.X;

                    // The orientation point lies on that line, 50 units along X beyond the player
                    // on the side away from the target: player (100, 0) and target (0, 0) give
                    // coeff 0 and the point (150, 0).
                    if (cible.X < position_actuelle.X)
                    {
                        orientation = new Position(position_actuelle.X + 50, coeff * (position_actuelle.X + 50) + ordOrigine, position_actuelle.Z);
                    }
                    else
                    {
                        orientation = new Position(position_actuelle.X - 50, coeff * (position_actuelle.X - 50) + ordOrigine, position_actuelle.Z);
                    }
                }
                else //c'est à l'extérieur
                {
                    if (dribbler)
                    {
                        // Outside, any dribble uses the right-hand animation whatever the side,
                        // and the player faces the target directly.
                        animToDisplay = Representations_CONSTANTES.AttendreAvecBallonEnDribblantMainDroite;
                    }
                    else if (droite)
                    {
                        animToDisplay = Representations_CONSTANTES.AttendreAvecBallonExterieurDroite;
                    }
                    else
                    {
                        animToDisplay = Representations_CONSTANTES.AttendreAvecBallonExterieurGauche;
                    }

                    orientation = new Position(matchParent.GetPositionCible(terrainDroite));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // speed stays 1; after an exception animToDisplay may still be null and orientation
            // the default Position.
            return new AnimationToDisplay(animToDisplay, speed, orientation);
        }
        #endregion GetAnimationAssociee

        #endregion Méthodes privées
    }
}
