using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le joueur a du mal à s'intégrer dans l'équipe
    /// </summary>
    public class FacteurMoralIntegration : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le joueur ne s'intègre pas dans son équipe : il n'y a pas d'ami
        /// </summary>
        public FacteurMoralIntegration(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 3, 0, date_debut, date_debut.AddDays(30), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralIntegration(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 3, 5, 8, 10 et 12 à mesure qu'il reste isolé
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 3, 5, 8, 10, 12 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_INTEGRATION";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_INTEGRATION_TITRE";
            }
        }

        #endregion
    }
}
