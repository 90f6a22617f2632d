using System;
using System.Data.SQLite;
using LibTRANSVERSE.Helper;

namespace LibMETIER.Competitions.Clubs
{
    /// <summary>
    /// Une conférence d'un championnat : ses équipes se classent entre elles, et elle peut jouer
    /// ses propres playoffs (une ligne de STA_conference_championnat)
    /// </summary>
    public class ConferenceChampionnat
    {
        public ConferenceChampionnat(SQLiteDataReader r)
        {
            try
            {
                Id = Convert.ToInt32(r["id"]);
                IdCompetition = Convert.ToInt32(r["id_competition"]);
                Nom = Convert.ToString(r["nom"]);
                HasPlayoffs = Convert.ToInt32(r["has_playoffs"]) == 1;
                NombreEquipesPlayoffs = Convert.ToByte(r["nombre_equipes_playoffs"]);
            }
            catch (Exception e)
            {
                Monitoring.Exception(e, GetType() + " > " + MethodInfoHelper.GetCurrentMethod(".ctor"));
            }
        }

        public int Id { get; }
        public int IdCompetition { get; }
        public string Nom { get; }
        /// <summary>
        /// Vrai si la conférence joue ses propres playoffs
        /// </summary>
        public bool HasPlayoffs { get; }
        /// <summary>
        /// Le nombre d'équipes de la conférence qui vont en playoffs
        /// </summary>
        public byte NombreEquipesPlayoffs { get; }
    }
}
