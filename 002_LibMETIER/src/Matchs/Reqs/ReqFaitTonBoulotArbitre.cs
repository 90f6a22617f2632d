using System.Collections.Generic;
using LibMETIER.Matchs.Joue;
using LibMETIER.Matchs.Joue.Arbitres;
using LibTRANSVERSE.Classes;

namespace LibMETIER.Matchs.Reqs
{
    /// <summary>
    /// C'est la requete pour un Humain. Elle est générique pour l'arbitre ou pour les joueurs. 
    /// Elle contient les infos pour calculer le déplacement (nouvelles coordonnées) et attente (stop le déplacement car pas d'objectif à réaliser )
    /// Deplacé coté iphone. (UI)
    /// </summary>
    public class ReqFaitTonBoulotArbitre : ReqFaitTonBoulot
    {
        /// <summary>
        /// The list starts empty so callers can append without a null check.
        /// </summary>
        public ReqFaitTonBoulotArbitre()
        {
            this.JoueursSurLeTerrain = new List<JoueurMatchJoue>();
        }
        /// <summary>
        /// Utilisé pour retourner les infos des entitées concernées (fin de déplacement, attente, etc.)
        /// </summary>
        /// <returns></returns>
        public override HumainMatch retournerPersonneConcernee()
        {
            // Can be null until ArbitreConcerne is assigned.
            return ArbitreConcerne;
        }
        

        public ArbitreMatch ArbitreConcerne { get; set; }
        public List<JoueurMatchJoue> JoueursSurLeTerrain { get; set; }
    }
}
