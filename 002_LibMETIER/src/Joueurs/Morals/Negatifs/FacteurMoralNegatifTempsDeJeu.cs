using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le joueur ne joue pas assez
    /// </summary>
    public class FacteurMoralNegatifTempsDeJeu : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le joueur a trop peu joué au dernier match
        /// </summary>
        public FacteurMoralNegatifTempsDeJeu(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 2, 0, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralNegatifTempsDeJeu(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 3, 5, 9, 12, 14 et 16 après trois matchs de suite (comme le temps de jeu satisfaisant)
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 0, 0, 0, 3, 5, 9, 12, 14, 16 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_TEMPS_JEU";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_TEMPS_JEU_TITRE";
            }
        }

        #endregion
    }
}
