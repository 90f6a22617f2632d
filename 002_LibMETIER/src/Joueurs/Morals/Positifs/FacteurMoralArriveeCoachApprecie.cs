using System;
using LibLOCA;
using LibTRANSVERSE.Helper;
using System.Data.SQLite;
using LibMETIER.Dates;
using LibMETIER.Competitions;
using LibBDD;
using LibMETIER.Humains.Affinites;

namespace LibMETIER.Joueurs.Morals.Positifs
{
    /// <summary>
    /// FacteurMoralArriveeCoachApprecie
    /// </summary>
    public class FacteurMoralArriveeCoachApprecie : FacteurMoralPositif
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
        /// <param name="affinite"></param>
        public FacteurMoralArriveeCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, DateTime date_fin, Affinite affinite)
            : base(id_joueur, 108, 0, date_debut, date_fin, iteration, 0, 0, 0, id_coach_associe, 255, "")
        {
            // Only the coach id is filled in among the associated ids; the player, team and
            // competition ids stay 0.
            _valeur = RechercherValeurFromAffinite(affinite);
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_coach_associe"></param>
        /// <param name="affinite"></param>
        public FacteurMoralArriveeCoachApprecie(int id_joueur, DateTime date_debut, byte iteration, int id_coach_associe, Affinite affinite)
            : base(id_joueur, 108, 10, date_debut, date_debut.AddDays(15), iteration, 0, 0, 0, id_coach_associe, 255, "")
        {
            // Example: an affinity of 85 gives 8.
            _valeur = RechercherValeurFromAffinite(affinite);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralArriveeCoachApprecie(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }


        /// <summary>
        /// Recherche de la valeur de la note à partir de l'affinite
        /// </summary>
        /// <param name="affinite"></param>
        /// <returns></returns>
        private byte RechercherValeurFromAffinite(Affinite affinite)
        {
            // Uses the same scale as the friend factors: below 60 gives 0, then 3, 5, 8, and 11 at
            // 90 or more. The low end of each step is inclusive.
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
                return "JOUEUR_MORAL_POSITIF_ARRIVEE_COACH_APPRECIE";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_ARRIVEE_COACH_APPRECIE_TITRE";
            }
        }
        #endregion
    }
}
