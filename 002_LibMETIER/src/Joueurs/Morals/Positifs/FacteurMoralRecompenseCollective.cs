using System;
using LibLOCA;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Competitions;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// FacteurMoralRecompenseCollective
    /// </summary>
    public class FacteurMoralRecompenseCollective : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur avec date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="date_fin"></param>
        /// <param name="valeur"></param>
        public FacteurMoralRecompenseCollective(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, DateTime date_fin, byte valeur = 20)
            : base(id_joueur, 103, valeur, date_debut, date_fin, iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
        }

        /// <summary>
        /// Constructeur sans date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="valeur"></param>
        public FacteurMoralRecompenseCollective(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, byte valeur = 20)
            : base(id_joueur, 103, valeur, date_debut, date_debut.AddDays(15), iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralRecompenseCollective(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }



        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_RECOMPENSE_COLLECTIVE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_RECOMPENSE_COLLECTIVE_TITRE";
            }
        }
        #endregion
    }
}
