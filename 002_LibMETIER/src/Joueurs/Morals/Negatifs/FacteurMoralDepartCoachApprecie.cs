using System;
using System.Data.SQLite;

using LibBDD;
using LibTRANSVERSE.Helper;
using LibLOCA;
using LibMETIER.Humains;
using LibMETIER.Dates;
using LibMETIER.Competitions;
using LibMETIER.Humains.Affinites;

namespace LibMETIER.Joueurs.Morals.Negatifs
{
    /// <summary>
    /// FacteurMoralDepartCoachApprecie
    /// </summary>
    public class FacteurMoralDepartCoachApprecie : FacteurMoralNegatif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_coach_associe"></param>
        /// <param name="date_fin"></param>
        /// <param name="valeur"></param>
        public FacteurMoralDepartCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, DateTime date_fin, byte valeur = 10)
            : base(id_joueur, 12, valeur, date_debut, date_fin, iteration, 0, 0, 0, id_coach_associe, 255, "")
        {
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_coach_associe"></param>
        /// <param name="affinite"></param>
        public FacteurMoralDepartCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, Affinite affinite)
            : base(id_joueur, 12, 0, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, id_coach_associe, 255, "")
        {
            _valeur = RechercherValeurFromAffinite(affinite);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralDepartCoachApprecie(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }

       
        /// <summary>
        /// Recherche de la valeur de la note à partir de l'affinite
        /// </summary>
        /// <param name="affinite"></param>
        /// <returns></returns>
        private byte RechercherValeurFromAffinite(Affinite affinite)
        {
            // Example: an affinity of 59 gives 0 and 60 gives 3. A null affinity throws here.
            if (affinite.ValeurAffinite < 60)
                return 00;
            else if (affinite.ValeurAffinite < 70)
                return 03;
            else if (affinite.ValeurAffinite < 80)
                return 05;
            else if (affinite.ValeurAffinite < 90)
                return 08;
            else return 11;
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_DEPART_COACH_APPRECIE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_DEPART_COACH_APPRECIE_TITRE";
            }
        }
        #endregion
    }
}
