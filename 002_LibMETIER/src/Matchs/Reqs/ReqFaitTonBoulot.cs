using LibMETIER.Matchs.Joue;
using LibTRANSVERSE.Classes;
using System;

namespace LibMETIER.Matchs.Reqs
{
    /// <summary>
    /// C'est la requete pour un Humain. Elle est générique pour l'arbitre ou pour les joueurs. 
    /// Elle contient les infos pour calculer le déplacement (nouvelles coordonnées) et attente (stop le déplacement car pas d'objectif à réaliser )
    /// Deplacé coté iphone. (UI)
    /// </summary>
    public class ReqFaitTonBoulot
    {
        public MatchJoue Parent;
        public ReqFaitTonBoulot() { }
        /// <summary>
        /// Utilisé pour retourner les infos des entitées concernées (fin de déplacement, attente, etc.)
        /// </summary>
        /// <returns></returns>
        public virtual HumainMatch retournerPersonneConcernee()
        {
            // The base request names no one; the subclasses return the player or the referee.
            return null;
        }
    }


    /// <summary>
    /// C'est la requete pour un Humain. Elle est générique pour l'arbitre ou pour les joueurs. 
    /// Elle contient les infos pour calculer le déplacement (nouvelles coordonnées) et attente (stop le déplacement car pas d'objectif à réaliser )
    /// Deplacé coté iphone. (UI)
    /// </summary>
    public class ReqFaitTonBoulotJoueur : ReqFaitTonBoulot
    {
        public ReqFaitTonBoulotJoueur()
        {
        }
        public JoueurMatchJoue JoueurConcerne;
        /// <summary>
        /// Team ranks are bytes used as indices into the match teams.
        /// </summary>
        public Byte RangEquipeDuJoueurConcerne;
        public Byte RangEquipeAdverse;

        /// <summary>
        /// Utilisé pour retourner les infos des entitées concernées (fin de déplacement, attente, etc.)
        /// </summary>
        /// <returns></returns>
        public override HumainMatch retournerPersonneConcernee()
        {
            return JoueurConcerne;
        }
    }
}
