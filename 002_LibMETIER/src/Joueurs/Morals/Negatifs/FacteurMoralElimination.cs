using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'équipe a été éliminée d'une compétition
    /// </summary>
    public class FacteurMoralElimination : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralElimination(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ELIMINATION_TITRE";
            }
        }

        #endregion
    }
}
