using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat superstar de la ligue MELTANIA, au-delà des salaires des autres contrats
    /// </summary>
    [Serializable]
    public class Contrat_Superstar : ContratJoueurMELTANIA
    {
        public Contrat_Superstar()
        {
            _typeContrat = MELTANIA_SUPERSTAR;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_Superstar(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
