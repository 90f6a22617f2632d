using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le joueur se blesse à répétition
    /// </summary>
    public class FacteurMoralRepetitionBlessures : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le joueur se blesse à répétition : 5 pour trois blessures rapprochées, 3 de plus pour
        /// chaque autre, jusqu'à 20
        /// </summary>
        public FacteurMoralRepetitionBlessures(int id_joueur, DateTime date_debut, byte iteration, int nombre_blessures)
            : base(id_joueur, 6, 0, date_debut, date_debut.AddDays(30), iteration, 0, 0, 0, 0, 255, "")
        {
            int valeur = 5 + 3 * (nombre_blessures - 3);
            _valeur = (byte)(valeur < 5 ? 5 : valeur > 20 ? 20 : valeur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralRepetitionBlessures(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_REPETITION_BLESSURES";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_REPETITION_BLESSURES_TITRE";
            }
        }

        #endregion
    }
}
