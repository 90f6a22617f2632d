using LibLOCA;
using LibMEMOIRE;
using LibMEMOIRE.Partie;
using LibMETIER.Contrats;
using LibMETIER.Equipes;
using LibMETIER.Equipes.Clubs;
using LibMETIER.Joueurs;
using LibSVC.Achievements;
using LibSVC.Contrats;
using LibSVC.Equipes;
using LibSVC.Equipes.Clubs;
using LibTRANSVERSE.Helper;
using System;

namespace LibSVC.Joueurs
{
    public class VirerJoueur
    {
        /******************************************************/
        /// <summary>
        /// Méthode permettant de calculer le montant des dommages et interets pour virer un joueur
        /// </summary>
        /// <param name="idj"></param>
        /// <param name="idt"></param>
        /// <returns></returns>
        private const String nomClasse = "VirerJoueur";
        /// <summary>
        /// Returns 0 when the player has no current contract or the contract belongs to another
        /// team.
        /// </summary>
        public static int PrixLicencier(int idj, int idt)
        {
            try
            {
                int renvoi = 0;
                ContratJoueur leContratEnCours = Contrats_SVC.RechercherContratJoueurEnCours(idj);
                if (leContratEnCours != null && leContratEnCours.Id_equipe == idt)
                {
                    int salaire = leContratEnCours.Salaire;
                    //on compte combien de mois il reste 
                    TimeSpan diff = leContratEnCours.DateFinContrat - Partie_Memoire.DateActuelle;
                    // Months are counted as whole 31-day blocks, rounded down. Example: 95 days
                    // left gives 3 months; a contract already past its end gives a negative
                    // amount.
                    int mois = Convert.ToInt32(Math.Floor((diff.Days / 31.0)));
                    int montant = mois * salaire;
                    //en mode licenciement, on ne paye que 60 % des salaires restant
                    renvoi = Convert.ToInt32(0.6 * montant);
                }
                return renvoi;
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("PrixLicencier"));
                return 0;
            }
        }

        /******************************************************/
        /// <summary>
        /// Méthode permettant de virer un joueur d'un club en définissant l'argent retiré
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="id_team"></param>
        /// <param name="prix"></param>
        public static void LicencierJoueur(int id_joueur, int id_team, int prix)
        {
            try
            {
                Achievements_SVC.AjouterAchievment("FIRE_PLAYER");
                Joueur leJoueur = Joueurs_SVC.RechercherJoueurParId(id_joueur);

                Contrats_SVC.LibererJoueur(leJoueur, true);
                EtatJoueurs_SVC.GererLaSatisfactionDuJoueurQuiQuitteSonEquipe(leJoueur, Equipes_SVC.RechercherEquipeParId(id_team));

                // The amount is subtracted from the team's bank as a transaction of type 11, dated
                // at the current game date. Earlier steps are not undone if this call fails.
                Banque_SVC.addTransaction(id_team, 11, Partie_Memoire.DateActuelle, -prix, true);
            }
            catch (Exception exc)
            {
                Monitoring.Exception(exc, nomClasse + " > " + MethodInfoHelper.GetCurrentMethod("LicencierJoueur"));
            }
        }
    }
}
