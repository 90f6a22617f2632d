using System;
using System.Data.SQLite;

namespace LibMETIER.Joueurs.Blessures
{
    /// <summary>
    /// Un type de blessure que peut subir un joueur
    /// </summary>
    public class Blessure
    {
        /// <summary>
        /// L'identifiant de la blessure
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Le nom de la blessure
        /// </summary>
        public string NomBlessure { get; set; }

        /// <summary>
        /// La durée la plus courte (en jours) de l'absence que cause cette blessure
        /// </summary>
        public int JourMini { get; set; }

        /// <summary>
        /// La durée la plus longue (en jours) de l'absence que cause cette blessure
        /// </summary>
        public int JourMax { get; set; }

        /// <summary>
        /// Une blessure et ses durées d'absence
        /// </summary>
        public Blessure(int id, string nomBlessure, int jourMini, int jourMax)
        {
            this.id = id;
            NomBlessure = nomBlessure;
            JourMini = jourMini;
            JourMax = jourMax;
        }

        /// <summary>
        /// La blessure lue dans une ligne de STA_blessure
        /// </summary>
        public Blessure(SQLiteDataReader r)
            : this(Convert.ToInt32(r["id"]), Convert.ToString(r["nom"]), Convert.ToInt32(r["jour_mini"]), Convert.ToInt32(r["jour_max"]))
        {
        }
    }
}
