using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat normal de la ligue MELTANIA proposé à un joueur qui y a déjà joué
    /// </summary>
    [Serializable]
    public class Contrat_Normal_AncienJoueur : ContratJoueurMELTANIA
    {
        public Contrat_Normal_AncienJoueur()
        {
            _typeContrat = MELTANIA_NORMAL;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_Normal_AncienJoueur(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
