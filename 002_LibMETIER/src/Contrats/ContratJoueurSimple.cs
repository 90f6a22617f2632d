/*
 * A concrete player contract that can be created empty, from explicit values, or from a
 * DYN_contrat row. The reader constructor relies on ContratJoueur, which already reads every
 * clause column, while the value constructor must set the clauses itself.
 */
using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat d'un joueur professionnel hors ligue MELTANIA, avec toutes ses clauses
    /// </summary>
    [Serializable]
    public class ContratJoueurSimple : ContratJoueur
    {
        /// <summary>
        /// Every field keeps its default: type 0 (NORMAL), start and end dates 1/1/1, and no
        /// clauses.
        /// </summary>
        public ContratJoueurSimple()
        {
        }

        public ContratJoueurSimple(int id_joueur, int id_equipe, int id_besoin_associe, DateTime date_debut, DateTime date_fin, int salaire, bool voiture, bool logement,
            byte statut, byte responsabilite, byte promesse, byte accepte, DateTime date_emission, int prime, int victoire_championnat, int victoire_coupe, int clause_liberatoire,
            bool liberation_non_qualification_europe, bool liberation_relegation, float augmentation_annuelle = 0f, byte type_contrat = NORMAL)
            : base(id_joueur, id_equipe, id_besoin_associe, date_debut, date_fin, salaire, statut, responsabilite, promesse, accepte, date_emission, prime)
        {
            // The ContratJoueur constructor does not take these clauses, so without these
            // assignments they would stay false or 0.
            _voiture = voiture;
            _logement = logement;
            _victoireChampionnat = victoire_championnat;
            _victoireCoupe = victoire_coupe;
            _clauseLiberatoire = clause_liberatoire;
            _liberationNonQualificationEurope = liberation_non_qualification_europe;
            _liberationRelegation = liberation_relegation;
            _augmentationAnnuelle = augmentation_annuelle;
            // The base constructors leave the type at 0, so this assignment is what records a
            // non-default type, such as TRANSFERT (1).
            _typeContrat = type_contrat;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public ContratJoueurSimple(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
