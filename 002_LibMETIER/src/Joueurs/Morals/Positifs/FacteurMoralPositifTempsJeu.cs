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
    /// FacteurMoralPositifTempsJeu
    /// </summary>
    public class FacteurMoralPositifTempsJeu : FacteurMoralPositif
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
        public FacteurMoralPositifTempsJeu(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 106, 10, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur sans date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="joueur"></param>
        public FacteurMoralPositifTempsJeu(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 106, 10, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralPositifTempsJeu(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Recherche de la valeur de la note à partir de l'itération
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            // Worth nothing up to 3 iterations. It then rises 3, 5, 9, 12 and 14, and reaches 16
            // at 9, the cap.
            byte res = 0;
            switch (_iteration)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                    res = 0;
                    break;
                case 4:
                    res = 3;
                    break;
                case 5:
                    res = 5;
                    break;
                case 6:
                    res = 9;
                    break;
                case 7:
                    res = 12;
                    break;
                case 8:
                    res = 14;
                    break;
                default:
                    res = 16;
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
                return "JOUEUR_MORAL_POSITIF_TEMPS_JEU";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_TEMPS_JEU_TITRE";
            }
        }


        /// <summary>
        /// Nombre de jours nécessaires pour supprimer une itération
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                // One iteration is removed after 12 days, not the default 7.
                return 12;
            }
        }


        /// <summary>
        /// Nombre maximal d'itérations pour ce facteur
        /// </summary>
        public override byte NombreIterationMax
        {
            get
            {
                // The cap of 9 is the first iteration that reaches the default value of 16.
                return 9;
            }
        }

        #endregion
    }
}
