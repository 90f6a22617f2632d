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
    /// FacteurMoralArriveeAmi
    /// </summary>
    public class FacteurMoralArriveeAmi : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_joueur_associe"></param>
        /// <param name="date_fin"></param>
        /// <param name="affinite"></param>
        public FacteurMoralArriveeAmi(int id_joueur, DateTime date_debut, byte iteration, int id_joueur_associe, DateTime date_fin, Affinite affinite)
            : base(id_joueur, 101, 0, date_debut, date_fin, iteration, 0, 0, id_joueur_associe, 0, 255, "")
        {
            // The value from affinity replaces the valeur given to the base, which is 0 here.
            _valeur = RechercherValeurFromAffinite(affinite);
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_joueur_associe"></param>
        /// <param name="affinite"></param>
        public FacteurMoralArriveeAmi(int id_joueur, DateTime date_debut, byte iteration, int id_joueur_associe, Affinite affinite)
            : base(id_joueur, 101, 10, date_debut, date_debut.AddDays(15), iteration, 0, 0, id_joueur_associe, 0, 255, "")
        {
            // Example: an affinity of 75 gives 5; 90 or more gives 11.
            _valeur = RechercherValeurFromAffinite(affinite);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralArriveeAmi(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }


        /// <summary>
        /// Recherche de la valeur de la note à partir de l'affinite
        /// </summary>
        /// <param name="affinite"></param>
        /// <returns></returns>
        private byte RechercherValeurFromAffinite(Affinite affinite)
        {
            // Below 60 the arrival gives nothing. Each step is inclusive at its low end: 60 to 69
            // gives 3, 70 to 79 gives 5, 80 to 89 gives 8, and 90 or more gives 11. A null
            // affinity throws here.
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
                return "JOUEUR_MORAL_POSITIF_ARRIVEE_AMI";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_ARRIVEE_AMI_TITRE";
            }
        }
        #endregion
    }
}
