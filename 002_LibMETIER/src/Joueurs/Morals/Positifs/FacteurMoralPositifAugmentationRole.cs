using System;
using System.Data.SQLite;
using LibBDD;
using LibMETIER.Contrats;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// FacteurMoralPositifAugmentationRole
    /// </summary>
    public class FacteurMoralPositifAugmentationRole : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="ecart_nouveau_statut"></param>
        /// <param name="contrat_joueur"></param>
        public FacteurMoralPositifAugmentationRole(int id_joueur, DateTime date_debut, byte iteration, int ecart_nouveau_statut, ContratJoueur contrat_joueur)
            : base(id_joueur, 109, 0, date_debut, date_debut.AddDays(21), iteration, 0, 0, 0, 0, 255, "")
        {
            // Overwrites the 0 passed to the base. The contract is not used in this calculation.
            RechercherValeurEtDateDeFin(ecart_nouveau_statut, contrat_joueur);
        }

        /// <summary>
        /// Contructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralPositifAugmentationRole(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Rechercher valeur et date de fin
        /// </summary>
        /// <param name="ecart_nouveau_statut"></param>
        /// <param name="contrat_joueur"></param>
        private void RechercherValeurEtDateDeFin(int ecart_nouveau_statut, ContratJoueur contrat_joueur)
        {
            // Each step is a strict threshold. Example: a gap of 6, 7 or 8 gives 11, a gap of 9 or
            // more gives 15, and a gap of 1 or less, including zero or negative, gives 3.
            if (ecart_nouveau_statut > 8)
                _valeur = 15;
            else if (ecart_nouveau_statut > 5)
                _valeur = 11;
            else if (ecart_nouveau_statut > 3)
                _valeur = 9;
            else if (ecart_nouveau_statut > 2)
                _valeur = 7;
            else if (ecart_nouveau_statut > 1)
                _valeur = 5;
            else _valeur = 3;
            
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_AUGMENTATION_ROLE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_AUGMENTATION_ROLE_TITRE";
            }
        }

        #endregion
    }
}
