using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le joueur revient d'une grosse blessure
    /// </summary>
    public class FacteurMoralNegatifGrosseBlessure : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le joueur revient d'une blessure de plus de 100 jours : 5 jusqu'à 200 jours, 10 jusqu'à
        /// un an, 15 au-delà ; il y pense pendant un mois
        /// </summary>
        public FacteurMoralNegatifGrosseBlessure(int id_joueur, DateTime date_debut, byte iteration, int duree_blessure)
            : base(id_joueur, 13, 5, date_debut, date_debut.AddDays(30), iteration, 0, 0, 0, 0, 255, "")
        {
            if (duree_blessure > 365)
                _valeur = 15;
            else if (duree_blessure > 200)
                _valeur = 10;
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralNegatifGrosseBlessure(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_GROSSE_BLESSURE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_GROSSE_BLESSURE_TITRE";
            }
        }

        #endregion
    }
}
