using System;
using LibLOCA;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Competitions;
using LibBDD;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// FacteurMoralRecompenseIndividuelle
    /// </summary>
    public class FacteurMoralRecompenseIndividuelle : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="id_recompense"></param>
        /// <param name="date_fin"></param>
        /// <param name="valeur"></param>
        public FacteurMoralRecompenseIndividuelle(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, int id_recompense, DateTime date_fin, byte valeur = 10)
            : base(id_joueur, 102, valeur, date_debut, date_fin, iteration, id_competition_associee, 0, 0, 0, 255, id_recompense.ToString())
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="id_recompense"></param>
        /// <param name="valeur"></param>
        public FacteurMoralRecompenseIndividuelle(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, int id_recompense, byte valeur = 10)
            : base(id_joueur, 102, valeur, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0, 0, 0, 255, id_recompense.ToString())
        {
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralRecompenseIndividuelle(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }


        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_RECOMPENSE_INDIVIDUELLE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_RECOMPENSE_INDIVIDUELLE_TITRE";
            }
        }
        #endregion
    }
}
