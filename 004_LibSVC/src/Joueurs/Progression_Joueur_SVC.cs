/*
 * Reads and records a player's characteristic progression entries through Progression_Joueur_DAO.
 * AjouterProgression dates each new entry with Partie_Memoire.DateActuelle.
 */
using LibMEMOIRE.Partie;
using LibMETIER.Joueurs;
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace LibSVC.Joueurs
{
    public class Progression_Joueur_SVC
    {
        #region variables
        private const string nomClasse = "Progression_Joueur_SVC";
        #endregion        
        #region méthodes
        public static List<ProgressionJoueur> RechercherLaProgressionDUnJoueur(int id_joueur)
        {
            return LibDAO.Joueurs.Progression_Joueur_DAO.RechercherLaProgressionDUnJoueur(id_joueur);
        }

        public static void AjouterProgression(int id_joueur,byte type_caracteristique,byte type_valeur,byte type_evolution,float valeur_atteinte)
        {
            try
            {
                // The constructor takes valeur_atteinte before type_valeur and type_evolution,
                // which is not the order of this method's parameters. A failure is only logged, so
                // nothing is saved.
                Persister(new ProgressionJoueur(id_joueur,type_caracteristique,valeur_atteinte,
                                                type_valeur,type_evolution,Partie_Memoire.DateActuelle));
            }
            catch (Exception e)
            {
                LibTRANSVERSE.Helper.Monitoring.Exception(e, "Progression_Joueur_SVC > " + LibTRANSVERSE.Helper.MethodInfoHelper.GetCurrentMethod("AjouterProgression"));
            }
        }
        #endregion
        public static void Persister(ProgressionJoueur progression)
        {
            LibDAO.Joueurs.Progression_Joueur_DAO.Persister(progression);
        }
    }
}
