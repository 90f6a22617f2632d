using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'équipe a perdu une finale
    /// </summary>
    public class FacteurMoralFinalePerdue : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// L'équipe a perdu la finale de la compétition, à cette phase
        /// </summary>
        public FacteurMoralFinalePerdue(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, byte phase_associee, byte valeur)
            : base(id_joueur, 10, valeur, date_debut, date_debut.AddDays(20), iteration, id_competition_associee, 0, 0, 0, phase_associee, "")
        {
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralFinalePerdue(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_FINALE_PERDUE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_FINALE_PERDUE_TITRE";
            }
        }

        #endregion
    }
}
