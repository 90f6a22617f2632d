using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat d'un joueur désigné (designated player) de la ligue MELTANIA
    /// </summary>
    [Serializable]
    public class Contrat_Designated_Player : ContratJoueurMELTANIA
    {
        public Contrat_Designated_Player()
        {
            _typeContrat = MELTANIA_DESIGNATED;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_Designated_Player(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
