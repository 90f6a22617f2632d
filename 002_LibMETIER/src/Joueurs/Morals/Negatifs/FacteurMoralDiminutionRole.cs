using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le rôle du joueur a diminué
    /// </summary>
    public class FacteurMoralDiminutionRole : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralDiminutionRole(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_DIMINUTION_ROLE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_DIMINUTION_ROLE_TITRE";
            }
        }

        #endregion
    }
}
