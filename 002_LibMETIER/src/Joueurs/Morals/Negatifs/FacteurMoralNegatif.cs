using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : sa valeur est retirée du moral du joueur (signe 1)
    /// </summary>
    public class FacteurMoralNegatif : FacteurMoral
    {
        /// <summary>
        /// Le signe des facteurs négatifs
        /// </summary>
        public const byte SIGNE_NEGATIF = 1;

        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        public FacteurMoralNegatif(int id_joueur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_equipe_associee, int id_joueur_associe, int id_coach_associe, byte index_phase_associee, string complement_associe)
            : base(id_joueur, SIGNE_NEGATIF, type_facteur, valeur, date_debut, date_fin, iteration, id_competition_associee, id_joueur_associe, id_equipe_associee, id_coach_associe, index_phase_associee, complement_associe)
        {
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralNegatif(SQLiteDataReader r)
            : base(r)
        {
        }

        #endregion
    }
}
