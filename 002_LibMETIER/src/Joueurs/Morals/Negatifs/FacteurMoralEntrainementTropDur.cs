using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'entraînement est trop dur pour le joueur
    /// </summary>
    public class FacteurMoralEntrainementTropDur : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// L'entraînement est trop dur pour le joueur
        /// </summary>
        public FacteurMoralEntrainementTropDur(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 7, 0, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralEntrainementTropDur(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 3, 5, 8, 11 et 14 semaine après semaine
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 3, 5, 8, 11, 14 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_TROP_DUR";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ENTRAINEMENT_TROP_DUR_TITRE";
            }
        }

        #endregion
    }
}
