using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'entraînement ne convient pas au joueur
    /// </summary>
    public class FacteurMoralNegatifEntrainementInadapte : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// L'entraînement ne correspond pas au poste ou au profil du joueur
        /// </summary>
        public FacteurMoralNegatifEntrainementInadapte(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 14, 0, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralNegatifEntrainementInadapte(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 2, 4, 6, 8 et 10 semaine après semaine
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 2, 4, 6, 8, 10 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_INADAPTE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_INADAPTE_TITRE";
            }
        }

        #endregion
    }
}
