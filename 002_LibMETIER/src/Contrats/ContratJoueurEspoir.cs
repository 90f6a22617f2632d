using System;
using System.Data.SQLite;

namespace LibMETIER.Contrats
{
    /// <summary>
    /// Le contrat proposé à un jeune espoir par une équipe qui recrute des jeunes (une ligne de
    /// DYN_contrat_espoir)
    /// </summary>
    [Serializable]
    public class ContratJoueurEspoir : ContratJoueur
    {
        /// <param name="nb_annees">La durée du contrat en années, comptée depuis son début</param>
        public ContratJoueurEspoir(int id_joueur, int id_equipe, int id_besoin_associe, DateTime date_debut, int salaire, byte statut, byte responsabilite, byte promesse,
            byte accepte, DateTime date_emission, int prime, int nb_annees)
            : base(id_joueur, id_equipe, id_besoin_associe, date_debut, date_debut.AddYears(nb_annees), salaire, statut, responsabilite, promesse, accepte, date_emission, prime)
        {
        }

        /// <summary>Lit une ligne de DYN_contrat_espoir</summary>
        public ContratJoueurEspoir(SQLiteDataReader r)
            : base(r)
        {
        }
    }
}
