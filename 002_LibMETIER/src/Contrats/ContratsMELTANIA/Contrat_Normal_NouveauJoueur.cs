using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat normal de la ligue MELTANIA proposé à un joueur qui n'y a jamais joué
    /// </summary>
    [Serializable]
    public class Contrat_Normal_NouveauJoueur : ContratJoueurMELTANIA
    {
        /// <summary>Le type de contrat (31), entre le contrat normal et le contrat superstar</summary>
        public const byte TYPE = 31;

        public Contrat_Normal_NouveauJoueur()
        {
            _typeContrat = TYPE;
        }

        public Contrat_Normal_NouveauJoueur(int id_joueur, int id_equipe, int id_besoin_associe, DateTime date_debut, DateTime date_fin, DateTime date_emission, int salaire,
            byte statut, byte responsabilite, byte promesse, byte accepte, int prime, int victoire_championnat, float augmentation_annuelle, byte type_exception)
            : base(id_joueur, id_equipe, id_besoin_associe, date_debut, date_fin, date_emission, salaire, statut, responsabilite, promesse, accepte, prime, victoire_championnat, augmentation_annuelle, type_exception, TYPE)
        {
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_Normal_NouveauJoueur(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
