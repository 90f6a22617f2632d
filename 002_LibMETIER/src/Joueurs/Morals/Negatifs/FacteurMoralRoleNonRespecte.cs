using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le rôle promis au joueur n'est pas respecté
    /// </summary>
    public class FacteurMoralRoleNonRespecte : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le coach ne fait pas jouer au joueur le rôle promis
        /// </summary>
        public FacteurMoralRoleNonRespecte(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 4, 0, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralRoleNonRespecte(SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// La valeur selon le nombre d'itérations : rien à la première, puis 4, 7, 10, 13 et 16 quand cela se répète
        /// </summary>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte[] valeurs = { 0, 4, 7, 10, 13, 16 };
            return valeurs[_iteration < valeurs.Length ? _iteration : valeurs.Length - 1];
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ROLE_NON_RESPECTE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_NEGATIF_ROLE_NON_RESPECTE_TITRE";
            }
        }

        #endregion
    }
}
