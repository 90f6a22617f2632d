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
    /// FacteurMoralSerieVictoires
    /// </summary>
    public class FacteurMoralSerieVictoires : FacteurMoralPositif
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
        /// <param name="joueur"></param>
        public FacteurMoralSerieVictoires(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, DateTime date_fin, Joueur joueur)
            : base(id_joueur, 105, 0, date_debut, date_fin, iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
            // Computed from the iteration passed in. A series of 0 or 1 is worth 0.
            _valeur = RechercherValeurFromIteration(joueur);
        }

        /// <summary>
        /// Constructeur sans date de fin
        /// </summary>
        /// <param name="id_joueur"></param>
        /// <param name="date_debut"></param>
        /// <param name="iteration"></param>
        /// <param name="id_competition_associee"></param>
        /// <param name="joueur"></param>
        public FacteurMoralSerieVictoires(int id_joueur, DateTime date_debut, byte iteration, int id_competition_associee, Joueur joueur)
            : base(id_joueur, 105, 0, date_debut, date_debut.AddDays(10), iteration, id_competition_associee, 0, 0, 0, 255, "")
        {
            _valeur = RechercherValeurFromIteration(joueur);
        }


        /// <summary>
        /// Constructeur depuis la BDD
        /// </summary>
        /// <param name="r"></param>
        public FacteurMoralSerieVictoires(System.Data.SQLite.SQLiteDataReader r)
            : base(r)
        { }

        /// <summary>
        /// Recherche de la valeur de la note à partir de l'itération
        /// </summary>
        /// <param name="joueur"></param>
        /// <returns></returns>
        protected override byte RechercherValeurFromIteration(Joueur joueur)
        {
            byte res = 0;
            // 2 and 3 wins both give 5, then 7, 10, 13, 16 and 20 at 8, and 25 from 9 on. With the
            // default cap of 6, growing through AugmenterIteration stops at 13.
            switch (_iteration)
            {
                case 0:
                case 1:
                    res = 0;
                    break;
                case 2:
                case 3:
                    res = 5;
                    break;
                case 4:
                    res = 7;
                    break;
                case 5:
                    res = 10;
                    break;
                case 6:
                    res = 13;
                    break;
                case 7:
                    res = 16;
                    break;
                case 8:
                    res = 20;
                    break;
                default:
                    res = 25;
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
                // A competition id of 0 or less selects the keys ending in _0, and both keys need
                // entries in the localisation tables.
                if (IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES";
                else
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_0";
            }
        }

        /// <summary>
        /// clé de chaine permettant de définir le nom du facteur
        /// </summary>
        public override string CleLocalisationNomFacteur
        {
            get
            {
                if (IdCompetitionAssociee > 0)
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_TITRE";
                else
                    return "JOUEUR_MORAL_POSITIF_SERIE_VICTOIRES_0_TITRE";
            }
        }


        /// <summary>
        /// Nombre de jours nécessaires pour supprimer une itération
        /// </summary>
        public override int NombreDeJoursPourEnleverUneIteration
        {
            get
            {
                // One iteration fades after 9 days.
                return 9;
            }
        }
        #endregion
    }
}
