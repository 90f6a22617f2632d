using System;
using System.Data.SQLite;
using LibMETIER.Contrats;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// Facteur moral négatif : le rôle du joueur a diminué
    /// </summary>
    public class FacteurMoralDiminutionRole : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Le rôle du joueur dans l'équipe diminue de evo crans (une évolution négative) : la
        /// même échelle que pour une augmentation de rôle, pendant trois semaines
        /// </summary>
        public FacteurMoralDiminutionRole(int id_joueur, DateTime date_debut, byte iteration, int evo, ContratJoueur contrat_joueur, Joueur joueur)
            : base(id_joueur, 5, 0, date_debut, date_debut.AddDays(21), iteration, 0, 0, 0, 0, 255, "")
        {
            int ecart = Math.Abs(evo);
            if (ecart > 8)
                _valeur = 15;
            else if (ecart > 5)
                _valeur = 11;
            else if (ecart > 3)
                _valeur = 9;
            else if (ecart > 2)
                _valeur = 7;
            else if (ecart > 1)
                _valeur = 5;
            else _valeur = 3;
        }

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
