using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats.ContratsMELTANIA
{
    /// <summary>
    /// Le contrat d'un jeune joueur de la ligue MELTANIA prolongé selon la règle Rose, au salaire maximum de sa catégorie
    /// </summary>
    [Serializable]
    public class Contrat_RoseRule : ContratJoueurMELTANIA
    {
        public Contrat_RoseRule()
        {
            _typeContrat = MELTANIA_ROSE;
        }

        /// <summary>Lit une ligne de DYN_contrat</summary>
        public Contrat_RoseRule(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
