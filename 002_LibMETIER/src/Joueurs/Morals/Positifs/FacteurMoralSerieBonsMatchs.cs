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
    /// FacteurMoralSerieBonsMatchs
    /// </summary>
    public class FacteurMoralSerieBonsMatchs : FacteurMoralPositif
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
        public FacteurMoralSerieBonsMatchs(int id_joueur, DateTime date_debut, byte iteration, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 104, 10, date_debut, date_fin, iteration, 0, 0, 0, 0, 255, "")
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
        public FacteurMoralSerieBonsMatchs(int id_joueur, DateTime date_debut, byte iteration, Joueur joueur)
            : base(id_joueur, 104, 10, date_debut, date_debut.AddDays(10), iteration, 0, 0, 0, 0, 255, "")
        {
            // Example: a series of 6 gives 9. The cap stays at the default of 6, so values above 9
            // are reached only through an iteration passed in or read back from a saved row.
            _valeur = RechercherValeurFromIteration(joueur);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralSerieBonsMatchs(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Recherche de la valeur de la note à partir de l'itération
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            // Uses the same scale as FacteurMoralPositifTempsJeu: 0 up to 3 iterations, then 3, 5,
            // 9, 12, 14, and 16 from 9 on.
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
                return "JOUEUR_MORAL_POSITIF_SERIE_BONS_MATCHS";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                return "JOUEUR_MORAL_POSITIF_SERIE_BONS_MATCHS_TITRE";
            }
        }


        /// <summary>
        /// Nombre de jours nécessaires pour supprimer une itération
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                // One iteration fades after 12 days.
                return 12;
            }
        }
        #endregion
    }
}
