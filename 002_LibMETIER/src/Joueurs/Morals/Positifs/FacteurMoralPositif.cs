using System;
using System.Data.SQLite;
using System.Xml.Serialization;

using LibTRANSVERSE.Helper;
using LibBDD;
using LibLOCA;
using LibMETIER.Dates;
using LibMETIER.Joueurs.Morals.Negatifs;
using LibMETIER.Joueurs.Morals.Positifs;
using LibMETIER.Contrats;
using LibMETIER.Humains.Affinites;
using LibMETIER.Competitions;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// Facteur moral positif
    /// </summary>
    public class FacteurMoralPositif : FacteurMoral
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="type_facteur"></param>
        /// <param name="valeur"></param>
        /// <param name="date_debut"></param>
        /// <param name="date_fin"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="id_equipe_associee"></param>
        /// <param name="id_joueur_associe"></param>
        /// <param name="id_coach_associe"></param>
        /// <param name="index_phase_associee"></param>
        /// <param name="complement_associe"></param>
        public FacteurMoralPositif(int id_joueur, byte type_facteur, byte valeur, DateTime date_debut, DateTime date_fin, byte iteration, int id_competition_associee, int id_equipe_associee, int id_joueur_associe, int id_coach_associe, byte index_phase_associee, string complement_associe)
            : base(id_joueur, 0, type_facteur, valeur, date_debut, date_fin, iteration, id_competition_associee, id_joueur_associe, id_equipe_associee, id_coach_associe, index_phase_associee, complement_associe)
        {
        }

        /// <summary>
        /// Contructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralPositif(SQLiteDataReader r)
            : base(r)
        {
            
        }


        #endregion
    }
}
