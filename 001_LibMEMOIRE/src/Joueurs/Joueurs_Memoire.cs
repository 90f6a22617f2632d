using System.Collections;
using System.Collections.Generic;
using LibMETIER.Competitions.Clubs;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibMEMOIRE.Equipes;
using LibMETIER.Equipes;
using LibCONSTANTES.Joueurs;
using LibMEMOIRE.IHM;

namespace LibMEMOIRE.Joueurs
{
    public class Joueurs_Memoire
    {
        /// <summary>
        /// Liste tous les objets Joueurs prsents dans le jeu, ou tout du moins en mmoire
        /// </summary>
        public static List<Joueur> ListeJoueurs;

        /// <summary>
        /// Table de correspondance entre les ID des joueurs (qui peuvent donc tre >= 0)
        /// et les indices de la liste des joueurs (qui sont forcment >= 0)
        /// </summary>
        public static Hashtable CorrespondanceIdJoueurs;

        /// <summary>
        /// Liste regroupant les id des joueurs suivis
        /// </summary>
        public static List<int> listeJoueurSuivis;

        #region METHODES

        /// <summary>
        /// Permet d'ajouter un joueur en mmoire
        /// </summary>
        /// <param name="j">Joueur  ajouter</param>
        public static void AjouterJoueurEnMemoire(Joueur j)
        {
            // The player goes at the end and its id is mapped to that index. Removing the id first
            // means a repeated id replaces the old mapping instead of making Hashtable.Add throw;
            // the earlier list entry stays. Example: with 10 players the new one gets index 10.
            ListeJoueurs.Add(j);            
            CorrespondanceIdJoueurs.Remove(j.EtatCivil.IdJoueur);
            CorrespondanceIdJoueurs.Add(j.EtatCivil.IdJoueur, ListeJoueurs.Count - 1);
        }

        #endregion
    }
}
