using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : l'équipe enchaîne les défaites
    /// </summary>
    public class FacteurMoralSerieDefaites : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Une défaite de plus dans une série, dans une compétition
        /// </summary>
        public FacteurMoralSerieDefaites(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, Joueur joueur)
            : base(id_joueur, 9, 0, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralSerieDefaites(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 5, 7, 10, 13, 16, 20 et 25 au-delà de 7 défaites (comme une série de victoires)
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 0, 5, 5, 7, 10, 13, 16, 20, 25 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_SERIE_DEFAITES_TITRE";
            }
        }

        #endregion
    }
}
