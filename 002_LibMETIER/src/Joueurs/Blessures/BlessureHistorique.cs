using System;
using System.Data.SQLite;
using LibMETIER.Dates;

namespace LibMETIER.Joueurs.Blessures
{
    /// <summary>
    /// Une blessure subie par un joueur : quand elle est arrivée, combien de jours elle l'écarte
    /// et de quelle blessure il s'agit
    /// </summary>
    public class BlessureHistorique
    {
        /// <summary>
        /// Le joueur blessé
        /// </summary>
        public int IdJoueur { get; set; }

        /// <summary>
        /// Le jour où le joueur s'est blessé
        /// </summary>
        public DateTime DateDebutBlessure { get; set; }

        /// <summary>
        /// Le nombre de jours d'absence
        /// </summary>
        public short DureeBlessure { get; set; }

        /// <summary>
        /// L'identifiant de la blessure (STA_blessure)
        /// </summary>
        public int IdBlessure { get; set; }

        /// <summary>
        /// La blessure elle-même, quand on l'a retrouvée parmi les blessures chargées
        /// </summary>
        public Blessure BlessureObjet { get; set; }

        /// <summary>
        /// Le jour où le joueur est de nouveau apte : le début plus la durée
        /// </summary>
        public DateTime DateFinBlessure
        {
            get { return DateDebutBlessure.AddDays(DureeBlessure); }
        }

        /// <summary>
        /// Une nouvelle blessure du joueur, qui commence à date_debut pour duree jours
        /// </summary>
        public BlessureHistorique(int id_joueur, DateTime date_debut, short duree, Blessure blessure)
        {
            IdJoueur = id_joueur;
            DateDebutBlessure = date_debut;
            DureeBlessure = duree;
            BlessureObjet = blessure;
            IdBlessure = blessure != null ? blessure.id : 0;
        }

        /// <summary>
        /// La blessure lue dans une ligne de DYN_blessure_historique (la blessure elle-même reste
        /// à retrouver par son identifiant)
        /// </summary>
        public BlessureHistorique(SQLiteDataReader r)
        {
            IdJoueur = Convert.ToInt32(r["id_joueur"]);
            DateDebutBlessure = DateMetier.RechercherDateDepuisSecondes(Convert.ToInt32(r["date_debut"]));
            DureeBlessure = Convert.ToInt16(r["duree"]);
            IdBlessure = Convert.ToInt32(r["id_blessure"]);
        }
    }
}
