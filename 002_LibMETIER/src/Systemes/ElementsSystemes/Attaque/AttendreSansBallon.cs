/*
 * Models an offensive wait without the ball. FaisTonBoulot runs once per tick: with a previous
 * action present it repeats the player's last state, otherwise it keeps the player at its last
 * position facing the target and adds one tick to AttenteEffectueeEnMs until DureeAttenteEnMs is
 * reached. FaisTonBoulotRapidement completes the wait in a single call. DureeElementEnTicks and
 * PositionsEstimees give the wait's length and its unchanging positions. GetAnimationAssociee
 * turns the player toward whoever holds the ball, or toward the ball itself.
 */
using System;
using System.Collections.Generic;
using LibBDD;
using System.Xml.Serialization;
using System.Data.SQLite;
using LibMETIER.Matchs;
using LibCONSTANTES.Systemes;
using LibTRANSVERSE.Classes;
using UnityEngine;
using LibMETIER.Matchs.Reqs;
using LibMETIER.Matchs.Joue;
using LibCONSTANTES.Matchs;
using LibLOCA;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Systemes.ElementsSystemes.Attaque
{
    /// <summary>
    /// Système AttendreSansBallon
    /// </summary>
    [XmlRoot("ASB745666", Namespace = "BPM2014_METIER.Systemes.ElementsSystemes", IsNullable = false)]
    public class AttendreSansBallon : FondamentalOffensif
    {
        /// <summary>
        /// DoitPossederLaBalle
        /// </summary>
        public override bool DoitPossederLaBalle
        {
            get
            {
                // Always false, so when EstCeQueJeDribble in AttendreAvecBallon walks back through
                // earlier actions it stops at one built on this element.
                return false;
            }
        }

        /// <summary>
        /// Gets the valeur integer.
        /// </summary>
        public override int ValeurInteger
        {
            get
            {
                // Returns 10 where AttendreAvecBallon returns 1.
                return 10;
            }
        }

        /// <summary>
        /// Durée attente en MS
        /// </summary>
        [XmlElement("dams754")]
        public int DureeAttenteEnMs { get;set; }

        /// <summary>
        /// Durée minimale
        /// </summary>
        public bool IsAttenteStricte;

        /// <summary>
        /// Durée minimale effectuée
        /// </summary>
        public double AttenteEffectueeEnMs;

        /// <summary>
        /// Constructeur
        /// </summary>
        public AttendreSansBallon()
        {
        }

        /// <summary>
        /// Effectue l'action d'attente sans ballon
        /// </summary>
        /// <param name="requete">ReqFaitTonBoulotJoueur</param>
        public override RepFaitTonBoulot FaisTonBoulot(ReqFaitTonBoulot requete)
        {
            // The casts sit before the try block, so a request of another type throws to the
            // caller rather than being logged.
            ReqFaitTonBoulotJoueur req = (ReqFaitTonBoulotJoueur) requete;
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(req);
            try
            {
                //Cas d'action immédiate
                if (req.Parent.ActionPrecedente != null)
                {
                    // With a previous action present only the last state is repeated; no wait time
                    // is counted and the action is not marked reached.
                    req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastEtat());

                }
                else
                {
                    // Each call counts one iteration and adds one tick of waiting below.
                    NombreIterations++;
                    //Conservation position
                    if (IsAttenteStricte)
                    {
                        req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    }
                    else
                    {
                        req.JoueurConcerne.AjouterPosition(req.JoueurConcerne.GetLastPosition(), req.Parent.GetPositionCible(req.Parent.Score.IsDroite), this);
                    }
                    // Example: DureeAttenteEnMs 1000 with a 40 ms tick ends on the 25th call, and
                    // 0 or below ends on the first; unlike the ball version there is no early exit
                    // and no ball placement.
                    AttenteEffectueeEnMs += Systemes_CONSTANTES.INTERVAL_TICK;
                    FatiguerLeJoueur(req);
                    if (AttenteEffectueeEnMs >= DureeAttenteEnMs)
                    {
                        rep.IsAtteint = true;
                        AppliquerLesEvenementsDeFinDeBoulot(req);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed; rep is returned as far as it got.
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
            RepFaitTonBoulotJoueur rep = (RepFaitTonBoulotJoueur) base.FaisTonBoulot(req);
            try
            {
                //Cas d'action immédiate
                if (req.Parent.ActionPrecedente == null)
                {
                    // With no previous action the wait completes in this one call and
                    // duree_de_l_action_en_ticks is left as given; with one, rep comes back
                    // untouched apart from the base call.
                    FatiguerLeJoueur(req, duree_de_l_action_en_ticks);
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

        /// <summary>
        /// Renvoie la version en chaine de l'objet
        /// </summary>
        /// <returns>string</returns>
        public override string ToString()
        {
            // The display name comes from the localised resource NEWSYS_10.
            return Localisation.GetStringFromResources("NEWSYS_10");
        }

        /// <summary>
        /// Renvoie la liste des positions du joueur si on renseigne sa position initiale
        /// </summary>
        /// <param name="_positionInitiale">Position initiale</param>
        /// <returns></returns>
        public override List<double>[] PositionsEstimees(Position _positionInitiale)
        {
            // Index 0 holds X values and index 1 Y values, both repeating the start coordinates.
            List<double>[] positions = new List<double>[2];
            positions[0] = new List<double>();
            positions[1] = new List<double>();
            try
            {
            int duree = DureeElementEnTicks(_positionInitiale);

                // The bound is inclusive, so duree ticks produce duree + 1 points, the start
                // included.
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
            return Convert.ToInt32(Math.Ceiling(DureeAttenteEnMs / Systemes_CONSTANTES.INTERVAL_TICK));
        }
   
        /// <summary>
        /// Clone l'attente sans ballon
        /// </summary>
        /// <returns>Nouvelle attente sans ballon - Clone</returns>
        public override FondamentalBasket Clone()
        {
            // Shallow copy: the clone carries the AttenteEffectueeEnMs accumulated so far.
            return (AttendreSansBallon) this.MemberwiseClone();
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

        /// <summary>
        /// Renvoie l'animation associée au système
        /// </summary>
        /// <param name="humain">Humain concerné</param>
        /// <param name="matchParent">Match</param>
        /// <param name="match_en_cours">En cours</param>
        /// <returns>AnimationToDisplay</returns>
        public override AnimationToDisplay GetAnimationAssociee(HumainMatch humain, MatchJoue matchParent, int match_en_cours)
        {
            Position orientation = new Position();
            AnimationDetails animToDisplay = null;
            float speed = 1;
            try
            {
                Position position_actuelle = humain.GetPositionFromTicks(match_en_cours);
                bool terrainDroite = matchParent.Score.IsDroite;


                if (matchParent.EstCeQueLeJoueurEstALInterieur(position_actuelle, terrainDroite))
                {
                    animToDisplay = Representations_CONSTANTES.AttendreSansBallon;
                }
                else //c'est à l'extérieur
                {
                    animToDisplay = Representations_CONSTANTES.AttendreSansBallon;
                }

                // rangQLB is the holder's rank within the team that has the ball; -1 means no
                // player holds it, and the player then faces the ball's position at that tick.
                int rangQLB = matchParent.GetRangDuJoueurQuiALaBalle(match_en_cours);

                if (rangQLB > -1)
                {
                    // The team is picked by casting GetRangEquipeQuiALaBalle to an index into
                    // Equipes, and the holder's position at the same tick becomes the orientation.
                    orientation = new Position(matchParent.Equipes[(int)matchParent.GetRangEquipeQuiALaBalle()].Joueurs[rangQLB].GetPositionFromTicks(match_en_cours));
                }
                else
                {
                    orientation = new Position(matchParent.BallonDuMatch.GetPositionFromTicks(match_en_cours));
                }
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod());
            }
            // speed stays 1; after an exception animToDisplay may be null and orientation the
            // default Position.
            return new AnimationToDisplay(animToDisplay, speed, orientation);
        }
        #endregion Méthodes privées
    }
}
