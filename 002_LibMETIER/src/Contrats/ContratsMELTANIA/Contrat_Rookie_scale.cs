using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat d'un joueur choisi au premier tour de la draft : son salaire suit l'échelle des rookies
    /// </summary>
    [Serializable]
    public class Contrat_Rookie_scale : ContratJoueurMELTANIA
    {
        public Contrat_Rookie_scale()
        {
            _typeContrat = MELTANIA_ROOKIE;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_Rookie_scale(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
