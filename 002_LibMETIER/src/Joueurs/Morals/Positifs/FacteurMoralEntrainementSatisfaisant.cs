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
    /// FacteurMoralEntrainementSatisfaisant
    /// </summary>
    public class FacteurMoralEntrainementSatisfaisant : FacteurMoralPositif
    {
        #region Méthodes

        /// <summary>
        /// Constructeur avec date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="date_fin"></param>
        /// <param name="joueur"></param>
        public FacteurMoralEntrainementSatisfaisant(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 107, 0, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            // Computed from the iteration passed in, which is already stored by the base
            // constructor. Below 6 iterations the factor is worth 0.
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur sans date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="joueur"></param>
        public FacteurMoralEntrainementSatisfaisant(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 107, 0, date_debut, date_debut.AddDays(7), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralEntrainementSatisfaisant(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Recherche de la valeur de la note à partir de l'itération
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            // Values grow by one from 6 iterations (worth 1) up to 12 (worth 7), then jump to 9 at
            // both 13 and 14. The default of 10 is reached at 15, the cap.
            byte res = 0;
            switch (_iteration)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                    res = 0;
                    break;
                case 6:
                    res = 1;
                    break;
                case 7:
                    res = 2;
                    break;
                case 8:
                    res = 3;
                    break;
                case 9:
                    res = 4;
                    break;
                case 10:
                    res = 5;
                    break;
                case 11:
                    res = 6;
                    break;
                case 12:
                    res = 7;
                    break;
                case 13:
                    res = 9;
                    break;
                case 14:
                    res = 9;
                    break;
                default:
                    res = 10;
                    break;
            }
            return res;
        }

        /// <summary>
        /// clé de chaine permettant de définir la description du facteur
        /// </summary>
        public override string CleLocalisationDescription
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_ENTRAINEMENT_SATISFAISANT";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_ENTRAINEMENT_SATISFAISANT_TITRE";
            }
        }


        /// <summary>
        /// Nombre maximal d'itérations pour ce facteur
        /// </summary>
        public override byte NombreIterationMax
        {
            get
            {
                // The cap is 15, which is the only value that reaches the default case of the
                // switch.
                return 15;
            }
        }


        /// <summary>
        /// Nombre de jours nécessaires pour supprimer une itération
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                return 7;
            }
        }
        #endregion
    }
}
